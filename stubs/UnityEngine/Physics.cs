// Stand-in for the Unity engine: axis-aligned box colliders that rays and spheres really test against.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger { get; set; }
	}

	/// <summary>A box about the object's position, aligned with the world axes.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		/// <summary>
		/// The box follows only the object's position and ignores its rotation and scale, unlike
		/// Unity, whose box colliders turn and scale with their transform.
		/// </summary>
		internal Vector3 min { get { return transform.position + center - size * 0.5f; } }
		internal Vector3 max { get { return transform.position + center + size * 0.5f; } }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
	}

	public static class Physics
	{
		static IEnumerable<BoxCollider> boxes()
		{
			return Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<BoxCollider>().Where(c => !c.destroyed).ToList();
		}

		// A ray that starts inside a box does not hit it, as in Unity.
		static List<RaycastHit> cast(Vector3 origin, Vector3 direction, float maxDistance)
		{
			var hits = new List<RaycastHit>();
			Vector3 d = direction.normalized;
			foreach (var box in boxes())
			{
				float near = 0f, far = maxDistance;
				Vector3 min = box.min, max = box.max;
				bool miss = false;
				for (int axis = 0; axis < 3 && !miss; axis++)
				{
					float o = origin[axis], v = d[axis], lo = min[axis], hi = max[axis];
					if (Mathf.Abs(v) < 1e-8f)
						miss = o < lo || o > hi;
					else
					{
						float t1 = (lo - o) / v, t2 = (hi - o) / v;
						near = Mathf.Max(near, Mathf.Min(t1, t2));
						far = Mathf.Min(far, Mathf.Max(t1, t2));
						miss = near > far;
					}
				}
				if (!miss && near > 0f)
					hits.Add(new RaycastHit { point = origin + d * near, distance = near, collider = box });
			}
			// Hits are sorted nearest first here, while Unity's RaycastNonAlloc returns them in no
			// set order.
			return hits.OrderBy(h => h.distance).ToList();
		}

		public static int RaycastNonAlloc(Vector3 origin, Vector3 direction, RaycastHit[] results, float maxDistance = Mathf.Infinity)
		{
			var hits = cast(origin, direction, maxDistance);
			int count = System.Math.Min(hits.Count, results.Length);
			hits.CopyTo(0, results, 0, count);
			return count;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return boxes().Where(b =>
			{
				Vector3 min = b.min, max = b.max;
				var closest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
				return Vector3.Distance(closest, position) <= radius;
			}).ToArray<Collider>();
		}
	}
}
