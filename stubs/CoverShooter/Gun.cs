// Replaces the Cover Shooter package's Gun with the members that AIController calls.
using UnityEngine;

namespace CoverShooter
{
	/// <summary>A gun on its holder's object. The holder's CharacterMotor aims it from Origin at Target.</summary>
	public class Gun : MonoBehaviour
	{
		public int ClipSize = 30;
		public int Clip = 30;
		public float Damage = 10f;
		public float FireInterval = 0.1f;

		internal Vector3 Origin;
		internal Vector3 Target;
		RaycastHit[] _hits = new RaycastHit[16];
		float _nextShot;

		/// <summary>The first collider, not the holder's, that a shot along the aim would hit.</summary>
		public RaycastHit Raycast()
		{
			int count = Physics.RaycastNonAlloc(Origin, Target - Origin, _hits);
			for (int i = 0; i < count; ++i)
				if (!_hits[i].collider.isTrigger && _hits[i].collider.transform.root != transform.root)
					return _hits[i];
			return new RaycastHit();
		}

		/// <summary>One shot, when the fire interval has passed and the clip holds one. A character hit loses Damage and is sent OnHit.</summary>
		internal void Fire()
		{
			if (Clip <= 0 || Time.time < _nextShot)
				return;
			Clip--;
			_nextShot = Time.time + FireInterval;
			var hit = Raycast();
			var health = hit.collider != null ? hit.collider.GetComponent<CharacterHealth>() : null;
			if (health != null)
			{
				health.Health = Mathf.Max(0f, health.Health - Damage);
				health.SendMessage("OnHit", null, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
