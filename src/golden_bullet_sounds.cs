/*
 * Plays fire, travel and impact clips for a bullet through one AudioSource, but only while
 * bullet_manager's sound flag is on and GameManager1.sound_volume is not negative. The hit sound
 * ends the sequence: it stops any looping clip, then destroys the audio object half a second
 * later.
 */
using UnityEngine;

public class golden_bullet_sounds : MonoBehaviour {
	public AudioClip bullet_fire_sound;
	public AudioClip bullet_moving_sound;
	public AudioClip bullet_hit_sound;
	public AudioSource audio_player;

	

	// Use this for initialization
	void Start () {
		// Unparenting lets the audio object outlive the bullet, so its sounds keep playing if the
		// bullet is destroyed first.
		audio_player.gameObject.transform.parent = null;
	}

	public void play_fire_sound(){
		if(audio_player == null)
			get_player ();
		if(bullet_manager.Instance.is_sound_on){
			if(GameManager1.sound_volume < 0){
				return;
			}
			audio_player.PlayOneShot (bullet_fire_sound, 1);
			
		}
	}

	public void play_moving_sound(){
		if(audio_player == null)
			get_player ();
		if(bullet_manager.Instance.is_sound_on){
			if(GameManager1.sound_volume < 0){
				return;
			}
			audio_player.PlayOneShot (bullet_moving_sound, 1);
			
		}
	}

	public void play_hit_sound(){
		if(audio_player == null)
			get_player ();
		if(bullet_manager.Instance.is_sound_on){
			// Runs before the volume check, so a looping travel sound stops on hit even when sound
			// is muted.
			set_non_repeating ();
			if(GameManager1.sound_volume < 0){
				return;
			}
		audio_player.PlayOneShot (bullet_hit_sound, 1);
		Destroy (audio_player.gameObject,0.5f);
		}
	}

	public void set_non_repeating(){
		if(audio_player == null)
			audio_player = this.gameObject.GetComponent<AudioSource> ();
		if (audio_player.isPlaying)
		{
			audio_player.clip = null;
			audio_player.Stop();
		}
		audio_player.loop = false;
	}

	public void set_repeating(){
		if(audio_player == null)
			get_player ();
		audio_player .loop = true;
	}

	public void get_player(){
		audio_player = this.gameObject.GetComponent<AudioSource> ();
	}
}
