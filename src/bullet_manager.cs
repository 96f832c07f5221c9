/*
 * A per-scene singleton that holds a single sound on/off flag, on by default.
 */
using UnityEngine;

public class bullet_manager : Singleton <bullet_manager> {

	public bool is_sound_on = true;
}
