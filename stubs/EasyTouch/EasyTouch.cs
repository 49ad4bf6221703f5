// Stand-in for EasyTouch's EasyTouch: the static gesture events BattleFieldPinch subscribes to. Nothing
// raises them (there are no touches).
public class EasyTouch
{
	public delegate void GestureHandler(Gesture gesture);

	public static event GestureHandler On_TouchStart2Fingers;
	public static event GestureHandler On_PinchIn;
	public static event GestureHandler On_PinchOut;
	public static event GestureHandler On_PinchEnd;
	public static event GestureHandler On_Cancel2Fingers;
}
