/*
 * Guards a UIButton against repeated clicks: each click disables the button and schedules its
 * re-enabling after the wait time through TimeUtil.DelayCall. Disabling this component cancels any
 * pending call and re-enables the button at once.
 */
using UnityEngine;

public class ButtonChecker : MonoBehaviour
{
    private UIButton button;
    private float mWaitTime;
    private int timeId = 0;

    /// <param name="waitTime">按钮再次启用需要等待的时间</param>
    public void Init(GameObject go, float waitTime)
    {
        mWaitTime = waitTime;
        button = go.GetComponent<UIButton>();
        button.onClick.Add(new EventDelegate(OnButtonClick));
    }

    void OnButtonClick()
    {
        // A click while disabled schedules nothing, so only one re-enable is pending at a time.
        if (button != null && button.isEnabled)
        {
            DisableButton();
            this.timeId = TimeUtil.DelayCall(mWaitTime, EnableButton);
        }
    }

    void EnableButton(params object[] args)
    {
        if (button != null)
            button.isEnabled = true;
    }

    void DisableButton()
    {
        if (button != null)
            button.isEnabled = false;
    }

    protected void OnDisable()
    {
        if (timeId > 0)
        {
            TimeUtil.CancelCall(this.timeId);
            this.timeId = -1;
        }
        EnableButton();
    }
}
