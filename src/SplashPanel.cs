/*
 * Runs the startup splash as one coroutine. The publisher image shows for a second and fades out,
 * then the next image appears while LoginPanel opens beneath it, and after a second fade the
 * splash hides. The coroutine then waits for the platform and for Main's preload before playing
 * the login music, opening the platform login and destroying the panel. All splash images start
 * hidden on each show.
 */
using System.Collections;
using UnityEngine;

public class SplashPanel : View
{
    GameObject m_splash_cp;
    GameObject m_splash_platform_duoku;
    GameObject m_splash_publisher;
	GameObject m_splash_platform_anzhi;
	GameObject m_splash_platform_kuaiyong;
	GameObject m_splash_platform_dangle;
	
    protected override void onInit()
    {
        this.layer = View.LAYER_SPLASH;
    }

    protected override void onDestroy()
    {
    }

    protected override void onShow(object param = null, System.Type childView = null)
    {
        m_splash_platform_duoku.SetActive(false);
        m_splash_cp.SetActive(false);
        m_splash_publisher.SetActive(false);
        m_splash_platform_kuaiyong.SetActive(false);
        m_splash_platform_dangle.SetActive(false);
		m_splash_platform_anzhi.SetActive(false);
        Utils.StartConroutine(waitFotHide());
    }

    IEnumerator waitFotHide()
    {
        m_splash_publisher.SetActive(true);
        yield return new WaitForSeconds(1f);
        TweenAlpha.Begin(m_splash_publisher, 0.5f, 0);
        yield return new WaitForSeconds(0.5f);
        m_splash_cp.SetActive(true);
		yield return true;
        // Passing true as the LoginPanel param makes it begin the version check while the splash
        // is still covering it.
        ViewManager.GetInstance().ShowView<LoginPanel>(-1, true);
        yield return new WaitForSeconds(1f);
        TweenAlpha.Begin(m_splash_cp, 0.5f, 0);
        yield return new WaitForSeconds(0.5f);
        Hide();
		yield return true;

        float curTime = Time.time;
        // The platform readiness wait gives up after 1.5 seconds, so a slow platform cannot stall
        // the splash. The preload loop below has no time limit.
        while (!Singleton<PlatformMgr>.Instance.IsReady())
        {
            yield return true;
            if (Time.time - curTime > 1.5f)
                break;
        }

        while(!Main.Ins.PreloadReady)
        {
            yield return true;
        }

        Singleton<AudioMgr>.Instance.PlayLoginMusic();
        Singleton<PlatformMgr>.Instance.ShowLoginPanel();
        ViewManager.GetInstance().Destroy<SplashPanel>();
    }
    protected override void onHide(System.Type childView = null)
    {
    }

    #region View Initialization
    protected override void Awake()
    {
        base.Awake();
        m_splash_cp = transform.Find("m_splash_cp").gameObject;
        m_splash_platform_duoku = transform.Find("m_splash_platform_duoku").gameObject;
        m_splash_publisher = transform.Find("m_splash_publisher").gameObject;
		m_splash_platform_anzhi = transform.Find("m_splash_platform_anzhi").gameObject;
		m_splash_platform_kuaiyong = transform.Find("m_splash_platform_kuaiyong").gameObject;
		m_splash_platform_dangle = transform.Find("m_splash_platform_dangle").gameObject;
		
        ViewManager.GetInstance().addView(this);
    }
    #endregion
}
