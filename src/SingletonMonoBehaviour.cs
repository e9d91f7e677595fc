/*
 * Instance is cached: an existing T in the scene is reused, or else a new GameObject kept across
 * scenes is made to carry T.
 */
using UnityEngine;

/// <summary>
/// シーンに1つだけ置く MonoBehaviour の基底. Instance はシーンにあるものを探し, 無ければ作って
/// シーンを跨いで残す.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T instance;

	public static T Instance
	{
		get {
			if (instance == null) {
				instance = FindObjectOfType<T>();
				if (instance == null) {
					GameObject obj = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(obj);
					instance = obj.AddComponent<T>();
				}
			}
			return instance;
		}
	}
}
