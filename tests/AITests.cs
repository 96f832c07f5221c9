/*
 * Builds a fresh scene for every test, with an AI soldier at the origin, an enemy 16m ahead along
 * +z and a low wall 3m ahead. It then drives the scene with Host frames and checks the soldier's
 * awareness, cover, clip and position and the enemy's health. The Scene base constructor runs
 * Host.Clear before this constructor fills the readonly fields. character builds the shared body,
 * soldier adds the AI parts on top of it, and wall adds a Cover to a box collider.
 */
using CoverShooter;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using static Rig;

/// <summary>An AI soldier facing an enemy 16m off in sight, across a low wall 3m ahead of it.</summary>
public class AITests : Scene
{
	readonly GameObject _ai;
	readonly GameObject _enemy;
	readonly AIController _controller;
	readonly CharacterMotor _motor;
	readonly Cover _wall;

	public AITests()
	{
		_ai = soldier("ai", new Vector3(0f, 0f, 0f));
		_controller = _ai.GetComponent<AIController>();
		_motor = _ai.GetComponent<CharacterMotor>();
		_enemy = character("enemy", 1, new Vector3(0f, 0f, 16f));
		_enemy.GetComponent<CharacterHealth>().Health = 1000f; // lasts the whole fight
		_wall = wall(new Vector3(0f, 0f, 3f));
	}

	/// <summary>
	/// The body box has center (0,1,0) and size (1,2,1), so it spans y 0 to 2 above the position
	/// and rays at chest height meet it. side goes to the motor: soldiers use 0 and the enemy uses
	/// 1.
	/// </summary>
	static GameObject character(string name, int side, Vector3 position)
	{
		var obj = go(name);
		obj.transform.position = position;
		var body = obj.AddComponent<BoxCollider>();
		body.center = new Vector3(0f, 1f, 0f);
		body.size = new Vector3(1f, 2f, 1f);
		obj.AddComponent<CharacterHealth>();
		obj.AddComponent<CharacterMotor>().Side = side;
		return obj;
	}

	static GameObject soldier(string name, Vector3 position)
	{
		var obj = character(name, 0, position);
		obj.AddComponent<NavMeshAgent>();
		obj.GetComponent<CharacterMotor>().Weapons = new[] { obj.AddComponent<Gun>() };
		obj.AddComponent<AIController>();
		return obj;
	}

	/// <summary>A wall 3m wide and 1m high (low), sheltering its -z side from the +z side.</summary>
	static Cover wall(Vector3 position)
	{
		// At (0,0,3) the box spans x -1.5 to 1.5, y 0 to 1 and z 2.8 to 3.2, so it stands between
		// the soldier at z 0 and the enemy at z 16.
		var obj = go("wall");
		obj.transform.position = position;
		var box = obj.AddComponent<BoxCollider>();
		box.center = new Vector3(0f, 0.5f, 0f);
		box.size = new Vector3(3f, 1f, 0.4f);
		return obj.AddComponent<Cover>();
	}

	static float health(GameObject obj)
	{
		return obj.GetComponent<CharacterHealth>().Health;
	}

	[Fact]
	public void FiresAtEnemyInSightLoweringItsHealth()
	{
		Host.Frames(60);
		Assert.True(_controller.IsAware);
		// At least three shots' worth of damage must have landed within 60 frames.
		Assert.True(health(_enemy) <= 1000f - 3 * _ai.GetComponent<Gun>().Damage);
	}

	[Fact]
	public void BecomesAwareAndFiresOnlyAfterItsReactionTime()
	{
		// Frame counts treat a second as 60 frames. With a reaction time of 0.5, the soldier is
		// checked as unaware at frame 25 and as aware after frame 35.
		Host.Frames((int)(_controller.Fighting.ReactionTime * 60f) - 5);
		Assert.False(_controller.IsAware);
		Assert.Equal(1000f, health(_enemy));
		Host.Frames(10);
		Assert.True(_controller.IsAware);
	}

	[Fact]
	public void TakesCoverAndReloadsThereWhenItsClipRunsLow()
	{
		var gun = _ai.GetComponent<Gun>();
		gun.ClipSize = gun.Clip = 10;
		bool wasLow = false;
		// Runs until the clip has once dropped below ReloadFraction of its size and is full again,
		// or until 600 frames pass. With a fraction of 0.5, that means falling under 5 of 10
		// rounds and then reaching 10 again.
		for (int i = 0; i < 600 && !(wasLow && gun.Clip == gun.ClipSize); i++)
		{
			Host.Frame();
			wasLow |= gun.Clip < gun.ClipSize * _controller.Fighting.ReloadFraction;
		}
		Assert.True(wasLow);
		Assert.Equal(gun.ClipSize, gun.Clip);
		Assert.Equal(_wall, _motor.Cover);
		// The wall's near face is at z 2.8, so z above 2 puts the soldier up against it on the
		// sheltered side.
		Assert.True(_ai.transform.position.z > 2f);
	}

	[Fact]
	public void RetreatsToCoverFartherFromEnemyAtMinHealth()
	{
		// A second wall at z -3 stands 19m from the enemy, against 13m for the first.
		var back = wall(new Vector3(0f, 0f, -3f));
		Host.Frames(150);
		Assert.Equal(_wall, _motor.Cover);
		_ai.GetComponent<CharacterHealth>().Health = _controller.Fighting.MinHealth;
		Host.Frames(1200);
		Assert.Equal(back, _motor.Cover);
	}

	[Fact]
	public void RetreatsAwayFromEnemyAtMinHealthWhenNotUsingCovers()
	{
		_controller.Behaviour.IsRetreatingUsingCovers = false;
		// With the enemy 8m off and the soldier at MinHealth, it must get more than 5m behind its
		// start within 300 frames.
		_enemy.transform.position = new Vector3(0f, 0f, 8f);
		_ai.GetComponent<CharacterHealth>().Health = _controller.Fighting.MinHealth;
		Host.Frames(300);
		Assert.True(_ai.transform.position.z < -5f);
	}

	[Fact]
	public void FiresInBurstsWhileWalking()
	{
		_controller.Behaviour.IsFightingUsingCovers = _controller.Behaviour.IsApproachingUsingCovers = false;
		var gun = _ai.GetComponent<Gun>();
		Host.Frames(270);
		// Between 5 and 20 rounds are spent in 270 frames of firing while walking.
		Assert.InRange(gun.ClipSize - gun.Clip, 5, 20);
	}

	[Fact]
	public void HitMakesItAndFriendNearbyAware()
	{
		_enemy.transform.position = new Vector3(0f, 0f, -15f); // behind both, out of view
		var friend = soldier("friend", new Vector3(3f, 0f, 0f)).GetComponent<AIController>();
		Host.Frames(60);
		Assert.False(_controller.IsAware);
		Assert.False(friend.IsAware);

		var shooter = _enemy.GetComponent<CharacterMotor>();
		shooter.Weapons = new[] { _enemy.AddComponent<Gun>() };
		shooter.InputWeapon(1);
		// Aims 1m above the soldier's feet, inside its body box.
		shooter.SetFireTarget(_ai.transform.position + Vector3.up);
		shooter.InputFire();
		// No frame runs after InputFire, so the hit and the awareness of both soldiers come from
		// that call itself.
		Assert.True(health(_ai) < 100f);
		Assert.True(_controller.IsAware);
		Assert.True(friend.IsAware);
	}
}
