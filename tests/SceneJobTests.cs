/*
 * Tests small scene scripts one at a time: a spinner, a burst that pushes bodies, and two enemy
 * scripts that take messages.
 */
using System.Reflection;
using UnityEngine;
using Xunit;
using static Rig;

public class SceneJobTests : Scene
{
	[Theory]
	[InlineData("y", 0, 1, 0)]
	[InlineData("-y", 0, -1, 0)]
	[InlineData("x", 1, 0, 0)]
	[InlineData("-x", -1, 0, 0)]
	[InlineData("z", 0, 0, 1)]
	[InlineData("-z", 0, 0, -1)]
	[InlineData("Y", 0, 0, 0)]
	public void Spinner_turns_speed_degrees_a_frame_about_its_axis_or_logs(string axis, float x, float y, float z)
	{
		var r = go("spinner").AddComponent<rotate>();
		r.rotate_along = axis;
		r.speed = 5;
		// Three frames at speed 5 turn 15 degrees about the named axis. An axis it does not
		// accept, such as "Y", turns nothing and logs a warning.
		string log = Rig.log(() => Host.Frames(3));
		Assert.Equal(0, Quaternion.Angle(Quaternion.Euler(x * 15, y * 15, z * 15), r.transform.rotation), 0.1);
		Assert.Equal(x == 0 && y == 0 && z == 0, log.Contains("please! check your cordinate for rotating for spinner"));
	}

	[Fact]
	public void Body_burst_pushes_every_body_up()
	{
		var a = go("a").AddComponent<Rigidbody>();
		var b = go("b").AddComponent<Rigidbody>();
		b.mass = 2;
		go("burst").AddComponent<Destroy_Effect>().body = new[] { a.gameObject, b.gameObject };
		Host.Frame();
		// Mass 1 gets 0.02 upward and mass 2 gets 0.01, the same push divided by mass.
		Assert.Equal(0.02, a.velocity.y, 1e-5);
		Assert.Equal(0.01, b.velocity.y, 1e-5);
	}

	[Fact]
	public void Spawn_id_is_kept()
	{
		var e = go("enemy").AddComponent<enemy_properties>();
		e.SendMessage("my_spawn_id", 7);
		// my_id is private, so it is read through reflection.
		Assert.Equal(7, typeof(enemy_properties).GetField("my_id", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(e));
	}

	[Fact]
	public void Test_enemy_accepts_damage()
	{
		var e = go("enemy").AddComponent<test_enemy_script>();
		// No console output is expected from the damage message or from the frame after it.
		Assert.Empty(Rig.log(() => { e.SendMessage("damage", 30); Host.Frame(); }));
	}
}
