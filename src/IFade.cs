/*
 * Declares one read-write float property, Range, for implementers to provide.
 */
using UnityEngine;

public interface IFade {
	float Range { set; get; }
}
