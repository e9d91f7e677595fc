/*
 * Footer menu codes with the same tab names as FooterType but shifted up by one and without Quest,
 * so values from the two classes are not interchangeable.
 */
using UnityEngine;

public static class InfoFooterMenuType {
	public const int Home = 1;
	public const int Unit = 2;
	public const int Comp = 3;
	public const int Shop = 4;
	public const int Gacha = 5;
	public const int Other = 6;
}
