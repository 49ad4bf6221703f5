/*
 * Shows the notice text held by NoticeMgr in a scrolling modal view with a single cell. Awake
 * finds the child objects that onInit then uses. onInit builds the one content cell and records
 * its collider's starting size and center. Each onShow fills the label and fits the collider to
 * it. A click anywhere on the view or on the OK button plays the hide animation, and mHiding
 * blocks repeat clicks until the next show.
 */
using cfg;
using System;
using UnityEngine;
using System.Collections;

using Net;

public class NoticePanel : View
{
    bool mHiding;

    GNoticeCell mGNoticeCell;

    BoxCollider mBoxCollider;
    Vector3 mInitBoxColliderSize;
    Vector3 mInitBoxColliderCenter;

    protected override void onInit()
    {
        this.layer = LAYER_TOPPEST;

        UIEventListener.Get(this.gameObject).onClick = this.OnClickClose;
        UIEventListener.Get(this.btn_ok).onClick = this.OnClickClose;

        UIScrollPanel scrollpanel = scp_content.GetComponent<UIScrollPanel>();
        UnityEngine.GameObject item = scrollpanel.MakeCell();
        scrollpanel.AddLast(item);
        mGNoticeCell = item.GetComponent<GNoticeCell>();

        // The collider's size and center at creation are kept so that short text can restore them
        // after long text enlarged them.
        mBoxCollider = item.GetComponent<BoxCollider>();

        mInitBoxColliderSize = mBoxCollider.size;
        mInitBoxColliderCenter = mBoxCollider.center;
    }
    protected override void onDestroy()
    {
    }

    protected override void onShow(object param = null, Type childView = null)
    {
        m_main.SetActive(true);
        mHiding = false;

        SetLabelText(mGNoticeCell.txt_content, Singleton<NoticeMgr>.Instance.GetContent());

        updateBoxCollider();
    }

    protected override void onHide(Type childView = null)
    {
        // Stopping coroutines here ends a hide animation that is still running when the view is
        // hidden by other means.
        StopAllCoroutines();
    }

    IEnumerator hideAnim()
    {
        // Scale is reset first so the hide animation always starts from full size. Hide runs only
        // after the animation finishes.
        m_main.transform.localScale = Vector3.one;
        yield return StartCoroutine(Utils.HidePopupWindow(m_main));
        Hide();
    }

    void OnClickClose(GameObject go)
    {
        if (mHiding)
        {
            return;
        }

        Singleton<AudioMgr>.Instance.PlayClickButton();

        mHiding = true;
        StartCoroutine(hideAnim());
    }

    void updateBoxCollider()
    {
        UILabel uiLabel = mGNoticeCell.txt_content.GetComponent<UILabel>();
        // Long text grows the collider to the label height plus a margin of 10 and centres it on
        // the label. With a starting height of 300, a label 295 high gives 305, while a label 200
        // high restores the original size and center.
        if (uiLabel.height > mInitBoxColliderSize.y - 10)
        {
            Vector3 center = mBoxCollider.center;
            center.y = uiLabel.gameObject.transform.localPosition.y;
            mBoxCollider.center = center;

            Vector3 size = mBoxCollider.size;
            size.y = uiLabel.height + 10;
            mBoxCollider.size = size;
        }
        else
        {
            mBoxCollider.center = mInitBoxColliderCenter;
            mBoxCollider.size = mInitBoxColliderSize;
        }

        //当文字内容从某处滚动位置复位
        this.scp_content.GetComponent<UIScrollPanel>().MoveTo(0);
    }

    UnityEngine.GameObject m_main;
    UnityEngine.GameObject btn_ok;
    UnityEngine.GameObject scp_content;
    GNoticeCell m_cell;

    /// <summary>
    /// Finds the child objects that onInit needs and registers the view with ViewManager.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        this.m_main = base.transform.Find("m_main").gameObject;
        this.btn_ok = base.transform.Find("m_main/btn_ok").gameObject;
        this.scp_content = base.transform.Find("m_main/scp_content").gameObject;
        this.m_cell = View.AddComponentIfNotExist<GNoticeCell>(base.transform.Find("m_main/scp_content/panel/m_cell").gameObject);
        ViewManager.GetInstance().addView(this);
    }
}
