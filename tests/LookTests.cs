/*
 * Tests the player's touch look and the scene scripts around it by building small scenes, feeding
 * touches and running frames through Host. Most tests start from Rig.player, whose limits give a
 * start yaw of 35 and pitch limits of ±30. They read MouseLook's rotationXtemp and rotationYtemp
 * as yaw and pitch. Turns of the camera and of scripted objects are measured with Rig.off, the
 * angle between an object's forward and a target.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Rig;

public class LookTests : Scene
{
	/// <summary>
	/// Sends one Began frame, then the given number of Moved frames, each carrying the same delta,
	/// so the whole move adds up to frames times dx and dy.
	/// </summary>
	static void drag(int id, float dx, float dy = 0, int frames = 1)
	{
		step(touch(id, TouchPhase.Began));
		for (int i = 0; i < frames; i++) step(touch(id, TouchPhase.Moved, dx: dx, dy: dy));
	}

	/// <summary>
	/// Touches are set before the frame so the scripts read them during it.
	/// </summary>
	static void step(params Touch[] t) { Host.SetTouches(t); Host.Frame(); }

	[Fact]
	public void Touch_look_snaps_to_start_yaw_then_turns_fov_over_600_a_pixel()
	{
		var look = player(fov: 30);
		Assert.Equal(35, look.transform.eulerAngles.y, 0.01);
		// At a field of view of 30, 100 pixels turn 100 * 30 / 600 = 5 degrees, so yaw goes from
		// 35 to 40.
		drag(0, 100);
		Assert.Equal(40, look.rotationXtemp, 0.05);
		float yaw = look.transform.eulerAngles.y;
		// The transform eases toward the target yaw, so after one frame it lies past 35 but not
		// beyond 40.
		Assert.InRange(yaw, 35.1, 40);
		look.set_xtemp(20);
		// A zero drag keeps the new target of 20, and the transform turns back toward it.
		drag(0, 0);
		Assert.Equal(20, look.rotationXtemp, 0.05);
		Assert.True(look.transform.eulerAngles.y < yaw);
	}

	[Theory]
	[InlineData(300, 0, 50, 0)]
	[InlineData(-300, 0, 20, 0)]
	[InlineData(0, 900, 35, 30)]
	[InlineData(0, -900, 35, -30)]
	public void A_drag_is_held_inside_the_scene_limits(float dx, float dy, float yaw, float pitch)
	{
		var look = player(minYaw: 20, maxYaw: 50);
		// At the default field of 60, each 300-pixel frame is 30 degrees, so three frames give 35
		// + 90, held at the 50 limit, or 35 - 90, held at 20. A 900-pixel frame up or down is 90
		// degrees and is held at ±30 pitch.
		drag(0, dx, dy, 3);
		Assert.Equal(yaw, look.rotationXtemp, 0.05);
		Assert.Equal(pitch, look.rotationYtemp, 0.05);
	}

	[Theory]
	[InlineData(true, 35)]
	[InlineData(false, 45)]
	public void A_menu_or_a_finger_given_to_do_not_move_turns_nothing(bool menu, float yaw)
	{
		var look = player();
		// Finger 4 drags 200 on both axes and finger 5 drags 100 sideways. With the menu open
		// neither finger turns the view. With only finger 4 refused, finger 5's 100 pixels at
		// field 60 give 10 degrees, so yaw reaches 45.
		if (menu) GameObject.FindGameObjectWithTag("ingamegui").GetComponent<InGameGUI>().Mode = 1;
		else look.do_not_move(4);
		step(touch(4, TouchPhase.Began), touch(5, TouchPhase.Began));
		step(touch(4, TouchPhase.Moved, dx: 200, dy: 200), touch(5, TouchPhase.Moved, dx: 100));
		Assert.Equal(yaw, look.rotationXtemp, 0.05);
		Assert.Equal(0, look.rotationYtemp, 0.05);
	}

	[Fact]
	public void Zoom_dial_from_400_to_200_reads_50_zooms_and_holds_the_look_finger()
	{
		var look = player();
		go("gun", "gun").AddComponent<gun_zoom>();
		var dial = go("dial");
		var s = dial.AddComponent<radial_slider_zoom>();
		s._bar = dial.AddComponent<Image>();
		var knob = go("knob");
		s.button = knob.AddComponent<RectTransform>();
		Host.PointerDown(dial);
		step(touch(3, TouchPhase.Began, 400));
		// The finger moves from y 400 to y 200 after the dial was pressed. The dial takes that
		// finger, so its dy of -200 leaves pitch at 0.
		step(touch(3, TouchPhase.Moved, 200, dy: -200));
		Assert.Equal(50, s._value, 0.001);
		Assert.Equal(0.215, s._bar.fillAmount, 0.001);
		Assert.Equal(282.5, knob.transform.localEulerAngles.z, 0.01);
		Assert.Equal(40, Camera.main.fieldOfView, 0.01);
		Assert.Equal(0, look.rotationYtemp);
		step(touch(3, TouchPhase.Ended));
		Host.Frame();
		// After the finger lifts, the same id looks again: 150 pixels at the zoomed field of 40
		// turn 10 degrees, so yaw reaches 45.
		drag(3, 150);
		Assert.Equal(45, look.rotationXtemp, 0.05);
		Host.PointerDown(dial);
		// A second grab with a new finger, from 300 to 150, reads 50 again.
		step(touch(6, TouchPhase.Began, 300));
		step(touch(6, TouchPhase.Moved, 150, dy: -150));
		Assert.Equal(50, s._value, 0.001);
	}

	[Fact]
	public void Kill_cam_slows_time_then_the_enemy_attacks_and_the_gun_hides()
	{
		var look = player();
		var gun = go("gun", "gun");
		var fade = go("fade", active: false);
		fade.AddComponent<Image>();
		fade.AddComponent<curve_fadeout_image>().duration = 0.2f;
		var enemy = go("enemy").AddComponent<enemy_controller>();
		var body = go("body");
		body.transform.parent = enemy.transform;
		body.transform.position = new Vector3(10, 0, 10);
		var anim = enemy.anim = body.AddComponent<Animation>();
		var fx = go("fx").AddComponent<enemy_effect_controller>();
		fx.fade_in_object = fade;
		Host.Frame();
		// The checks after this call run with no frame in between, so these changes happen inside
		// start_the_effect itself.
		fx.start_the_effect(anim);
		Assert.True(fade.activeSelf);
		Assert.False(look.enabled);
		Assert.Equal(0.2f, Time.timeScale);
		Assert.InRange(off(look.transform, body.transform.position), 0, 0.1);
		// After 30 frames the attack has not started and the gun still shows; after 40 more the
		// attack plays and the gun is hidden.
		Host.Frames(30);
		Assert.False(anim.IsPlaying("attack"));
		Assert.True(gun.activeSelf);
		Host.Frames(40);
		Assert.True(anim.IsPlaying("attack"));
		Assert.False(gun.activeSelf);
	}

	[Fact]
	public void Camera_faces_its_target_follows_it_and_steps_through_move_points()
	{
		go("player", "Player").AddComponent<FPSController>();
		var cam = go("cam").AddComponent<camera_lookat>();
		var t = go("target").transform;
		t.position = new Vector3(10, 0, 0);
		cam.Assign_New_Target(t);
		Assert.InRange(off(cam.transform, t.position), 0, 0.1);
		t.position = new Vector3(0, 0, 10);
		// After one frame the camera is still nearly 90 degrees off the moved target, so it turns
		// over time rather than snapping.
		Host.Frame();
		Assert.InRange(off(cam.transform, t.position), 89.8, 89.9);
		Host.Frames(60, 1);
		Assert.InRange(off(cam.transform, t.position), 0, 0.5);
		// Once stopped, the camera stays at least 90 degrees off a target moved to -x after a
		// frame.
		cam.stop_moving();
		t.position = new Vector3(-10, 0, 0);
		Host.Frame();
		Assert.InRange(off(cam.transform, t.position), 90, 180);
		var points = go("points", "player_move_points");
		go("p1").transform.parent = points.transform;
		go("p2").transform.parent = points.transform;
		// current_point is private, so it is read through reflection.
		var current = typeof(camera_lookat).GetField("current_point", BindingFlags.NonPublic | BindingFlags.Instance);
		cam.get_player_move_point();
		Assert.True(cam.moving);
		Assert.Equal(1, current.GetValue(cam));
		// With two points under the tagged parent, four calls in all leave the index at 3.
		for (int i = 0; i < 3; i++) cam.get_player_move_point();
		Assert.Equal(3, current.GetValue(cam));
	}

	[Theory]
	[InlineData(true, true, false, -4)]
	[InlineData(true, false, true, 0)]
	[InlineData(false, true, true, 0)]
	public void Enemy_turns_a_tenth_of_the_way_toward_the_player(bool any, bool flying, bool creeper, float dy)
	{
		go("player", "Player").transform.position = new Vector3(10, 0, 0);
		var e = go("enemy").AddComponent<look_at_player>();
		e.is_no_condition = any;
		e.flying_monster = flying;
		e.creeper = creeper;
		Host.Frame();
		// Flying monsters aim 4 lower than other enemies at a player 10 away. With (10,0,0) the
		// full turn is 90 degrees and one frame turns 9, while without is_no_condition nothing
		// turns.
		var aim = Quaternion.LookRotation(new Vector3(10, dy, 0));
		float full = Quaternion.Angle(Quaternion.identity, aim), turned = any ? full / 10 : 0;
		Assert.Equal(turned, Quaternion.Angle(Quaternion.identity, e.transform.rotation), 0.1);
		Assert.Equal(full - turned, Quaternion.Angle(e.transform.rotation, aim), 0.1);
	}

	[Fact]
	public void Arrow_faces_the_player_at_start_and_every_60_frames_until_disabled()
	{
		var p = go("player", "Player").transform;
		p.position = new Vector3(0, 0, 10);
		var a = go("arrow").AddComponent<Arrow_disable>();
		// The first frame faces the arrow at the player. It then keeps its heading through 58 more
		// frames and faces the player again on the next one.
		Host.Frame();
		Assert.InRange(off(a.transform, p.position), 0, 0.1);
		p.position = new Vector3(10, 0, 0);
		Host.Frames(58);
		Assert.InRange(off(a.transform, p.position), 89, 91);
		Host.Frame();
		Assert.InRange(off(a.transform, p.position), 0, 0.1);
		a.disable_arrow();
		Assert.False(a.gameObject.activeSelf);
	}
}
