// Stand-in for EasyTouch's Gesture: what a gesture event reports.
public class Gesture
{
	// How far the two fingers moved apart or together in this step.
	public float deltaPinch;
}
