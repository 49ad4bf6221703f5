// Stand-in for the Unity engine's immediate-mode GUI: state kept, nothing drawn.
namespace UnityEngine
{
	public static class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static Color contentColor { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		public static void DrawTexture(Rect position, Texture image)
		{
		}

		public static void Label(Rect position, string text)
		{
		}
	}

	public static class GUIUtility
	{
		/// <summary>
		/// GUI.matrix stays unchanged here; Unity's pivot calls multiply into it.
		/// </summary>
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
		{
		}

		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
		}
	}
}
