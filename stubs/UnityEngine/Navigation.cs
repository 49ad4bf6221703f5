// Stand-in for the Unity engine's navigation: no navigation mesh; an agent walks straight towards its
// destination at its speed, and a path is the straight line.
namespace UnityEngine
{
	public sealed class NavMeshAgent : Behaviour
	{
		Vector3 destination;
		bool moving;

		public NavMeshAgent()
		{
			Engine.ticking.Add(this);
		}

		public float speed { get; set; } = 3.5f;
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public float acceleration { get; set; } = 8f;
		public float angularSpeed { get; set; } = 120f;
		public bool updateRotation { get; set; } = true;
		public bool autoBraking { get; set; } = true;
		public bool autoRepath { get; set; } = true;
		public bool autoTraverseOffMeshLink { get; set; } = true;
		public int avoidancePriority { get; set; } = 50;
		/// <summary>
		/// Always complete in this stub; Unity reports a partial or invalid path when the target
		/// cannot be reached.
		/// </summary>
		public NavMeshPathStatus pathStatus { get { return NavMeshPathStatus.PathComplete; } }
		public NavMeshPath path { get; } = new NavMeshPath();

		public float remainingDistance
		{
			get { return moving ? Vector3.Distance(transform.position, destination) : 0f; }
		}

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			moving = true;
			path.corners = new[] { transform.position, target };
			return true;
		}

		public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
		{
			path.corners = new[] { transform.position, targetPosition };
			return true;
		}

		public void Stop(bool stopUpdates)
		{
			moving = false;
		}

		public void Resume()
		{
			moving = true;
		}

		/// <summary>
		/// Steps straight at full speed; acceleration and turning, which Unity's agent applies, are
		/// ignored.
		/// </summary>
		internal override void EngineUpdate()
		{
			if (!moving)
				return;
			transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
			if (transform.position == destination)
				moving = false;
		}
	}

	public sealed class NavMeshObstacle : Behaviour
	{
		public bool carving { get; set; }
		public float carvingMoveThreshold { get; set; }
	}

	public sealed class NavMeshPath
	{
		public Vector3[] corners { get; internal set; } = new Vector3[0];

		public void ClearCorners()
		{
			corners = new Vector3[0];
		}
	}

	public enum NavMeshPathStatus
	{
		PathComplete = 0,
		PathPartial = 1,
		PathInvalid = 2,
	}
}
