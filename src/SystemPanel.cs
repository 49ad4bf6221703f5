/*
 * A settings dialog with a close button, a relogin button, and on/off button pairs for music,
 * sound effects and notifications. Awake finds the child objects by fixed paths and registers the
 * view, and onInit wires the click handlers. onShow sets the music and sound buttons from Settings
 * and plays the popup animation. The toggle handlers write to Settings only when the value really
 * changes, and they mark the panel dirty. Closing runs a hide animation before Hide, and onHide
 * saves the settings only if something changed.
 */
using System.Collections;
using UnityEngine;

public class SystemPanel : View {

    /// <summary>
    /// Set only when a toggle actually changes a value; onHide reads it so that opening and closing
    /// without edits does not save.
    /// </summary>
    private bool mSettingChanged = false;
    /// <summary>
    /// Blocks a second close while the hide animation is still running; onShow clears it.
    /// </summary>
    private bool mHiding = false;

    private GameObject m_main;
    private GameObject btn_close;
    private GameObject btn_relogin;
    private GameObject btn_music_off;
    private GameObject btn_music_on;
    private GameObject btn_notification_off;
    private GameObject btn_notification_on;
    private GameObject btn_sound_off;
    private GameObject btn_sound_on;

    public SystemPanel() {
    }

    protected override void onInit() {
        base.layer = LAYER_DIALOG;
        UIEventListener.Get(btn_close).onClick = OnClickClose;
        UIEventListener.Get(btn_relogin).onClick = OnClickRelogin;
        UIEventListener.Get(btn_music_on).onClick = OnClickMusicOn;
        UIEventListener.Get(btn_music_off).onClick = OnClickMusicOff;
        UIEventListener.Get(btn_sound_on).onClick = OnClickSoundOn;
        UIEventListener.Get(btn_sound_off).onClick = OnClickSoundOff;
        UIEventListener.Get(btn_notification_on).onClick = OnClickNotificationOn;
        UIEventListener.Get(btn_notification_off).onClick = OnClickNotificationOff;

        // Clicking the panel's root object also closes it, through the same mHiding guard as the
        // close button.
        UIEventListener.Get(gameObject).onClick = OnClickClose;
    }
    protected override void onDestroy() {
    }

    protected override void onShow(object param = null, System.Type childView = null) {
        Singleton<AudioMgr>.Instance.PlayUIAppear();
        mSettingChanged = false;


        // Each on/off pair gets opposite values; if music is on, btn_music_on gets true and
        // btn_music_off gets false.
        SetCheckbox(btn_music_on, Singleton<Settings>.Instance.IsMusicOn());
        SetCheckbox(btn_music_off, !Singleton<Settings>.Instance.IsMusicOn());

        SetCheckbox(btn_sound_on, Singleton<Settings>.Instance.IsSoundOn());
        SetCheckbox(btn_sound_off, !Singleton<Settings>.Instance.IsSoundOn());

        // The hide animation works on this same transform, so the scale is set back to one before
        // the show animation starts.
        m_main.transform.localScale = Vector3.one;
        StartCoroutine(Utils.ShowPopupWindow(m_main));

        mHiding = false;
    }

    protected override void onHide(System.Type childView = null) {
        // The save happens once per close, not once per click.
        if(mSettingChanged)
            Singleton<Settings>.Instance.SaveSettings();
        mSettingChanged = false;

        // Stops any show or hide animation still running on this component.
        StopAllCoroutines();
    }

    void OnClickClose(GameObject go) {
        // A repeated close click returns here without a click sound, so only one hideAnim runs.
        if(mHiding)
            return;

        PlayClick();
        mHiding = true;

        StartCoroutine(hideAnim());
    }
    void OnClickRelogin(GameObject go) {
        PlayClick();
        OnlineMgr.Ins.DoLogout();
    }

    void OnClickUserCenter(GameObject go) {
        PlayClick();
        Singleton<PlatformMgr>.Instance.ShowUserCenter();
    }

    void OnClickMusicOn(GameObject go) {
        PlayClick();
        // Clicking the state that is already selected plays the click but changes nothing; if
        // music is already on, mSettingChanged stays false.
        if(!Singleton<Settings>.Instance.IsMusicOn()) {
            mSettingChanged = true;
            Singleton<Settings>.Instance.SetMusicOn(true);
        }
    }
    void OnClickMusicOff(GameObject go) {
        PlayClick();
        if(Singleton<Settings>.Instance.IsMusicOn()) {
            mSettingChanged = true;
            Singleton<Settings>.Instance.SetMusicOn(false);
        }
    }

    void OnClickSoundOn(GameObject go) {
        PlayClick();
        if(!Singleton<Settings>.Instance.IsSoundOn()) {
            mSettingChanged = true;
            Singleton<Settings>.Instance.SetSoundOn(true);
        }
    }
    void OnClickSoundOff(GameObject go) {
        PlayClick();
        if(Singleton<Settings>.Instance.IsSoundOn()) {
            mSettingChanged = true;
            Singleton<Settings>.Instance.SetSoundOn(false);
        }
    }

    void OnClickNotificationOn(GameObject go) {
        PlayClick();
        if(!Singleton<Settings>.Instance.IsPushNotification()) {
            mSettingChanged = true;
            Singleton<Settings>.Instance.SetNotification(true);
        }
    }
    void OnClickNotificationOff(GameObject go) {
        PlayClick();
        if(Singleton<Settings>.Instance.IsPushNotification()) {
            mSettingChanged = true;
            Singleton<Settings>.Instance.SetNotification(false);
        }
    }

    private void PlayClick() {
        Singleton<AudioMgr>.Instance.PlayClickButton();
    }

    IEnumerator hideAnim() {
        m_main.transform.localScale = Vector3.one;
        // Yielding the started coroutine waits until HidePopupWindow finishes, so Hide is called
        // only after the animation ends.
        yield return StartCoroutine(Utils.HidePopupWindow(m_main));
        Hide();
    }
    protected override void Awake(){
        base.Awake ();
        // Transform.Find returns null for a path that is missing, which makes .gameObject throw;
        // onInit and onShow depend on these fields.
        this.m_main = base.gameObject.transform.Find("m_main").gameObject;
        this.btn_close = base.gameObject.transform.Find("m_main/back/btn_close").gameObject;
        this.btn_relogin = base.gameObject.transform.Find("m_main/zhanghao/btn_relogin").gameObject;
        this.btn_music_off = base.gameObject.transform.Find("m_main/shezhi/gamemusic/btn_music_off").gameObject;
        this.btn_music_on = base.gameObject.transform.Find("m_main/shezhi/gamemusic/btn_music_on").gameObject;
        this.btn_notification_off = base.gameObject.transform.Find("m_main/shezhi/message/btn_notification_off").gameObject;
        this.btn_notification_on = base.gameObject.transform.Find("m_main/shezhi/message/btn_notification_on").gameObject;
        this.btn_sound_off = base.gameObject.transform.Find("m_main/shezhi/soundeffect/btn_sound_off").gameObject;
        this.btn_sound_on = base.gameObject.transform.Find("m_main/shezhi/soundeffect/btn_sound_on").gameObject;
        ViewManager.GetInstance().addView(this);
    }
}
