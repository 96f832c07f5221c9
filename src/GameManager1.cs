using UnityEngine;

public class GameManager1 : MonoBehaviour {

	// A negative volume mutes every sound.
	public static float sound_volume = 1f;
}
