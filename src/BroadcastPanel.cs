/*
 * A top-layer view that scrolls queued broadcast messages across a banner one at a time and then
 * hides itself. onShow restarts the broadcastAll coroutine. That coroutine plays the head of
 * BroadcastMgr.ListInfo and removes it only after playback ends, so messages added meanwhile still
 * play before the panel hides. Awake must find both child objects before any message plays.
 */
using System;
using System.Collections;

using UnityEngine;
public class BroadcastPanel : View
{
    GameObject m_broadcast_bg;
    GameObject txt_broadcast;
    protected override void onInit()
    {
        layer = View.LAYER_TOPPEST;
    }

    protected override void onDestroy()
    {

    }

    protected override void onShow(object param = null, Type childView = null)
    {
        StopAllCoroutines();
        StartCoroutine(broadcastAll());
    }

    protected override void onHide(Type childView = null)
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// Each pass moves the label from the right edge of the background to its left edge at 100
    /// units per second, waits two seconds, then keeps moving until the label's full width has
    /// passed that edge. Example: a width of 400 starts at x=200, pauses at x=-200, and ends below
    /// -200 minus the label width. With num at zero or less, the text is set but never moves.
    /// </summary>
    IEnumerator broadcast(string message, int num)
    {
        SetLabelText(txt_broadcast, message);
        UISprite bgSprite = m_broadcast_bg.GetComponent<UISprite>();
        var width = bgSprite.width;
        for(int i = 0; i < num; i++)
        {
            var pos = new Vector3(width / 2.0f, 0, 0);
            txt_broadcast.transform.localPosition = pos;
            var delta = 100.0f;
            while(pos.x > -width / 2.0f)
            {
                txt_broadcast.transform.localPosition = pos;
                pos.x -= delta * Time.deltaTime;
                yield return true;
            }
            pos.x = -width / 2.0f;
            txt_broadcast.transform.localPosition = pos;
            yield return new WaitForSeconds(2.0f);
            var uiLabel = txt_broadcast.GetComponent<UILabel>();
            while (pos.x > -width / 2.0f - uiLabel.width)
            {
                txt_broadcast.transform.localPosition = pos;
                pos.x -= delta * Time.deltaTime;
                yield return true;
            }
        }
        
    }

    IEnumerator broadcastAll()
    {
        while(Singleton<BroadcastMgr>.Instance.ListInfo.Count > 0)
        {
            var info = Singleton<BroadcastMgr>.Instance.ListInfo[0];
            // Waiting on the nested coroutine keeps each message's passes in order before the next
            // message starts.
            yield return StartCoroutine(broadcast(info.message, info.num));
            Singleton<BroadcastMgr>.Instance.ListInfo.RemoveAt(0);
        }
        Hide();
    }

    protected override void Awake()
    {
        base.Awake();
        // The child paths must exist, or gameObject is read from a null Find result.
        m_broadcast_bg = this.transform.Find("broadcast/m_broadcast_bg").gameObject;
        txt_broadcast = this.transform.Find("broadcast/txt_broadcast").gameObject;

        ViewManager.GetInstance().addView(this);
    }
}
