/*
 * Keeps the player's audio, skill, notification, auto-battle, speed-up and quality choices in
 * memory and persists them as integers in PlayerPrefs. Init must run first: it loads every stored
 * key that exists, keeps the field defaults for absent ones, then pushes the values to AudioMgr
 * and NotificationMgr through the setters. SetAutoBattle and SetSpeedUpLevel save at once, while
 * music, sound, skill, notification and quality reach PlayerPrefs only through SaveSettings.
 */
using UnityEngine;

// 保存配置文件
public class Settings : Singleton<Settings>
{
    #region keys for PlayerPrefs
    const string KEY_QUALITY = "KEY_QUALITY";
    const string KEY_MUSIC_ON = "KEY_MUSIC_ON";
    const string KEY_SOUND_ON = "KEY_SOUND_ON";
    const string KEY_SKILL_ON = "KEY_SKILL_ON";
    const string KEY_AUTO_BATTLE = "KEY_AUTO_BATTLE";
    const string KEY_PUSH_NOTIFICATION = "KEY_PUSH_NOTIFICATION";
    const string KEY_SPEED_UP_LEVEL = "KEY_SPEED_UP_LEVEL";
    #endregion

    int mQuality;

    bool mAutoBattle;

    bool mMusicOn = true;
    bool mSoundOn = true;
    bool mSkillOn = true;
    bool mPushNotification = true;
    int mSpeedUpLevel = 1;
    

    public void Init()
    {
        // mQuality is read here but not applied; the engine level set below stays at index 0.
        if (PlayerPrefs.HasKey(KEY_QUALITY))
        {
            mQuality = PlayerPrefs.GetInt(KEY_QUALITY);
        }

        QualitySettings.SetQualityLevel(0); // Very low
        if (PlayerPrefs.HasKey(KEY_MUSIC_ON))
        {
            // Any stored value above zero reads as on, so a stored 0 or a negative value reads as
            // off.
            mMusicOn = PlayerPrefs.GetInt(KEY_MUSIC_ON) > 0;
        }
        
        if (PlayerPrefs.HasKey(KEY_SOUND_ON))
        {
            mSoundOn = PlayerPrefs.GetInt(KEY_SOUND_ON) > 0;
        }
        
        if (PlayerPrefs.HasKey(KEY_SKILL_ON))
        {
            mSkillOn = PlayerPrefs.GetInt(KEY_SKILL_ON) > 0;
        }

        if (PlayerPrefs.HasKey(KEY_AUTO_BATTLE))
        {
            mAutoBattle = PlayerPrefs.GetInt(KEY_AUTO_BATTLE) > 0;
        }

        if (PlayerPrefs.HasKey(KEY_PUSH_NOTIFICATION))
        {
            mPushNotification = PlayerPrefs.GetInt(KEY_PUSH_NOTIFICATION) > 0;
        }

        if (PlayerPrefs.HasKey(KEY_SPEED_UP_LEVEL))
        {
            mSpeedUpLevel = PlayerPrefs.GetInt(KEY_SPEED_UP_LEVEL);
        }

        // 清除Notification
        Singleton<NotificationMgr>.Instance.ClearLocalNotifications();

        // Running every setter re-applies the loaded values. Volumes become 1 or 0, notifications
        // are scheduled again after the clear above if they are enabled, and the speed-up level is
        // written straight back to PlayerPrefs.
        SetMusicOn(mMusicOn);
        SetSoundOn(mSoundOn);
        SetSkillOn(mSkillOn);
        SetNotification(mPushNotification);
        SetSpeedUpLevel(mSpeedUpLevel);
    }

    public void SetMusicOn(bool musicOn)
    {
        mMusicOn = musicOn;
        Singleton<AudioMgr>.Instance.SetMusicVolume(musicOn ? 1 : 0);
    }

    public void SetSoundOn(bool soundOn)
    {
        mSoundOn = soundOn;
        Singleton<AudioMgr>.Instance.SetSoundVolume(soundOn ? 1 : 0);
    }

    /// <summary>
    /// Only the field changes; the value reaches PlayerPrefs through SaveSettings.
    /// </summary>
    public void SetSkillOn(bool skillOn)
    {
        mSkillOn = skillOn;
    }

    public void SetSpeedUpLevel(int speedUpLevel)
    {
        mSpeedUpLevel = speedUpLevel;
        PlayerPrefs.SetInt(KEY_SPEED_UP_LEVEL, mSpeedUpLevel);
        PlayerPrefs.Save();
    }
    public int GetSpeedUpLevel()
    {
        return mSpeedUpLevel;
    }

    public bool IsMusicOn()
    {
        return mMusicOn;
    }

    public bool IsSoundOn()
    {
        return mSoundOn;
    }

    public bool IsSkillOn()
    {
        return mSkillOn;
    }

    public void SetAutoBattle(bool autoBattle)
    {
        mAutoBattle = autoBattle;
        PlayerPrefs.SetInt(KEY_AUTO_BATTLE, mAutoBattle ? 1 : 0);
        PlayerPrefs.Save();
    }

    public bool IsAutoBattle()
    {
        return mAutoBattle;
    }

    public void SetQuality(int quality)
    {
        mQuality = quality;
    }

    /// <summary>
    /// Auto-battle is not written here because SetAutoBattle saves it each time it changes.
    /// </summary>
    public void SaveSettings()
    {
        // 保存设置图像品质
        PlayerPrefs.SetInt(KEY_QUALITY, mQuality); 
        PlayerPrefs.SetInt(KEY_MUSIC_ON, mMusicOn ? 1 : 0);
        PlayerPrefs.SetInt(KEY_SOUND_ON, mSoundOn ? 1 : 0);
        PlayerPrefs.SetInt(KEY_SKILL_ON, mSkillOn ? 1 : 0);
        PlayerPrefs.SetInt(KEY_PUSH_NOTIFICATION, mPushNotification ? 1 : 0);
        PlayerPrefs.SetInt(KEY_SPEED_UP_LEVEL, mSpeedUpLevel);
        PlayerPrefs.Save();
    }

    public void SetNotification(bool pushNotification)
    {
        // Enabling schedules local notifications, and disabling both clears and cancels them. The
        // flag stays in memory only until SaveSettings writes it.
        if (pushNotification)
        {
            Singleton<NotificationMgr>.Instance.ScheduleLocalNotifications();
        }
        else
        {
            Singleton<NotificationMgr>.Instance.ClearLocalNotifications();
            Singleton<NotificationMgr>.Instance.CancelLocalNotifications();
        }

        mPushNotification = pushNotification;
    }

    public bool IsPushNotification()
    {
        return mPushNotification;
    }
}
