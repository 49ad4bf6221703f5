// Stand-in for NGUI's UIScrollView: a panel whose content the player drags. No renderer and no dragging
// here: moving the content does nothing, and the bounds are those of the widgets under it.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
	}

	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	// How far a flick carries on.
	public float momentumAmount;
	public OnDragNotification onDragStarted;
	public OnDragNotification onStoppedMoving;

	public bool isDragging
	{
		get { return false; }
	}

	// The box around the content, in the scroll view's own coordinates.
	public Bounds bounds
	{
		get { return NGUIMath.CalculateRelativeWidgetBounds(transform, false); }
	}

	public void InvalidateBounds()
	{
	}

	public void ResetPosition()
	{
	}

	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
	}
}
