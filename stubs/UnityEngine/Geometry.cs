// Stand-in for the Unity engine's Bounds, Ray and Plane: plain geometry with the members called.
namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center;
		Vector3 extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			extents = size * 0.5f;
		}

		public Vector3 size { get { return extents * 2f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
	}

	public struct Ray
	{
		Vector3 mOrigin;
		Vector3 mDirection;

		public Ray(Vector3 origin, Vector3 direction)
		{
			mOrigin = origin;
			mDirection = direction.normalized;
		}

		public Vector3 origin { get { return mOrigin; } }
		public Vector3 direction { get { return mDirection; } }
	}

	public struct Plane
	{
		Vector3 mNormal;
		float mDistance;

		public Plane(Vector3 a, Vector3 b, Vector3 c)
		{
			mNormal = Vector3.Cross(b - a, c - a).normalized;
			mDistance = -Vector3.Dot(mNormal, a);
		}

		public bool Raycast(Ray ray, out float enter)
		{
			float denominator = Vector3.Dot(ray.direction, mNormal);
			float numerator = -Vector3.Dot(ray.origin, mNormal) - mDistance;
			if (Mathf.Abs(denominator) < 1e-6f)
			{
				enter = 0f;
				return false;
			}
			enter = numerator / denominator;
			return enter > 0f;
		}
	}
}
