/*
 * Tells a listener, through OnSignalDestroy, when this component is destroyed.
 */
using UnityEngine;


public class Signal : MonoBehaviour
{
    public delegate void SignalDelegate(Signal signal);
    public SignalDelegate OnSignalDestroy;

    void OnDestroy()
    {
        if (OnSignalDestroy != null) OnSignalDestroy(this);
    }
}
