/*
 * Plays button, click and coin sound effects once on the object's AudioSource, and does nothing
 * while the global sound volume is negative.
 */
using UnityEngine;

public class play_fx : MonoBehaviour {
public AudioClip click_sound;
	public AudioClip click2_sound;
	public AudioClip coin_sound;

	public void play_click_sound(){
		// A negative volume means sound is off, so the method returns before any clip plays.
		if (GameManager1.sound_volume < 0) {
			return;
		}
		GetComponent<AudioSource> ().PlayOneShot (click_sound, 1f);

	}
	public void Click(){
		if (GameManager1.sound_volume < 0) {
			return;
		}
		GetComponent<AudioSource> ().PlayOneShot (click_sound, 1f);
	}
	public void Click2(){
		if (GameManager1.sound_volume < 0) {
			return;
		}
		GetComponent<AudioSource> ().PlayOneShot (click2_sound, 1f);
	}
	
	public void Coin(){
		if (GameManager1.sound_volume < 0) {
			return;
		}
		GetComponent<AudioSource> ().PlayOneShot (coin_sound, 1f);
	}
}
