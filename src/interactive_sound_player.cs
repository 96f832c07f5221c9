/*
 * Plays voice lines and effects through one shared AudioSource. Callers find the object by the
 * interactive_sound tag set in Awake and call one method per game event, and each method plays its
 * clip with PlayOneShot. Every method returns without playing when GameManager1.sound_volume is
 * negative. Events backed by arrays pick a random clip, and some voice lines go through
 * generic_player, which holds one follow-up clip until the current one has had time to finish. The
 * mission-accomplished line also silences the in-game music source found by tag in Start, then
 * restores it after the clip's length.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class interactive_sound_player : MonoBehaviour {
	public AudioSource audio_player;

	/************audio array**************/

	public AudioClip[] mans_left;
	/// <summary>
	/// Volume scale passed to PlayOneShot for most clips. Head shot and fire use full volume 1, and
	/// helicopter fire picks a random scale below this value.
	/// </summary>
	float generic_vol = 0.8f;
	public AudioClip[] golden_bullet;
	public AudioClip head_shot;
	public AudioClip[] kill_them_all;
	public AudioClip looser;
	public AudioClip[] mission_accom;
	public AudioClip open_fire;
	public AudioClip random_military_sound;
	public AudioClip request_air_support;
	public AudioClip shoot_for_head;
	public AudioClip try_again;
	public AudioClip try_some_time;
	public AudioClip under_heavy_fire;
	public AudioClip you_are_notgood;
	public AudioClip you_not_forjob;
	public AudioClip[] you_are_spotted;
	public AudioClip[] generic_mission_fail;
	public AudioClip spotted_sound;
	public AudioClip[] wave_sounds;
	public AudioClip[] walk_sound_zombie;
	public AudioClip[] attack_sound_zombie;
	public AudioClip fire_sound;
	public AudioClip heli_fire_sound;
	public AudioClip breath;
	public AudioClip running_sound;

	/// <summary>
	/// Queue state for generic_player: is_queued marks a pending clip held in queued_clip, and
	/// current_clip is the last clip started on that path, whose length sets the wait.
	/// </summary>
	private bool is_queued;
	private AudioClip queued_clip;
	private AudioClip current_clip;
	public AudioClip barrel_blast;
	public AudioClip building_blast;
	public AudioClip wood_hit;

	GameObject main_menu_music;
	public AudioClip player_bullet_hit;
	public AudioClip player_blast_hit;

	int temp;
	void Awake(){
		// Set in Awake, which runs before Start, so lookups by tag in other scripts' Start methods
		// can find this object.
		this.gameObject.tag = "interactive_sound";
	}
	void Start () {
		audio_player = GetComponent<AudioSource> ();
		main_menu_music = GameObject.FindGameObjectWithTag ("ingame_music");

	}




	/************ all sound players************/

	public void play_mans_left(int no){
		if(GameManager1.sound_volume < 0){
			return;
		}
		// Out-of-range indexes and empty slots only log a message instead of playing.
		if (no >= 0 && no < mans_left.Length && mans_left[no] != null) {
			audio_player.PlayOneShot (mans_left [no], generic_vol);
		}else{
			print ("check mans left array! there is a problem");
		}
	}
	

	public void play_walk_sound(){
		if(GameManager1.sound_volume < 0){
			return;
		}
		// Random.Range with int arguments excludes the upper bound, so any index from 0 to
		// Length-1 can be chosen.
		int temp = UnityEngine.Random.Range (0, walk_sound_zombie.Length);
		audio_player.PlayOneShot (walk_sound_zombie[temp], generic_vol);
	}

	public void play_looser(){
		if(GameManager1.sound_volume < 0){
			return;
		}
		audio_player.PlayOneShot (looser, generic_vol);
	}

	public void play_mission_accomplished(){
		if(GameManager1.sound_volume < 0){
			return;
		}
		int temp = UnityEngine.Random.Range (0, mission_accom.Length);
		// Music is muted rather than paused, and play_music_again sets it back to volume 1 after
		// the chosen clip's length, not to its earlier value.
		main_menu_music.GetComponent<AudioSource> ().volume = 0f;
		audio_player.PlayOneShot (mission_accom [temp], generic_vol);
		StartCoroutine (play_music_again(mission_accom[temp]));
	}
	IEnumerator play_music_again(AudioClip audio){
		yield return new WaitForSeconds(audio.length);
		main_menu_music.GetComponent<AudioSource> ().volume = 1f;
	}

	public void play_open_fire(){
		generic_player (open_fire);
	}

	public void play_random_military_sound(){
		if(GameManager1.sound_volume < 0){
			return;
		}
		audio_player.PlayOneShot (random_military_sound, generic_vol);
	}

	public void play_request_air_support(){
		if(GameManager1.sound_volume < 0){
			return;
		}
		audio_player.PlayOneShot (request_air_support, generic_vol);
	}

	public void play_under_heavyfire(){
		if(GameManager1.sound_volume < 0){
			return;
		}
		audio_player.PlayOneShot (under_heavy_fire, generic_vol);
	}

	public void play_spotted_sound(){
		if(GameManager1.sound_volume < 0){
			return;
		}
		audio_player.PlayOneShot(spotted_sound , generic_vol);
	}

	public void play_generic_mission_fail(){
		if(GameManager1.sound_volume < 0){
			return;
		}
		int temp = UnityEngine.Random.Range (0, generic_mission_fail.Length);
		audio_player.PlayOneShot (generic_mission_fail [temp],generic_vol);
	}

	public void play_wave_sound(){
		if(GameManager1.sound_volume < 0){
			return;
		}
		int temp = UnityEngine.Random.Range (0, wave_sounds.Length);
		audio_player.PlayOneShot (wave_sounds [temp], generic_vol);
	}

	public void generic_player(AudioClip sound_name){
		if(GameManager1.sound_volume < 0){
			return;
		}
		// A clip is queued only when an earlier generic_player clip exists, the source is still
		// playing and nothing is queued yet. Otherwise the new clip plays at once over whatever is
		// playing, including a request made while another clip is already queued.
		if(current_clip != null  && audio_player.isPlaying && !is_queued){
			is_queued = true;
			queued_clip = sound_name;
			// The wait is the full length of current_clip counted from this call, not from when
			// that clip started. For example, a 3 s clip that is 2 s in delays the queued clip by
			// 3 more seconds.
			StartCoroutine (play_queued(current_clip.length));
		}else{
			current_clip = sound_name;
			audio_player.PlayOneShot (sound_name, generic_vol);
		}
	}

	IEnumerator play_queued(float time_to_wait){
		yield return new WaitForSeconds (time_to_wait);
		is_queued = false;
		// Making the queued clip current lets a later call queue behind it.
		current_clip = queued_clip;
		audio_player.PlayOneShot (queued_clip, generic_vol);
	}

	public void play_youare_notforjob(){
		generic_player (you_not_forjob);
	}

	public void play_you_spotted(){
		if(GameManager1.sound_volume < 0){
			return;
		}
		int temp = UnityEngine.Random.Range (0, you_are_spotted.Length);
		audio_player.PlayOneShot (you_are_spotted [temp], generic_vol);
	}

	public void play_youare_notgood(){
		generic_player (you_are_notgood);
	}
	public void play_golden_shot(){
		// Skips entirely while anything is playing on the source, so golden-bullet lines never
		// overlap other sounds.
		if(GameManager1.sound_volume < 0 || audio_player.isPlaying){
			return;
		}
		int temp = UnityEngine.Random.Range (0, golden_bullet.Length);
		audio_player.PlayOneShot (golden_bullet [temp], generic_vol);
	}

	public void play_head_shot(){
		if(GameManager1.sound_volume < 0){
			return;
		}
		audio_player.PlayOneShot (head_shot, 1);
	}

	public void play_kill_em_all(){
		if(GameManager1.sound_volume < 0){
			return;
		}
		int temp = UnityEngine.Random.Range (0, kill_them_all.Length);
		audio_player.PlayOneShot (kill_them_all [temp], generic_vol);
	}

	public void play_kill_them_all(){
		if(GameManager1.sound_volume < 0){
			return;
		}
		int temp = UnityEngine.Random.Range (0, kill_them_all.Length);
		audio_player.PlayOneShot (kill_them_all [temp], generic_vol);
	}

	public void play_shoot_for_head(){
		generic_player (shoot_for_head);
	}

	public void play_try_again(){
		generic_player (try_again);
	}

	public void try_some_othertime(){
		generic_player (try_some_time);
	}

	public void barrel_shot_sound(){
		if(GameManager1.sound_volume < 0){
			return;
		}
		audio_player.PlayOneShot (barrel_blast, generic_vol);
	}

	public void building_blast_sound(){
		if(GameManager1.sound_volume < 0){
			return;
		}
		audio_player.PlayOneShot(building_blast ,generic_vol);
	}



	public void wood_hit_sound(){
		if(GameManager1.sound_volume < 0){
			return;
		}
		audio_player.PlayOneShot (wood_hit, generic_vol);
	}

	public void play_fire_sound(){
		if(GameManager1.sound_volume < 0){
			return;
		}
		audio_player.PlayOneShot (fire_sound, 1);
	}
	
	public void play_heli_fire_sound(){
		if(GameManager1.sound_volume < 0){
			return;
		}
		// The float overload of Range includes both ends, so each shot's volume falls between 0.1
		// and 0.8.
		float temp = UnityEngine.Random.Range (0.1f, generic_vol);
		audio_player.PlayOneShot (heli_fire_sound, temp);
	}

	public void play_breath_sound(){
		if(GameManager1.sound_volume < 0){
			return;
		}
		audio_player.PlayOneShot (breath, generic_vol);
	}

	public void player_hit(){
		if(GameManager1.sound_volume < 0){
			return;
		}
		audio_player.PlayOneShot (player_bullet_hit, generic_vol);
	}

	public void play_blast_shot(){
		if(GameManager1.sound_volume < 0){
			return;
		}
		audio_player.PlayOneShot (player_blast_hit, generic_vol);
	}

	public void play_attack_sound(){
		if(GameManager1.sound_volume < 0){
			return;
		}
		int temp = UnityEngine.Random.Range (0, attack_sound_zombie.Length);
		audio_player.PlayOneShot (attack_sound_zombie[temp], generic_vol);
	}
}
