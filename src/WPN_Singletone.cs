/*
 * Lazily resolves one instance of T: the cached one if set, else one found in the scene, else a
 * new object named after T with T added. HasInstance checks only the cache and never creates one.
 */
using UnityEngine;


public class WPN_Singletone<T> : MonoBehaviour where T : MonoBehaviour{
	
	private static T _instance;

	public static T instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(T)) as T;
				if (_instance == null) {
					_instance = new GameObject (typeof(T).Name).AddComponent<T>();
				}
			}
			return _instance;
		}
	}

	public static bool HasInstance {
		get {
			if (_instance == null) {
				return false;
			} else {
				return true;
			}
		}
	}

}
