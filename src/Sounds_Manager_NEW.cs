/*
 * Plays a random voice-over when enabled, then plays one clip from the array every five seconds
 * until the object is disabled or the application quits.
 */
using UnityEngine;
using System.Collections;

public class Sounds_Manager_NEW : MonoBehaviour
{
	public 		AudioClip[]			BG_VoiceOvers;

	private 	AudioSource			m_audioSource;
	private 	int					counter = 1;

	// OnEnable also runs on the first activation, before Start, so it alone starts the sounds.
	void OnEnable(){
		m_audioSource = GetComponent<AudioSource>();

		int random_start = Random.Range (1, BG_VoiceOvers.Length-1);
		m_audioSource.PlayOneShot (BG_VoiceOvers [random_start], 1);

		StartCoroutine (start_sounds ());
	}

/// <summary>
/// Resets the counter to 0 when it reaches Length-1, then starts a new copy of itself so the cycle
/// repeats.
/// </summary>
IEnumerator start_sounds(){
		yield return new WaitForSeconds (5);
		if (counter == BG_VoiceOvers.Length-1){
			counter = 0;
		}
		m_audioSource.PlayOneShot (BG_VoiceOvers [counter], 1);
		counter++;
		StartCoroutine (start_sounds ());
	}

	void OnDisable(){
		StopAllCoroutines ();
	}

	void OnApplicationQuit(){
		StopAllCoroutines ();
	}
}
