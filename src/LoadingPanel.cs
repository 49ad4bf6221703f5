/*
 * Loading screen that, each time it is shown, picks a random tip and a random background and loads
 * the background texture from Resources. Update then fills the progress bar over a fixed time.
 * onHide releases the texture.
 */
using UnityEngine;
using System;

public class LoadingEvent
{
	public static Utils.VoidDelegate onWaitForClick;
}

public class LoadingPanel : View
{
    const float UPDATE_PROGRESS_INTERVAL = 0.033333335f; //最小更新间隔 30 帧

    float mLastTime;
    float mCurProgress;

    GameObject m_background;
    GameObject txt_desc;
    GameObject txt_progress;
    GameObject pgsb_progress;
    GameObject[] m_bgs;
    GameObject m_bgsObj;

	public LoadingPanel()
	{
	}

    protected override void onInit()
    {
        layer = LAYER_DIALOG;
    }

    protected override void onDestroy()
    {
    }

    protected override void onShow(object param = null, Type childView = null)
    {
        if (cfg.TipsCfg.GetAll( )!=null) {
            // Random.Range with int bounds excludes the maximum, so the index runs from 1 to
            // Count; this assumes tip ids start at 1 with no gaps.
            int index = UnityEngine.Random.Range(1, cfg.TipsCfg.GetAll().Count+1);  //随机一段文字
            SetLabelText(txt_desc, cfg.TipsCfg.Get(index).content);
            txt_desc.SetActive(true);            
        }
        else
        {
            txt_desc.SetActive(false);
        }
        
        SetLabelText(txt_progress, (0).ToString("0.00") + "%");
        SetProgressBar(pgsb_progress, 0);

        int bgIndex = Utils.Random(0, m_bgs.Length);
        // Only the chosen background child stays active; its TextCarrier text names the file under
        // the texture folder of Resources.
        for (int i = 0, size = m_bgs.Length; i < size; ++i)
        {
            GameObject go = m_bgs[i];
            go.SetActive(i == bgIndex);
            if (i == bgIndex)
            {
                TextCarrier textCarrier = go.GetComponent<TextCarrier>();
                //加载需要显示的图片
                (m_background.GetComponent<UITexture>() as UITexture).mainTexture = UnityEngine.Resources.Load("texture/" + textCarrier.text) as Texture2D;
            }
        }

        // Resets the timer so each showing starts at 0%.
        mLastTime = 0;
        mCurProgress = 0;
    }

    protected override void onHide(Type childView = null)
    {
        (m_background.GetComponent<UITexture>() as UITexture).mainTexture = null;
    }

    void Update()
    {
        float progress = Singleton<LoadMgr>.Instance.GetGroupLoadProgress();

        // Shown progress grows by 0.7 per second of frame time, so 0.5 s shows 35.00%, and it is
        // clamped to 1 after about 1.43 s.
        mCurProgress += Time.deltaTime * 0.7f;
        progress = mCurProgress;
        if (progress > 1) progress = 1;

        SetLabelText(txt_progress, (progress * 100).ToString("0.00") + "%");
        SetProgressBar(pgsb_progress, progress);
    }



    protected override void Awake()
    {
        base.Awake();

        ///[af_create_block id="3ffec4ab57be4f2a9342ca0f8c71a21e" comment="初始化变量"]
m_background = transform.Find("m_background").gameObject;
txt_desc = transform.Find("element/txt_desc").gameObject;
txt_progress = transform.Find("element/txt_progress").gameObject;
pgsb_progress = transform.Find("element/pgsb_progress").gameObject;
m_bgs = transform.Find("m_bgs").gameObject.GetComponent<UIGameObjectList>().objects;
m_bgsObj = transform.Find("m_bgs").gameObject;
///[af_create_block]

        ViewManager.GetInstance().addView(this);
    }
}
