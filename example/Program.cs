// The start: builds one game scene with the scripts of src/, plays the engine's part through the
// stand-in's Host, and prints a line for each job with what the scripts gave back.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CoverShooter;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Main builds the scene, wakes it in one go, then runs the numbered jobs in a fixed order and
/// prints each result; later jobs read state left by earlier ones, such as the weapon saved in job
/// 14.
/// </summary>
static class Example
{
	/// <summary>
	/// Every object made through make, in creation order; Main wakes them from this list and slices
	/// the fight objects off its end by index.
	/// </summary>
	static readonly List<GameObject> scene = new List<GameObject>();

	// Objects are made inactive and shown once the scene is set, as a loaded scene wakes only
	// after its fields are filled in.
	static GameObject make(string name, string tag = "Untagged", GameObject parent = null)
	{
		var g = new GameObject(name) { tag = tag };
		g.SetActive(false);
		if (parent != null)
		{
			g.transform.parent = parent.transform;
			g.transform.localPosition = Vector3.zero;
		}
		scene.Add(g);
		return g;
	}

	/// <summary>
	/// lengthSamples is seconds × 1000 at 1000 samples a second in one channel, so the clip lasts
	/// the given seconds: 2f gives 2000 samples, 2 s.
	/// </summary>
	static AudioClip clip(string name, float seconds = 1f) { return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false); }

	/// <summary>
	/// Lists the source's played entries as the clip's name, an @ and the paired value, separated
	/// by spaces, for the printouts.
	/// </summary>
	static string names(AudioSource source) { return string.Join(" ", source.played.Select(p => p.Key.name + "@" + p.Value)); }

	static Touch touch(int finger, TouchPhase phase, float x, float y, float dx = 0f, float dy = 0f)
	{
		return new Touch { fingerId = finger, phase = phase, position = new Vector2(x, y), deltaPosition = new Vector2(dx, dy) };
	}

	/// <summary>
	/// The box spans 0 to 2 m above the feet, a body standing on the ground at (x, 0, z); health
	/// starts at CharacterHealth's 100, and Side decides friend or foe, since Character.IsSameSide
	/// compares it.
	/// </summary>
	static GameObject character(string name, int side, float x, float z)
	{
		var g = make(name);
		g.transform.position = new Vector3(x, 0f, z);
		var body = g.AddComponent<BoxCollider>();
		body.center = new Vector3(0f, 1f, 0f);
		body.size = new Vector3(1f, 2f, 1f);
		g.AddComponent<CharacterHealth>();
		g.AddComponent<CharacterMotor>().Side = side;
		return g;
	}

	/// <summary>
	/// Side 0 with one Gun as Weapons[0]; CharacterMotor.Gun returns Weapons[n-1] for input n, so
	/// the default WeaponToUse of 1 takes this gun.
	/// </summary>
	static AIController soldier(string name, float x, float z)
	{
		var g = character(name, 0, x, z);
		g.AddComponent<NavMeshAgent>();
		g.GetComponent<CharacterMotor>().Weapons = new[] { g.AddComponent<Gun>() };
		return g.AddComponent<AIController>();
	}

	/// <summary>
	/// A low wall 3 m wide, 1 m high and 0.4 m deep, unrotated so it faces +z: its height is under
	/// the 1.5 m TallThreshold, so a character at it counts as crouching, and its sheltered side is
	/// toward -z.
	/// </summary>
	static Cover wall(float x, float z)
	{
		var g = make("wall");
		g.transform.position = new Vector3(x, 0f, z);
		var box = g.AddComponent<BoxCollider>();
		box.center = new Vector3(0f, 0.5f, 0f);
		box.size = new Vector3(3f, 1f, 0.4f);
		return g.AddComponent<Cover>();
	}

	/// <summary>
	/// eulerAngles.y is reported in 0 to 360, so a turn past a full circle shows only the
	/// remainder.
	/// </summary>
	static float yaw(GameObject g) { return g.transform.eulerAngles.y; }

	static void Main()
	{
		// The scene, as a level would hold it.
		var env = make("env", "env").AddComponent<array_start_pos>();
		// Yaw limits 80 and 10 with start yaw 35, and pitch limits 20 and -20, in the field order
		// array_start_pos documents.
		env.rot_x_limits = new Vector3(80f, 10f, 35f);
		env.rot_y_limits = new Vector2(20f, -20f);
		var gui = make("ingamegui", "ingamegui").AddComponent<InGameGUI>();
		var player = make("Player", "Player");
		// Parented at zero local position, the camera moves with the player, and the gun, parented
		// to the camera, moves with both.
		var camera_obj = make("Main Camera", "MainCamera", player);
		camera_obj.AddComponent<Camera>();
		var look = player.AddComponent<MouseLook>();
		player.AddComponent<FPSController>();
		var gun = make("gun", "gun", camera_obj);
		gun.AddComponent<gun_zoom>();
		var dial_obj = make("zoom dial");
		var dial = dial_obj.AddComponent<radial_slider_zoom>();
		dial._bar = make("dial fill").AddComponent<Image>();
		dial.button = make("dial button").AddComponent<RectTransform>();

		var enemy = make("enemy", "enemy_soldier");
		enemy.transform.position = new Vector3(0f, 0f, 10f);
		var enemy_anim = make("enemy body", "Untagged", enemy).AddComponent<Animation>();
		var enemy_ctrl = enemy.AddComponent<enemy_controller>();
		enemy_ctrl.anim = enemy_anim;
		var fade = make("fade");
		fade.AddComponent<Image>();
		fade.AddComponent<curve_fadeout_image>();
		var kill_cam = make("kill cam").AddComponent<enemy_effect_controller>();
		kill_cam.fade_in_object = fade;

		var look_at = camera_obj.AddComponent<camera_lookat>();
		var points = make("points", "player_move_points");
		for (int i = 0; i < 3; i++) make("point " + i, "Untagged", points);
		var flying = make("flying monster").AddComponent<look_at_player>();
		flying.is_no_condition = flying.flying_monster = true;
		// Seen from the player at the origin, the flying monster is 10 m along x and 8 m up, and
		// the idle one 10 m the other way at ground level.
		flying.transform.position = new Vector3(10f, 8f, 0f);
		var idle = make("idle monster").AddComponent<look_at_player>();
		idle.creeper = true;
		idle.transform.position = new Vector3(-10f, 0f, 0f);
		var arrow = make("arrow").AddComponent<Arrow_disable>();
		// An arrow at (5, 0, 5) turned toward the player at the origin would read yaw 225, the
		// heading of (-5, 0, -5).
		arrow.transform.position = new Vector3(5f, 0f, 5f);
		var spinner = make("spinner").AddComponent<rotate>();
		spinner.speed = 2f;
		var burst = make("burst").AddComponent<Destroy_Effect>();
		burst.body = new[] { make("leg"), make("arm") };
		// The Rigidbodies give job 8 velocities to print.
		foreach (var b in burst.body) b.AddComponent<Rigidbody>();

		var voices = make("voices");
		voices.AddComponent<AudioSource>();
		// Four clips of 1 s each; job 9 runs 11 s of frames over them.
		voices.AddComponent<Sounds_Manager_NEW>().BG_VoiceOvers = new[] { clip("vo0"), clip("vo1"), clip("vo2"), clip("vo3") };
		var music = make("music", "ingame_music").AddComponent<AudioSource>();
		var sounds_obj = make("sounds");
		var sounds_src = sounds_obj.AddComponent<AudioSource>();
		var sounds = sounds_obj.AddComponent<interactive_sound_player>();
		sounds.head_shot = clip("head_shot");
		sounds.open_fire = clip("open_fire", 2f);
		sounds.shoot_for_head = clip("shoot_for_head");
		// 3 s long, so the 4 s of frames in job 10 outlast it before the music volume is read
		// again.
		sounds.mission_accom = new[] { clip("mission_accomplished", 3f) };
		sounds.mans_left = new[] { clip("one_left") };
		make("bullet manager").AddComponent<bullet_manager>();
		var bullet = make("golden bullet").AddComponent<golden_bullet_sounds>();
		bullet.audio_player = make("bullet sound", "Untagged", bullet.gameObject).AddComponent<AudioSource>();
		bullet.bullet_fire_sound = clip("fire");
		bullet.bullet_moving_sound = clip("moving");
		bullet.bullet_hit_sound = clip("hit");
		var ui_obj = make("ui");
		var ui_src = ui_obj.AddComponent<AudioSource>();
		var fx = ui_obj.AddComponent<play_fx>();
		fx.click_sound = clip("click");
		fx.click2_sound = clip("click2");
		fx.coin_sound = clip("coin");
		var store_links = make("links").AddComponent<links>();

		var data = make("game data").AddComponent<game_data>();
		var shop = make("shop");
		var store = shop.AddComponent<store_item_open>();
		// store_item_open's arrays are filled by index, not replaced, so each needs room for three
		// entries before this runs.
		for (int i = 0; i < 3; i++)
		{
			store.items[i] = make("item " + i, "Untagged", shop);
			store.items_button[i] = make("item button " + i, "Untagged", shop);
			store.items_upgrade[i] = make("item upgrade " + i, "Untagged", shop);
		}
		var guns = make("gun shop").AddComponent<store_item_open>();
		guns.is_gun_related = true;
		for (int i = 0; i < 3; i++)
		{
			guns.items[i] = make("gun " + i, "Untagged", guns.gameObject);
			guns.items_upgrade[i] = make("gun image " + i, "Untagged", guns.gameObject);
			// The Images let job 15 print each gun image's colour.
			guns.items_upgrade[i].AddComponent<Image>();
		}
		var panel = make("equip panel");
		var rows = new equip_weapon_buttons[3];
		for (int i = 0; i < 3; i++)
		{
			var row = make("row " + i, "Untagged", panel);
			rows[i] = row.AddComponent<equip_weapon_buttons>();
			// my_weapon_no ties each row to weapon 0, 1 or 2, the indices of weapon_selection's
			// arrays.
			rows[i].my_weapon_no = i;
			rows[i].equip_btn_obj = make("equip " + i, "Untagged", row);
			rows[i].equiped_btn_obj = make("equipped " + i, "Untagged", row);
			rows[i].play_button = make("play " + i, "Untagged", row);
		}
		var selection = make("weapon selection").AddComponent<weapon_selection>();
		// weapon_selection indexes these by the saved weapon number: weapon 0 is clip 5, damage
		// 10, zoom 2, and weapon 2 is 12, 35 and 6.
		selection.clip_size = new[] { 5, 8, 12 };
		selection.damage = new[] { 10, 20, 35 };
		selection.zoom = new[] { 2, 4, 6 };
		var upgrade = make("upgrades").AddComponent<weapon_upgrade>();
		upgrade.items = new[] { make("panel 0"), make("panel 1"), make("panel 2") };
		var freeze_item = make("freeze item");
		make("store item controller", "store_item_controller").AddComponent<store_item_controller>().item = freeze_item;
		var timer = make("freeze timer").AddComponent<time_controller_for_freez>();
		// 3 s in all; job 18 samples the fill after 90 frames, 1.5 s, and the end after 190
		// frames, about 3.2 s.
		timer.total_time = 3f;
		timer.loading_image = make("freeze fill").AddComponent<Image>();
		var spawned = make("spawned").AddComponent<enemy_properties>();
		var dummy = make("dummy").AddComponent<test_enemy_script>();

		// An AI soldier with a wall before and behind it, facing an enemy 16m off, and two sentries far
		// away: they are spawned for job 21.
		int spawned_from = scene.Count;
		// The count taken just before marks where the fight objects begin in scene.
		var ai = soldier("soldier", 100f, 0f);
		// Side 1 makes the foe an enemy of the side-0 soldiers; 1000 health lets it take the AI's
		// fire through all of job 21.
		var foe = character("foe", 1, 100f, 16f);
		foe.GetComponent<CharacterHealth>().Health = 1000f;
		// The back faces sit at z 2.8 and -3.2, and being near means within 0.5 m behind, so the
		// soldier is in cover at z 2.3 to 2.8 (front) or -3.7 to -3.2 (back), between x 98.5 and
		// 101.5; the back wall lies further from the foe at z 16.
		var front = wall(100f, 3f);
		var back = wall(100f, -3f);
		// The sentries stand 200 m from the fight, past the default SightDistance of 30, and 3 m
		// from each other, inside the default CommunicationDistance of 10.
		var sentry = soldier("sentry", 300f, 0f);
		var sentry_friend = soldier("sentry friend", 303f, 0f);

		var fight = scene.Skip(spawned_from).ToList();
		// Wakes everything but the fade, the freeze item and the fight: jobs 3 and 18 print
		// whether the first two came on, and the soldiers run no frames before job 21.
		foreach (var g in scene.ToArray())
			if (g != fade && g != freeze_item && !fight.Contains(g)) g.SetActive(true);

		// 1. Touch look: the first frame snaps to the start yaw, then a drag turns the view.
		Host.Frame();
		float start = yaw(player);
		// Finger 0 goes down at (600, 300) one frame before it starts to move.
		Host.SetTouches(touch(0, TouchPhase.Began, 600f, 300f));
		Host.Frame();
		// Twenty moves of 10 px each add up to the 200 px drag printed.
		for (int i = 0; i < 20; i++)
		{
			Host.SetTouches(touch(0, TouchPhase.Moved, 600f + i * 10f, 300f, 10f, 0f));
			Host.Frame();
		}
		float dragged = look.rotationXtemp, view = yaw(player);
		// Sixty more moves add 600 px of delta at a fixed position, well past the 200 px result,
		// to show where the aim stops.
		for (int i = 0; i < 60; i++)
		{
			Host.SetTouches(touch(0, TouchPhase.Moved, 800f, 300f, 10f, 0f));
			Host.Frame();
		}
		// Ending finger 0 frees the touch before job 2 uses finger 1.
		Host.SetTouches(touch(0, TouchPhase.Ended, 800f, 300f));
		Host.Frame();
		Console.WriteLine("1 touch look: start yaw {0:F1}; a 200 px drag aims at {1:F1} (view {2:F1}); a long drag is held at {3:F1}", start, dragged, view, look.rotationXtemp);

		// 2. Zoom dial: a finger pressed on the dial and dragged down from y=400 to y=200.
		float before = look.rotationXtemp;
		Host.PointerDown(dial_obj);
		Host.SetTouches(touch(1, TouchPhase.Began, 100f, 400f));
		Host.Frame();
		// A 200 px drop, delta (0, -200), within a single frame.
		Host.SetTouches(touch(1, TouchPhase.Moved, 100f, 200f, 0f, -200f));
		Host.Frame();
		// gun_zoom maps a value v to a field of view of Lerp(60, 20, v / 100), so 50 gives 40 and
		// 100 gives 20; DeltaAngle prints the button's z turn in -180 to 180, so 330 shows as -30;
		// the last check is true only if the dial's finger left rotationXtemp as it was.
		Console.WriteLine("2 zoom dial: value {0}, fill {1:F3}, button {2:F1} deg, field of view {3:F1}, look unmoved {4}",
			dial._value, dial._bar.fillAmount, Mathf.DeltaAngle(0f, dial.button.localEulerAngles.z), Camera.main.fieldOfView, look.rotationXtemp == before);
		Host.SetTouches(touch(1, TouchPhase.Ended, 100f, 200f));
		Host.Frame();

		// 4. Camera look-at.
		var target = make("target");
		target.transform.position = new Vector3(10f, 0f, 0f);
		// MouseLook is off so that only camera_lookat turns the view during these frames; it is
		// switched back on after.
		look.enabled = false;
		look_at.Assign_New_Target(target.transform);
		// Measured right after the call, before any frame, so it shows whether assigning the
		// target alone turns the camera.
		float facing = Vector3.Angle(camera_obj.transform.forward, target.transform.position - camera_obj.transform.position);
		// The camera stands at the origin, so the new spot (10, 0, 10) lies 45° round from +x,
		// where the first target was; a full follow prints about 45.
		target.transform.position = new Vector3(10f, 0f, 10f);
		Host.Frames(30);
		bool following = camera_lookat.can_move;
		float turned = Vector3.Angle(camera_obj.transform.forward, new Vector3(1f, 0f, 0f));
		look_at.stop_moving();
		look_at.get_player_move_point();
		look.enabled = true;
		Console.WriteLine("4 camera look-at: faces the first target within {0:F1} deg; follows it {1} ({2:F1} deg round); after stop_moving {3}; moving to the next point {4}",
			facing, following, turned, camera_lookat.can_move, look_at.moving);

		// 5 to 8.
		Host.Frame();
		// Quaternion.Angle against identity gives how far each monster has turned, as both start
		// unrotated.
		Console.WriteLine("5 enemy facing: flying monster turned {0:F1} deg toward below the player, without is_no_condition {1:F1} deg",
			Quaternion.Angle(Quaternion.identity, flying.transform.rotation), Quaternion.Angle(Quaternion.identity, idle.transform.rotation));
		float arrow_yaw = yaw(arrow.gameObject);
		arrow.disable_arrow();
		Console.WriteLine("6 arrow marker: faces the player at yaw {0:F1}; after disable_arrow shown {1}", arrow_yaw, arrow.gameObject.activeSelf);
		// Time.frameCount counts every frame run so far; at 2° a frame, 200 frames would read 40
		// after the wrap at 360.
		Console.WriteLine("7 spinner: {0:F1} deg about y after {1} frames at 2 deg a frame", yaw(spinner.gameObject), Time.frameCount);
		Console.WriteLine("8 body burst: velocities {0}", string.Join(" ", burst.body.Select(b => b.GetComponent<Rigidbody>().velocity)));

		// 9. Background voice-overs over 11 seconds.
		Host.Frames(11 * 60);
		// Frame counts assume 60 frames a second, the rate behind the seconds printed in job 21.
		Console.WriteLine("9 voice-overs: {0}", names(voices.GetComponent<AudioSource>()));

		// 10 to 12. The sound players, called as the game calls them.
		sounds.play_head_shot();
		sounds.play_open_fire();
		sounds.play_shoot_for_head();
		sounds.play_mission_accomplished();
		// Read just after mission accomplished starts; the 3 s clip is over by the second read, 4
		// s later.
		float silenced = music.volume;
		sounds.play_mans_left(5);
		Host.Frames(4 * 60);
		Console.WriteLine("10 voices and effects: {0}; music {1} during mission accomplished, then {2}", names(sounds_src), silenced, music.volume);
		bullet.set_repeating();
		bullet.play_fire_sound();
		bullet.play_moving_sound();
		// Held before the hit, because audio_player is checked for null afterwards and the
		// source's played list is still needed.
		var bullet_src = bullet.audio_player;
		bullet.play_hit_sound();
		// loop is read right after the hit, before any frame runs.
		bool looping = bullet_src.loop;
		Host.Frames(40);
		// Unity's == null is also true for a destroyed component, so "source removed" covers both
		// a cleared field and a destroyed source.
		Console.WriteLine("11 golden bullet: {0}; looping after the hit {1}, source removed {2}", names(bullet_src), looping, bullet.audio_player == null);
		fx.Click();
		fx.Click2();
		fx.Coin();
		// A sound_volume below zero mutes; it goes back to 1 at once so every later sound plays.
		GameManager1.sound_volume = -1f;
		fx.play_click_sound();
		GameManager1.sound_volume = 1f;
		Console.WriteLine("12 UI sounds: {0} (a muted click plays nothing)", names(ui_src));

		// 13. Store links on Android, then on an iPhone.
		string android = links.rate_us_link;
		// rate_us_link is static, so the Android value is taken before the iPhone instance wakes,
		// and the platform is switched only around that wake.
		Host.platform = RuntimePlatform.IPhonePlayer;
		var iphone = make("iphone links");
		iphone.AddComponent<links>();
		// Made after the mass wake, it stays inactive until here and so wakes under the iPhone
		// platform.
		iphone.SetActive(true);
		Host.platform = RuntimePlatform.Android;
		Console.WriteLine("13 store links: Android {0}; iPhone {1}", android, links.rate_us_link);

		// 14 to 17. The shop.
		int first = data.get_ist_weapon_no();
		// 2 is the last of the three weapons, so later jobs see weapon 2's stats.
		data.set_ist_weapon_no(2);
		Console.WriteLine("14 saved weapon: {0} at first, {1} once set", first, data.get_ist_weapon_no());
		string shown = string.Join(",", store.items.Select(i => i.activeSelf ? "on" : "off"));
		store.item_clicked(2);
		Console.WriteLine("15 shop items: at start {0}; item_clicked(2) {1}; gun images {2}", shown,
			string.Join(",", store.items.Select(i => i.activeSelf ? "on" : "off")), string.Join(" ", guns.items_upgrade.Select(i => i.GetComponent<Image>().color)));
		// Turning the panel off and on makes Unity call OnEnable again on the rows beneath it, so
		// any row that refreshes on enable sees weapon 2, saved in job 14.
		panel.SetActive(false);
		panel.SetActive(true);
		string equipped = string.Join(",", rows.Select(r => r.equiped_btn_obj.activeSelf ? "equipped" : "equip"));
		rows[0].btn_equip();
		rows[2].set_data_values();
		Console.WriteLine("16 equip buttons: {0}; btn_equip on row 0 shows equipped {1}; game data clip {2} damage {3} zoom {4}",
			equipped, rows[0].equiped_btn_obj.activeSelf, data.ist_clip_size, data.ist_damage, data.zoom);
		string hidden = string.Join(",", upgrade.items.Select(i => i.activeSelf ? "on" : "off"));
		upgrade.active(1);
		Console.WriteLine("17 upgrade panels: {0} at start, {1} after active(1)", hidden, string.Join(",", upgrade.items.Select(i => i.activeSelf ? "on" : "off")));

		// 3. Kill cam: the enemy's animation is slowed by the freeze until the timer runs out.
		kill_cam.start_the_effect(enemy_anim);
		// Console.Write leaves the line open, so the part printed after 6 s of frames ends the
		// same line.
		Console.Write("3 kill cam: fade shown {0}, player faces the enemy within {1:F1} deg, MouseLook on {2}, timeScale {3}", fade.activeSelf,
			Vector3.Angle(player.transform.forward, enemy.transform.position - player.transform.position), look.enabled, Time.timeScale);
		// At 60 frames a second this is 6 s; a timeScale below 1 stretches curve_fadeout_image's 1
		// s fade, which counts scaled time: at 0.2 it takes 5 s.
		Host.Frames(6 * 60);
		// An attacking enemy and a hidden gun are what enemy_controller.start_killing_player and
		// FPSController.hide_gun leave behind.
		Console.WriteLine("; after the fade the enemy attacks {0}, gun shown {1}", enemy_anim.IsPlaying("attack"), gun.activeSelf);
		Time.timeScale = 1f;

		// 18. Freeze timer.
		enemy_anim["walk"].speed = 0.2f;
		// Switched off and on so any start-up the timer does on enable runs now, with the walk
		// already slowed to 0.2; return_default_speed would put every state back to 1.
		timer.gameObject.SetActive(false);
		timer.gameObject.SetActive(true);
		Host.Frames(90);
		float fill = timer.loading_image.fillAmount;
		Host.Frames(100);
		Console.WriteLine("18 freeze timer: fill {0:F2} halfway; at zero store item shown {1}, enemy speed {2}, timer shown {3}",
			fill, freeze_item.activeSelf, enemy_anim["walk"].speed, timer.gameObject.activeSelf);

		// 19, 20.
		spawned.my_spawn_id(7);
		// my_id is private, so it is read through reflection with NonPublic | Instance.
		Console.WriteLine("19 spawn id: {0}", typeof(enemy_properties).GetField("my_id", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(spawned));
		dummy.damage(50);
		Console.WriteLine("20 test enemy: damage(50) accepted, still in the scene {0}", dummy.gameObject.activeInHierarchy);
	
		// 21. Cover AI.
		foreach (var g in fight) g.SetActive(true);
		var ai_gun = ai.GetComponent<Gun>();
		var ai_motor = ai.GetComponent<CharacterMotor>();
		// The default ReactionTime is 0.5 s, so 15 frames (0.25 s) and 45 frames (0.75 s) fall on
		// either side of it.
		Host.Frames(15);
		bool early = ai.IsAware;
		Host.Frames(30);
		bool aware = ai.IsAware;
		int low = ai_gun.Clip, reloads = 0;
		bool covered = false;
		// 600 frames, 10 s of fighting.
		for (int i = 0; i < 600; i++)
		{
			// InputReload sets Clip to ClipSize at once, so each frame where Clip rises counts as
			// one reload, and low keeps the emptiest clip seen.
			int clip_before = ai_gun.Clip;
			Host.Frame();
			low = Math.Min(low, ai_gun.Clip);
			reloads += ai_gun.Clip > clip_before ? 1 : 0;
			// The motor finds its Cover again in each LateUpdate, so this records whether the
			// soldier stood behind the front wall at any frame.
			covered |= ai_motor.Cover == front;
		}
		float foe_health = foe.GetComponent<CharacterHealth>().Health;
		// The default MinHealth is 25; 1200 frames, 20 s, pass before the cover is checked.
		ai.GetComponent<CharacterHealth>().Health = ai.Fighting.MinHealth;
		Host.Frames(1200);
		bool retreated = ai_motor.Cover == back;
		bool sentry_before = sentry.IsAware;
		// SendMessage calls OnHit on each component of the sentry that has one, a hit with no shot
		// fired; the friend's awareness is read at the same instant.
		sentry.SendMessage("OnHit");
		Console.WriteLine("21 cover AI: aware at 0.25 s {0}, at 0.75 s {1}; foe health 1000 -> {2}; in the front cover {3}; clip down to {4}, reloaded {5} times; at MinHealth in the back cover {6}; a hit sentry aware {7} -> {8}, its friend {9}",
			early, aware, foe_health, covered, low, reloads, retreated, sentry_before, sentry.IsAware, sentry_friend.IsAware);
	}
}
