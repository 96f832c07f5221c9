/*
 * Runs an enemy attack effect: start_the_effect shows the fade object, turns the player toward the
 * enemy, disables mouse look and slows time, and then a coroutine waits for the fade before
 * messaging the enemy and the player.
 */
using UnityEngine;
using System.Collections;

public class enemy_effect_controller : MonoBehaviour
{

	public GameObject fade_in_object;

	GameObject player_obj;
	MouseLook touch_script;
	curve_fadeout_image fade_inout_script;

	Animation enemy_anim;

	void Start()
	{
		player_obj = GameObject.FindGameObjectWithTag ("Player");
		touch_script = player_obj.GetComponent<MouseLook> ();
		fade_inout_script = fade_in_object.GetComponent<curve_fadeout_image> ();
	}

	void Update()
	{
	}


	public void start_the_effect(Animation anim_received)
	{
		this.enemy_anim = anim_received;

		fade_in_object.SetActive (true);

		player_obj.transform.LookAt (enemy_anim.transform.position);

		touch_script.enabled = false;
		Time.timeScale = 0.2f;

		StartCoroutine (Wait_for_effect_disable ());
	}

	IEnumerator Wait_for_effect_disable()
	{
		// The coroutine checks once per frame and goes on only when the fade script's
		// incrementStep reaches 1.
		while (fade_inout_script.incrementStep < 1) {
			yield return 0;
		}
	
		enemy_anim.transform.root.gameObject.SendMessage ("start_killing_player");
		player_obj.SendMessage ("hide_gun");
	}
	
}
