using UnityEngine;

/// <summary>
/// One instance of T per scene: the component sets itself as the instance in its Awake.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

	protected static T mInstance;

	public static T Instance {
		get {
			return mInstance;
		}
	}

	void Awake () {
		mInstance = this as T;
	}
}
