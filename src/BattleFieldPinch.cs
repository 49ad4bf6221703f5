/*
 * Turns EasyTouch two-finger gestures into camera height changes while this component is enabled,
 * unsubscribing on disable or destroy. A pinch-in adds to the BattleFieldCamera height and a
 * pinch-out subtracts. IsPinching is set when two fingers touch and cleared when the pinch ends,
 * is cancelled, or the component goes away.
 */
using UnityEngine;

public class BattleFieldPinch : MonoBehaviour
{
    private const float PINCH_SPEED = 5f;

    void OnEnable()
    {
        EasyTouch.On_TouchStart2Fingers += On_TouchStart2Fingers;
        EasyTouch.On_PinchIn += On_PinchIn;
        EasyTouch.On_PinchOut += On_PinchOut;
        EasyTouch.On_PinchEnd += On_PinchEnd;
        EasyTouch.On_Cancel2Fingers += On_Cancel2Fingers;
    }
    
    void OnDisable()
    {
        UnsubscribeEvent();

        // Clearing here keeps automove from staying blocked if the gesture never reports its end.
        Singleton<BattleFieldCamera>.Instance.IsPinching = false;
    }
    
    void OnDestroy()
    {
        UnsubscribeEvent();

        Singleton<BattleFieldCamera>.Instance.IsPinching = false;
    }

    private void UnsubscribeEvent()
    {
        EasyTouch.On_TouchStart2Fingers -= On_TouchStart2Fingers;
        EasyTouch.On_PinchIn -= On_PinchIn;
        EasyTouch.On_PinchOut -= On_PinchOut;
        EasyTouch.On_PinchEnd -= On_PinchEnd;
        EasyTouch.On_Cancel2Fingers -= On_Cancel2Fingers;
    }

    //手势，双指按下
    private void On_TouchStart2Fingers(Gesture gesture)
    {
        // Starts and pinch moves are ignored while the battle is paused, but end and cancel still
        // clear the flag.
        if (Singleton<BattleMgr>.Instance.IsPaused())
            return;

        Singleton<BattleFieldCamera>.Instance.IsPinching = true;
    }

    private void On_PinchIn(Gesture gesture)
    {
        if (Singleton<BattleMgr>.Instance.IsPaused())
            return;

        // Scaled by frame time and PINCH_SPEED: at deltaTime 0.02 and deltaPinch 10, the height
        // changes by 1, and SetHeight keeps it within 30 to 50.
        float delta = Time.deltaTime * gesture.deltaPinch;
        float newHeight = Singleton<BattleFieldCamera>.Instance.GetHeight();
        
        Singleton<BattleFieldCamera>.Instance.SetHeight(newHeight + delta * PINCH_SPEED);
    }
    
    private void On_PinchOut(Gesture gesture)
    {
        if (Singleton<BattleMgr>.Instance.IsPaused())
            return;

        float delta = Time.deltaTime * gesture.deltaPinch;
        
        float newHeight = Singleton<BattleFieldCamera>.Instance.GetHeight();
        
        Singleton<BattleFieldCamera>.Instance.SetHeight(newHeight - delta * PINCH_SPEED);
    }
    
    private void On_PinchEnd(Gesture gesture)
    {
        Singleton<BattleFieldCamera>.Instance.IsPinching = false;
    }
    
    private void On_Cancel2Fingers(Gesture gesture)
    {
        Singleton<BattleFieldCamera>.Instance.IsPinching = false;
    }
}
