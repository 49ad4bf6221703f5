// Stand-in for the Unity engine's physics: colliders are plain data holders and rays hit nothing.
namespace UnityEngine
{
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public sealed class TerrainCollider : Collider
	{
	}

	public struct LayerMask
	{
		// No layers are defined.
		public static int NameToLayer(string layerName)
		{
			return -1;
		}
	}
}
