/*
 * Tests the sound scripts by adding each one to an object with an AudioSource and filling its clip
 * fields through reflection. It then calls the script's methods, mostly by name through
 * SendMessage, and reads what the source recorded as played; each entry pairs the clip with its
 * volume scale. The music source tagged ingame_music and the bullet_manager are shared by the
 * scripts. GameManager1.sound_volume, set to 1 by the Scene base, mutes them when negative. Frames
 * of 0.5 let clip lengths run out.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Rig;

public class SoundTests : Scene
{
	// A started scene with music, bullet manager and the player on "sfx"; clips are named by field.
	static MonoBehaviour rig(Type type)
	{
		go("music", "ingame_music").AddComponent<AudioSource>();
		go("bullets").AddComponent<bullet_manager>();
		// The object stays inactive until every field is filled, so the script starts with its
		// clips and source in place.
		var g = go("sfx", active: false);
		var src = g.AddComponent<AudioSource>();
		var c = (MonoBehaviour)g.AddComponent(type);
		// Each public clip field gets a clip named after the field, each clip array gets one such
		// clip, and each AudioSource field gets the object's own source, so a test can tell clips
		// apart by name.
		foreach (var f in type.GetFields())
			if (f.FieldType == typeof(AudioClip)) f.SetValue(c, clip(f.Name));
			else if (f.FieldType == typeof(AudioClip[])) f.SetValue(c, new[] { clip(f.Name) });
			else if (f.FieldType == typeof(AudioSource)) f.SetValue(c, src);
		g.SetActive(true);
		Host.Frame();
		return c;
	}

	static T rig<T>() where T : MonoBehaviour { return (T)rig(typeof(T)); }

	static AudioSource music { get { return GameObject.FindGameObjectWithTag("ingame_music").GetComponent<AudioSource>(); } }

	static string names(AudioSource s) { return string.Join(" ", s.played.Select(p => p.Key.name)); }

	[Fact]
	public void Voice_overs_start_within_1_to_Length_2_then_cycle_from_1_until_disabled()
	{
		var g = go("voices", active: false);
		var src = g.AddComponent<AudioSource>();
		var m = g.AddComponent<Sounds_Manager_NEW>();
		var c = m.BG_VoiceOvers = Enumerable.Range(0, 5).Select(i => clip("v" + i)).ToArray();
		g.SetActive(true);
		// Nine frames of 0.5 bring the first voice-over.
		Host.Frames(9, 0.5f);
		int first = src.played.Count;
		Assert.Equal(1, first);
		Host.Frames(40, 0.5f);
		var order = src.played.Select(p => Array.IndexOf(c, p.Key)).ToList();
		// The first voice-over is picked from indices 1 to 3.
		Assert.All(order.Take(first), i => Assert.InRange(i, 1, 3));
		Assert.Equal(4, order.Count - first);
		// The next four follow (i - first + 1) % 4, giving indices 1, 2, 3, 0, so v4 does not
		// appear among them.
		for (int i = first; i < order.Count; i++) Assert.Equal((i - first + 1) % 4, order[i]);
		m.enabled = false;
		Host.Frames(20, 0.5f);
		// Once the script is disabled, 20 more frames add nothing.
		Assert.Equal(order.Count, src.played.Count);
	}

	[Theory]
	[InlineData("play_walk_sound", "walk_sound_zombie")]
	[InlineData("play_looser", "looser")]
	[InlineData("play_open_fire", "open_fire")]
	[InlineData("play_random_military_sound", "random_military_sound")]
	[InlineData("play_request_air_support", "request_air_support")]
	[InlineData("play_under_heavyfire", "under_heavy_fire")]
	[InlineData("play_generic_mission_fail", "generic_mission_fail")]
	[InlineData("play_wave_sound", "wave_sounds")]
	[InlineData("play_youare_notforjob", "you_not_forjob")]
	[InlineData("play_you_spotted", "you_are_spotted")]
	[InlineData("play_spotted_sound", "spotted_sound")]
	[InlineData("play_youare_notgood", "you_are_notgood")]
	[InlineData("play_golden_shot", "golden_bullet")]
	[InlineData("play_head_shot", "head_shot", 1f)]
	[InlineData("play_kill_em_all", "kill_them_all")]
	[InlineData("play_kill_them_all", "kill_them_all")]
	[InlineData("play_shoot_for_head", "shoot_for_head")]
	[InlineData("play_try_again", "try_again")]
	[InlineData("try_some_othertime", "try_some_time")]
	[InlineData("barrel_shot_sound", "barrel_blast")]
	[InlineData("building_blast_sound", "building_blast")]
	[InlineData("wood_hit_sound", "wood_hit")]
	[InlineData("play_fire_sound", "fire_sound", 1f)]
	[InlineData("player_hit", "player_bullet_hit")]
	[InlineData("play_blast_shot", "player_blast_hit")]
	[InlineData("play_attack_sound", "attack_sound_zombie")]
	public void Each_voice_plays_its_clip_once(string method, string name, float scale = .8f)
	{
		var s = rig<interactive_sound_player>();
		s.SendMessage(method);
		var p = Assert.Single(s.audio_player.played);
		Assert.Equal(name, p.Key.name);
		// Voices play at 0.8 of full volume, except head_shot and fire_sound, which play at 1.
		Assert.Equal(scale, p.Value);
	}

	[Fact]
	public void Mission_accomplished_silences_the_music_for_the_clip_then_sets_it_to_1()
	{
		var s = rig<interactive_sound_player>();
		music.volume = 0.5f;
		s.mission_accom = new[] { clip("won", 2) };
		s.play_mission_accomplished();
		Assert.Equal(0.8f, Assert.Single(s.audio_player.played).Value);
		// The won clip lasts 2 seconds. After 1.5 seconds the music is still at 0, and after 2.5
		// it is back at 1, not at the 0.5 it had before.
		Host.Frames(3, 0.5f);
		Assert.Equal(0, music.volume);
		Host.Frames(2, 0.5f);
		Assert.Equal(1, music.volume);
	}

	[Fact]
	public void Generic_player_queues_one_clip_behind_a_playing_one()
	{
		var s = rig<interactive_sound_player>();
		s.open_fire = clip("open_fire", 2);
		s.play_open_fire();
		// While open_fire's 2 seconds play, try_again waits and shoot_for_head is recorded at
		// once.
		s.play_try_again();
		s.play_shoot_for_head();
		Assert.Equal("open_fire shoot_for_head", names(s.audio_player));
		Host.Frames(3, 0.5f);
		Assert.Equal(2, s.audio_player.played.Count);
		Host.Frames(2, 0.5f);
		// try_again is recorded only after the first clip has run out.
		Assert.Equal("open_fire shoot_for_head try_again", names(s.audio_player));
	}

	[Theory]
	[InlineData(0, true)]
	[InlineData(-1, false)]
	[InlineData(2, false)]
	[InlineData(1, false)]
	public void Mans_left_plays_a_good_index_and_logs_a_bad_one(int no, bool good)
	{
		var s = rig<interactive_sound_player>();
		// Index 0 holds a clip. -1 and 2 lie outside the array and 1 is a null slot, so all three
		// log.
		s.mans_left = new[] { clip("m0"), null };
		string log = Rig.log(() => s.play_mans_left(no));
		Assert.Equal(good ? 1 : 0, s.audio_player.played.Count);
		Assert.Equal(!good, log.Contains("check mans left array!"));
	}

	[Fact]
	public void Golden_bullet_plays_then_a_hit_stops_the_loop_and_drops_the_source()
	{
		var bullet = go("bullet");
		var own = bullet.AddComponent<AudioSource>();
		var g = bullet.AddComponent<golden_bullet_sounds>();
		var src = g.audio_player = go("audio").AddComponent<AudioSource>();
		src.transform.parent = bullet.transform;
		go("bullets").AddComponent<bullet_manager>();
		g.bullet_fire_sound = clip("fire");
		g.bullet_moving_sound = clip("moving");
		g.bullet_hit_sound = clip("hit");
		Host.Frame();
		// The first frame takes the audio source off the bullet.
		Assert.Null(src.transform.parent);
		g.set_repeating();
		Assert.True(src.loop);
		g.play_fire_sound();
		g.play_moving_sound();
		g.play_hit_sound();
		// The hit sound ends the loop that set_repeating turned on.
		Assert.False(src.loop);
		Assert.Equal("fire moving hit", names(src));
		Host.Frames(29);
		Assert.True(src);
		Host.Frames(2);
		// The source lasts past 29 frames and is destroyed within 2 more, so it then tests false
		// as a Unity object.
		Assert.False(src);
		g.play_fire_sound();
		// With its source gone, the bullet plays on its own AudioSource.
		Assert.Equal("fire", names(own));
		bullet_manager.Instance.is_sound_on = false;
		g.play_moving_sound();
		// With bullet_manager's sound off, the moving sound is skipped.
		Assert.Single(own.played);
	}

	[Theory]
	[InlineData("play_fire_sound", 1)]
	[InlineData("play_moving_sound", 1)]
	[InlineData("play_hit_sound", 1)]
	[InlineData("set_repeating", 0)]
	[InlineData("set_non_repeating", 0)]
	public void Golden_bullet_finds_its_missing_source_again(string method, int plays)
	{
		var g = rig<golden_bullet_sounds>();
		var own = g.GetComponent<AudioSource>();
		g.audio_player = null;
		// With audio_player null, the call takes the object's own source again; only the three
		// play methods actually play.
		g.SendMessage(method);
		Assert.Same(own, g.audio_player);
		Assert.Equal(plays, own.played.Count);
	}

	[Theory]
	[InlineData("Click", "click_sound")]
	[InlineData("play_click_sound", "click_sound")]
	[InlineData("Click2", "click2_sound")]
	[InlineData("Coin", "coin_sound")]
	public void Ui_sounds_play_their_clip_at_full_scale(string method, string name)
	{
		var fx = rig<play_fx>();
		fx.SendMessage(method);
		var p = Assert.Single(fx.GetComponent<AudioSource>().played);
		Assert.Equal(name, p.Key.name);
		// UI sounds play at full scale, unlike the 0.8 of voices.
		Assert.Equal(1f, p.Value);
	}

	[Theory]
	[InlineData(typeof(interactive_sound_player), -1, 0)]
	[InlineData(typeof(golden_bullet_sounds), -1, 0)]
	[InlineData(typeof(play_fx), -1, 0)]
	[InlineData(typeof(play_fx), 0, 4)]
	public void A_negative_sound_volume_mutes_every_player(Type type, float volume, int plays)
	{
		var c = rig(type);
		GameManager1.sound_volume = volume;
		foreach (var m in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
			c.SendMessage(m.Name, m.GetParameters().Any(p => p.ParameterType == typeof(int)) ? 0 : null);
		Host.Frames(10, 0.5f);
		// At -1 nothing plays, while at 0 play_fx still records 4 plays; the music is left at 1
		// either way.
		Assert.Equal(plays, c.GetComponent<AudioSource>().played.Count);
		Assert.Equal(1, music.volume);
	}
}
