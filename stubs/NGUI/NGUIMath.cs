// Stand-in for NGUI's NGUIMath: the maths the scripts call.
using UnityEngine;

public static class NGUIMath
{
	// The box around every widget at or under root, in root's own coordinates (an empty box at the
	// origin when there is none).
	public static Bounds CalculateRelativeWidgetBounds(Transform root, bool considerInactive)
	{
		UIWidget[] widgets = root.GetComponentsInChildren<UIWidget>(considerInactive);
		if (widgets.Length == 0)
			return new Bounds(Vector3.zero, Vector3.zero);
		Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		foreach (UIWidget w in widgets)
		{
			Vector4 d = w.drawingDimensions;
			Vector3[] corners =
			{
				new Vector3(d.x, d.y), new Vector3(d.x, d.w), new Vector3(d.z, d.w), new Vector3(d.z, d.y),
			};
			foreach (Vector3 corner in corners)
			{
				Vector3 p = root.InverseTransformPoint(w.transform.TransformPoint(corner));
				min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
				max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
			}
		}
		return new Bounds((min + max) * 0.5f, max - min);
	}

	// A rectangle in pixels of a texture that size, as texture coordinates (0 to 1).
	public static Rect ConvertToTexCoords(Rect rect, int width, int height)
	{
		if (width == 0 || height == 0)
			return rect;
		return new Rect(rect.x / width, rect.y / height, rect.width / width, rect.height / height);
	}

	// Slows the velocity down for deltaTime seconds, as if moving through a medium whose thickness is
	// strength (the fraction of speed lost per millisecond, roughly), and returns the distance covered
	// meanwhile.
	public static Vector2 SpringDampen(ref Vector2 velocity, float strength, float deltaTime)
	{
		float rate = strength * 1000f;
		if (rate <= 0f)
			return velocity * deltaTime;
		float keep = System.MathF.Exp(-rate * deltaTime);
		Vector2 covered = velocity * ((1f - keep) / rate);
		velocity *= keep;
		return covered;
	}
}
