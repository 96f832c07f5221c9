// Replaces the Cover Shooter package's Cover with the members that AIController calls.
using UnityEngine;

namespace CoverShooter
{
	/// <summary>
	/// A wall piece: its BoxCollider (axis-aligned) is the wall and its transform's forward points from the
	/// sheltered side toward the threat. Points on the sheltered side are measured from the back face.
	/// </summary>
	[RequireComponent(typeof(BoxCollider))]
	public class Cover : MonoBehaviour
	{
		public Vector3 Forward { get { return transform.forward; } }
		public Vector3 Right { get { return transform.right; } }
		public Vector3 Left { get { return -transform.right; } }

		/// <summary>Degrees of Forward, so that (cos, 0, sin) of it is Forward.</summary>
		public float Angle { get { return Mathf.Atan2(Forward.z, Forward.x) * Mathf.Rad2Deg; } }

		public float Bottom { get { return middle.y - box.size.y * 0.5f; } }

		public bool IsTall(float threshold)
		{
			return box.size.y >= threshold;
		}

		/// <summary>The left end of the back face at the height, moved inward along the wall by the offset.</summary>
		public Vector3 LeftCorner(float height, float offset)
		{
			return back(offset - extent(Right), 0f, height);
		}

		public Vector3 RightCorner(float height, float offset)
		{
			return back(extent(Right) - offset, 0f, height);
		}

		/// <summary>The corner nearer the position: -1 for left, 1 for right.</summary>
		public int ClosestCornerTo(Vector3 position, float offset, out Vector3 corner)
		{
			if (along(position) < 0f)
			{
				corner = LeftCorner(position.y, offset);
				return -1;
			}
			corner = RightCorner(position.y, offset);
			return 1;
		}

		/// <summary>The point at the gap behind the back face nearest the position, kept sideRadius from the ends.</summary>
		public Vector3 ClosestPointTo(Vector3 position, float sideRadius, float gap)
		{
			float half = Mathf.Max(extent(Right) - sideRadius, 0f);
			return back(Mathf.Clamp(along(position), -half, half), gap, position.y);
		}

		/// <summary>True for a point on the sheltered side within the wall's width; when near, within 0.5m of the wall.</summary>
		public bool IsInFront(Vector3 position, bool isNear)
		{
			float depth = -Vector3.Dot(position - middle, Forward) - extent(Forward);
			return Mathf.Abs(along(position)) <= extent(Right) + 0.01f && depth >= -0.01f && (!isNear || depth <= 0.5f);
		}

		BoxCollider box { get { return GetComponent<BoxCollider>(); } }
		Vector3 middle { get { return transform.position + box.center; } }

		float extent(Vector3 axis)
		{
			Vector3 size = box.size;
			return (Mathf.Abs(axis.x) * size.x + Mathf.Abs(axis.y) * size.y + Mathf.Abs(axis.z) * size.z) * 0.5f;
		}

		float along(Vector3 position)
		{
			return Vector3.Dot(position - middle, Right);
		}

		Vector3 back(float side, float gap, float height)
		{
			Vector3 point = middle + Right * side - Forward * (extent(Forward) + gap);
			point.y = height;
			return point;
		}
	}
}
