/*
 * Four help box levels, with None first so that it is the enum's default value of 0.
 */
using UnityEngine;

public enum HelpBoxType {
	None,
	Info,
	Warning,
	Error
};
