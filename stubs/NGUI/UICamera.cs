// Stand-in for NGUI's UICamera: the camera component that turns touches into events, and the state of the
// touch being handled (set by whoever delivers a touch; null outside one).
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum EventType
	{
		UI_3D,
		World_3D,
	}

	public enum ClickNotification
	{
		Always,
		BasedOnDelta,
	}

	// One finger or the mouse.
	public class MouseOrTouch
	{
		public Vector2 pos;
		public GameObject pressed;
		public ClickNotification clickNotification = ClickNotification.Always;
	}

	public static MouseOrTouch currentTouch;
	public static Camera currentCamera;
	public static Vector2 lastTouchPosition;
	// Receives a copy of every event.
	public static GameObject genericEventHandler;

	public EventType eventType = EventType.UI_3D;
	// The layers whose objects take events, one bit each (0: none, so nothing can be touched).
	public int eventReceiverMask = -1;
}
