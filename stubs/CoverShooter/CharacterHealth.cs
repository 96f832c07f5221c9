// Replaces the Cover Shooter package's CharacterHealth with the members that AIController calls.
using UnityEngine;

namespace CoverShooter
{
	/// <summary>A character's health; at 0 its CharacterMotor is no longer alive.</summary>
	public class CharacterHealth : MonoBehaviour
	{
		public float Health = 100f;
	}
}
