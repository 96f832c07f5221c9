// Stand-in for the Unity engine: a navigation mesh that is one open floor at height 0, where every
// path is straight and complete, and an agent that walks its own position along it.
namespace UnityEngine.AI
{
	public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

	public class NavMeshPath
	{
		Vector3[] _corners = new Vector3[0];
		public NavMeshPathStatus status { get; private set; } = NavMeshPathStatus.PathInvalid;

		internal void set(Vector3 from, Vector3 to)
		{
			_corners = new[] { from, to };
			status = NavMeshPathStatus.PathComplete;
		}

		public int GetCornersNonAlloc(Vector3[] results)
		{
			int count = System.Math.Min(_corners.Length, results.Length);
			System.Array.Copy(_corners, results, count);
			return count;
		}
	}

	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
	}

	public static class NavMesh
	{
		public const int AllAreas = -1;

		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit { position = floor(sourcePosition) };
			return Mathf.Abs(sourcePosition.y) <= maxDistance;
		}

		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
		{
			path.set(floor(sourcePosition), floor(targetPosition));
			return true;
		}

		static Vector3 floor(Vector3 p) { return new Vector3(p.x, 0f, p.z); }
	}

	public class NavMeshAgent : Behaviour
	{
		bool _placed, _hasPath;
		Vector3 _next, _destination;

		public float speed { get; set; } = 3.5f;
		public bool updatePosition { get; set; } = true;
		public bool updateRotation { get; set; } = true;
		public bool updateUpAxis { get; set; } = true;
		public bool autoRepath { get; set; } = true;
		public bool autoBraking { get; set; } = true;
		public Vector3 velocity { get; private set; }

		// The agent stands where its object stands until it is moved.
		public Vector3 nextPosition
		{
			get { return _placed ? _next : transform.position; }
			set { _next = value; _placed = true; }
		}

		public bool SetDestination(Vector3 target)
		{
			_destination = target;
			_hasPath = true;
			return true;
		}

		public void ResetPath()
		{
			_hasPath = false;
			velocity = Vector3.zero;
		}

		public bool Warp(Vector3 newPosition)
		{
			nextPosition = newPosition;
			if (updatePosition) transform.position = newPosition;
			return true;
		}

		public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
		{
			return NavMesh.CalculatePath(nextPosition, targetPosition, NavMesh.AllAreas, path);
		}

		/// <summary>
		/// Unlike Unity's agent, which accelerates, brakes and turns its object when updateRotation
		/// is set, this one jumps straight to full speed toward the destination and never rotates
		/// anything; updateRotation, updateUpAxis, autoRepath and autoBraking have no effect here.
		/// </summary>
		void Update()
		{
			Vector3 toDestination = _destination - nextPosition;
			float step = speed * Time.deltaTime;
			if (!_hasPath || toDestination.magnitude <= step)
			{
				if (_hasPath) nextPosition = _destination;
				velocity = Vector3.zero;
			}
			else
			{
				velocity = toDestination.normalized * speed;
				nextPosition += velocity * Time.deltaTime;
			}
			if (updatePosition) transform.position = nextPosition;
		}
	}
}
