// Stand-in for the Unity engine's Matrix4x4: a 4x4 transform matrix (row m{row}{column}).
namespace UnityEngine
{
	public struct Matrix4x4
	{
		public float m00, m01, m02, m03;
		public float m10, m11, m12, m13;
		public float m20, m21, m22, m23;
		public float m30, m31, m32, m33;

		public static Matrix4x4 identity
		{
			get { return new Matrix4x4 { m00 = 1f, m11 = 1f, m22 = 1f, m33 = 1f }; }
		}

		public Vector3 MultiplyPoint(Vector3 p)
		{
			float w = m30 * p.x + m31 * p.y + m32 * p.z + m33;
			// A w of zero counts as one here; Unity divides by it.
			if (w == 0f)
				w = 1f;
			return new Vector3(
				(m00 * p.x + m01 * p.y + m02 * p.z + m03) / w,
				(m10 * p.x + m11 * p.y + m12 * p.z + m13) / w,
				(m20 * p.x + m21 * p.y + m22 * p.z + m23) / w);
		}

		// Translation, then rotation, then scale, as Unity composes them.
		public static Matrix4x4 TRS(Vector3 position, Quaternion rotation, Vector3 scale)
		{
			Vector3 x = rotation * new Vector3(scale.x, 0f, 0f);
			Vector3 y = rotation * new Vector3(0f, scale.y, 0f);
			Vector3 z = rotation * new Vector3(0f, 0f, scale.z);
			return new Matrix4x4
			{
				m00 = x.x, m01 = y.x, m02 = z.x, m03 = position.x,
				m10 = x.y, m11 = y.y, m12 = z.y, m13 = position.y,
				m20 = x.z, m21 = y.z, m22 = z.z, m23 = position.z,
				m33 = 1f,
			};
		}
	}
}
