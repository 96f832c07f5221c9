/*
 * Plays the attack clip on the given Animation, and sets every animation state's speed back to
 * default_speed.
 */
using UnityEngine;

public class enemy_controller : MonoBehaviour {

	public Animation anim;
	public string attack_anim = "attack";
	public float default_speed = 1f;

	public void start_killing_player () {
		anim.Play (attack_anim);
	}

	public void return_default_speed () {
		foreach (AnimationState state in anim) {
			state.speed = default_speed;
		}
	}
}
