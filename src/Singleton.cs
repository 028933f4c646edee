using UnityEngine;

/// <summary>
/// One shared component of type T: Instance is the known one, else one found in the scene, else a
/// new object carrying T.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

	public static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<T> ();
			}
			// Set from AddComponent itself, since Awake may run later while a scene is being built.
			if (instance == null) {
				instance = new GameObject (typeof(T).Name).AddComponent<T> ();
			}
			return instance;
		}
	}

	protected virtual void Awake () {
		if (instance == null) {
			instance = this as T;
		}
	}
}
