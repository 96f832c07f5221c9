// Replaces the Cover Shooter package's Characters and Character with the members that AIController calls.
using System.Collections.Generic;
using UnityEngine;

namespace CoverShooter
{
	/// <summary>An object seen as a character: its motor gives its side, its AIController is AI.</summary>
	public struct Character
	{
		public GameObject Object;
		public AIController AI;
		public CharacterMotor Motor;

		public Character(GameObject obj)
		{
			Object = obj;
			AI = obj != null ? obj.GetComponent<AIController>() : null;
			Motor = obj != null ? obj.GetComponent<CharacterMotor>() : null;
		}

		/// <summary>False when either is no character.</summary>
		public bool IsSameSide(Character other)
		{
			return Motor != null && other.Motor != null && Motor.Side == other.Motor.Side;
		}
	}

	public static class Characters
	{
		static List<CharacterMotor> _motors = new List<CharacterMotor>();
		static Character[] _all = new Character[0];
		static int _frame = -1;
		static bool _isDirty;

		/// <summary>Every live character in the scene, as of this frame.</summary>
		public static Character[] All
		{
			get
			{
				CheckUpdate();
				return _all;
			}
		}

		public static Character Get(GameObject obj)
		{
			return new Character(obj);
		}

		/// <summary>Rebuilds All once a frame, or when a motor has joined since.</summary>
		public static void CheckUpdate()
		{
			if (_frame == Time.frameCount && !_isDirty)
				return;
			_frame = Time.frameCount;
			_isDirty = false;
			_motors.RemoveAll(m => !m.gameObject);
			var all = new List<Character>();
			foreach (var motor in _motors)
				if (motor.isActiveAndEnabled && motor.IsAlive)
					all.Add(new Character(motor.gameObject));
			_all = all.ToArray();
		}

		internal static void Add(CharacterMotor motor)
		{
			_motors.Add(motor);
			_isDirty = true;
		}
	}
}
