/*
 * Holds a serialized array of prefab references assigned in the inspector.
 */
using UnityEngine;

public class GamePreLoadPrefabs : MonoBehaviour {
	[SerializeField] private GameObject[] prefabs;

}
