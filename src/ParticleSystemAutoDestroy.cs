/*
 * Destroys a non-looping particle system's GameObject after its main duration; looping systems are
 * left alone.
 */
using UnityEngine;

[RequireComponent( typeof( ParticleSystem ) )]
public class ParticleSystemAutoDestroy : MonoBehaviour {
	
	void Start () {
		ParticleSystem pSystem = GetComponent<ParticleSystem>();
		if( !pSystem.main.loop ) {
			Destroy( gameObject, pSystem.main.duration );
		}
	}
}
