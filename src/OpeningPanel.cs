/*
 * Plays the opening text. On show, each label fades in after the previous one, 0.8 seconds apart,
 * and then the continue prompt appears. A click during the sequence skips it by stopping the
 * coroutine and showing every label fully opaque. A click after the sequence destroys the panel
 * and starts the demo battle. mFinishied decides which of the two click behaviours applies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OpeningPanel : View
{
    bool mFinishied = false;
    GameObject m_click_continue;
    GameObject[] m_labels;
    GameObject m_labelsObj;

    #region Methods
    protected override void onInit()
    {
        UIEventListener.Get(this.gameObject).onClick = OnClickPanel;
    }

    protected override void onDestroy()
    {
    }

    protected override void onShow(object param = null, System.Type childView = null)
    {
        m_click_continue.SetActive(false);
        foreach (var label in m_labels)
        {
            label.SetActive(false);
        }
        StartCoroutine(showLabels());
    }

    IEnumerator showLabels()
    {
        foreach (var label in m_labels)
        {
            label.SetActive(true);
            TweenAlphaEx.Begin(label, 0.8f, 0f, 1f);
            yield return new WaitForSeconds(0.8f);
            // Removes the fade component once its 0.8 seconds are up. The skip path removes any
            // fade component that is still attached.
            DestroyImmediate(label.GetComponent<TweenAlphaEx>());
        }
        m_click_continue.SetActive(true);
        mFinishied = true;
    }

    protected override void onHide(System.Type childView = null)
    {
    }

    void OnClickPanel(GameObject go)
    {
        if (!mFinishied)
        {
            m_click_continue.SetActive(true);
            mFinishied = true;
            StopAllCoroutines();
            foreach (var label in m_labels)
            {
                DestroyImmediate(label.GetComponent<TweenAlphaEx>());
                // Alpha is forced to 1 because an interrupted fade can leave a label partly
                // transparent.
                label.GetComponent<UIWidget>().alpha = 1f;
                label.SetActive(true);
            }
        }
        else
        {
            Destroy();
            battlelogic.Battle.StartDemoBattle();
        }
    }

    #region View Initialization
    protected override void Awake()
    {
        base.Awake();
        m_click_continue = transform.Find("m_click_continue").gameObject;
        m_labels = transform.Find("m_labels").gameObject.GetComponent<UIGameObjectList>().objects;
        m_labelsObj = transform.Find("m_labels").gameObject;
        ViewManager.GetInstance().addView(this);
    }
    #endregion
    #endregion
}
