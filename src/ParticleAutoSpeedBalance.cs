/*
 * Each frame sets the particle simulation speed to 1 / Time.timeScale so effects keep real-time
 * pace; for example, timeScale 0.5 gives speed 2. When the time scale is about zero the speed
 * stays 1.
 */
using UnityEngine;

public class ParticleAutoSpeedBalance : MonoBehaviour {
	[SerializeField] ParticleSystem _particleSystem;

	void Awake()
	{
		if(_particleSystem == null) {
			_particleSystem = gameObject.GetComponent<ParticleSystem>();
		}
	}

	void Update () {
		if(_particleSystem == null) {
			return;
		}
		float mat = 1f;
		float ts = Time.timeScale;
		if(CustomFloat.SafeEquals(ts, 0, 0.001f)) {
			mat = 1f;
		} else {
			mat = 1 / ts;
		}
		var main = _particleSystem.main;
		main.simulationSpeed = mat;
	}
}
