// Replaces the Cover Shooter package's CharacterMotor (with CharacterMovement and the motor's cover
// settings) with the members that AIController calls.
using UnityEngine;

namespace CoverShooter
{
	/// <summary>A move for one frame: a direction and a fraction of the motor's speed.</summary>
	public struct CharacterMovement
	{
		public Vector3 Direction;
		public float Magnitude;

		public CharacterMovement(Vector3 direction, float magnitude)
		{
			Direction = direction;
			Magnitude = magnitude;
		}
	}

	public struct CharacterCoverSettings
	{
		public float TallThreshold;
		public float CornerAimTriggerDistance;
		public float LowSideRadius;

		public static CharacterCoverSettings Default()
		{
			return new CharacterCoverSettings { TallThreshold = 1.5f, CornerAimTriggerDistance = 0.5f, LowSideRadius = 0.5f };
		}
	}

	/// <summary>
	/// A character's body. Inputs act in the frame they are given; the cover it stands at is found
	/// after each frame from the Cover objects beside it.
	/// </summary>
	public class CharacterMotor : MonoBehaviour
	{
		public int Side;
		public float StandingHeight = 2f;
		public float Speed = 4f;
		public Gun[] Weapons = new Gun[0];
		public CharacterCoverSettings CoverSettings = CharacterCoverSettings.Default();

		int _weapon;
		Vector3 _fireTarget;
		int _side;
		bool _isPeeking;
		bool _isZooming;
		bool _isMaintainingCover;

		public bool IsAlive
		{
			get
			{
				var health = GetComponent<CharacterHealth>();
				return health == null || health.Health > 0f;
			}
		}

		public Cover Cover { get; private set; }
		public Cover LeftCover { get; private set; }
		public Cover RightCover { get; private set; }
		public bool IsInCover { get { return Cover != null; } }
		public bool IsInTallCover { get { return Cover != null && Cover.IsTall(CoverSettings.TallThreshold); } }
		public bool IsCrouching { get { return Cover != null && !IsInTallCover; } }
		public bool IsNearLeftCorner { get { return IsInTallCover && LeftCover == null && toCorner(Cover.LeftCorner(0f, 0f)) <= CoverSettings.CornerAimTriggerDistance + 0.1f; } }
		public bool IsNearRightCorner { get { return IsInTallCover && RightCover == null && toCorner(Cover.RightCorner(0f, 0f)) <= CoverSettings.CornerAimTriggerDistance + 0.1f; } }

		/// <summary>The gun in hand, null with none.</summary>
		public Gun Gun { get { return _weapon >= 1 && _weapon <= Weapons.Length ? Weapons[_weapon - 1] : null; } }
		public bool IsGunReady { get { return Gun != null; } }

		/// <summary>0 puts the gun away, n takes Weapons[n-1].</summary>
		public void InputWeapon(int index)
		{
			_weapon = index;
		}

		/// <summary>The body turns to face the target.</summary>
		public void SetLookTarget(Vector3 target)
		{
			Vector3 direction = target - transform.position;
			direction.y = 0f;
			if (direction.sqrMagnitude > 0f)
				transform.rotation = Quaternion.LookRotation(direction);
		}

		public void SetFireTarget(Vector3 target)
		{
			_fireTarget = target;
			aim();
		}

		public void InputFire()
		{
			aim();
			if (Gun != null)
				Gun.Fire();
		}

		public void InputReload()
		{
			if (Gun != null)
				Gun.Clip = Gun.ClipSize;
		}

		/// <summary>Aims down the sights: the body walks at half speed this frame.</summary>
		public void InputZoom()
		{
			_isZooming = true;
		}

		public void InputMovement(CharacterMovement movement)
		{
			transform.position += movement.Direction * movement.Magnitude * (_isZooming ? Speed * 0.5f : Speed) * Time.deltaTime;
		}

		/// <summary>In a tall cover, the peek this frame goes round the left corner.</summary>
		public void InputStandLeft()
		{
			_side = -1;
		}

		public void InputStandRight()
		{
			_side = 1;
		}

		/// <summary>Keeps the cover this frame even if the body has left it.</summary>
		public void InputMaintainCover()
		{
			_isMaintainingCover = true;
		}

		/// <summary>In a tall cover, shots this frame leave from past the corner instead of behind the wall.</summary>
		public void InputForcedCornerPeek()
		{
			_isPeeking = true;
		}

		void Awake()
		{
			Characters.Add(this);
		}

		void LateUpdate()
		{
			if (!_isMaintainingCover || Cover == null)
			{
				Cover = null;
				foreach (var collider in Physics.OverlapSphere(transform.position, 0.6f))
				{
					var cover = collider.GetComponent<Cover>();
					if (cover != null && cover.IsInFront(transform.position, true))
						Cover = cover;
				}
			}
			LeftCover = Cover != null ? adjoining(Cover.LeftCorner(Cover.Bottom, 0f)) : null;
			RightCover = Cover != null ? adjoining(Cover.RightCorner(Cover.Bottom, 0f)) : null;
			_side = 0;
			_isPeeking = _isZooming = _isMaintainingCover = false;
		}

		Cover adjoining(Vector3 corner)
		{
			foreach (var collider in Physics.OverlapSphere(corner, 0.3f))
			{
				var cover = collider.GetComponent<Cover>();
				if (cover != null && cover != Cover)
					return cover;
			}
			return null;
		}

		float toCorner(Vector3 corner)
		{
			corner.y = transform.position.y;
			return Vector3.Distance(transform.position, corner);
		}

		void aim()
		{
			if (Gun == null)
				return;
			Vector3 origin = transform.position;
			if (_isPeeking && IsInTallCover)
			{
				int side = _side != 0 ? _side : (IsNearLeftCorner ? -1 : 1);
				origin = side < 0 ? Cover.LeftCorner(origin.y, -0.3f) : Cover.RightCorner(origin.y, -0.3f);
			}
			Gun.Origin = origin + Vector3.up * StandingHeight * 0.8f;
			Gun.Target = _fireTarget;
		}
	}
}
