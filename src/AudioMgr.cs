/*
 * Plays background music on one shared AudioSource and sound effects on pooled GameObjects grouped
 * by config id. A one-second repeating timer drives the state. PlayAudio reads an AudioCfg entry:
 * music clips are loaded from Resources and cached, while sounds reuse an idle pooled object,
 * clone a playing one, or load an asset bundle asynchronously. Each sound gets an instance id, so
 * StopSound can target it even before loading finishes. The timer moves finished sounds from the
 * playing sets to the idle sets and restarts looping music after its configured gap. Init must run
 * first, and Release tears everything down.
 */
using UnityEngine;
using System.Collections.Generic;
using cfg;

public class AudioMgr : Singleton<AudioMgr> {

    /// <summary>
    /// Root object that holds the music AudioSource and parents idle sounds and sounds that are not
    /// attached to another object.
    /// </summary>
    GameObject mAudio;

    AudioSource mMusicAudioSource;
    /// <summary>
    /// Per-request state. It is attached to the sound object through UIContext, so update can later
    /// read the object's config and instance id.
    /// </summary>
    public sealed class AudioContext{
        public AudioCfg audioCfg;
        public GameObject attachObject;
        public Vector3 position;
        public Utils.ObjectDelegate onLoaded;
        /// <summary>
        /// Set from genSoundInstanceId only for sounds; it stays 0 for music.
        /// </summary>
        public int soundInstanceId;
        
    }
    /// <summary>
    /// Context of the current music. While it is null, update skips all music handling.
    /// </summary>
    AudioContext mMusicAudioContext;

    /// <summary>
    /// Time.time of the first tick that found the music stopped. mRecordMusicEndTime stops later
    /// ticks from overwriting it until the music plays again.
    /// </summary>
    float mLastMusicEndTime;
    bool mRecordMusicEndTime;

    int mTimerId;

    /// <summary>
    /// These multiply each config volume. They start at 0, so nothing is audible until the
    /// Set...Volume methods are called.
    /// </summary>
    float mSoundVolume, mMusicVolume;

    /// <summary>
    /// Config id to sound objects started by playSound that update has not yet found finished.
    /// </summary>
    readonly Dictionary<int, HashSet<GameObject>> mDicPlaying = new Dictionary<int, HashSet<GameObject>>();
    /// <summary>
    /// Config id to idle sound objects that are ready for reuse by getSound.
    /// </summary>
    readonly Dictionary<int, HashSet<GameObject>> mDicUnplaying = new Dictionary<int, HashSet<GameObject>>();
    readonly Dictionary<int, AudioClip> mDicAudioClip = new Dictionary<int, AudioClip>();

    /// <summary>
    /// Instance id to sound object, kept only while that object counts as playing.
    /// </summary>
    readonly Dictionary<int, GameObject> mDicSoundInstance = new Dictionary<int, GameObject>();
    /// <summary>
    /// Instance id to config id for stops that arrived before the sound loaded or was registered.
    /// OnSoundLoaded uses these entries to park the object instead of playing it.
    /// </summary>
    readonly Dictionary<int, int> mDicSoundStopBeforePlay = new Dictionary<int, int>();

    /// <summary>
    /// Set by playMusic and cleared by StopMusic. While it is false, update will not restart
    /// looping music.
    /// </summary>
    bool mPlayingMusic;

    public void Init()
    {
        // Destroys every existing object named AudioMgr until Find returns null, so calling Init
        // again leaves no duplicate roots.
        for (GameObject audioMgr = GameObject.Find("AudioMgr");
            audioMgr != null;
            audioMgr = GameObject.Find("AudioMgr"))
        {
            GameObject.DestroyImmediate(audioMgr);
        }

        mAudio = new GameObject("AudioMgr");
        mAudio.hideFlags = HideFlags.DontSave;
        mMusicAudioSource = mAudio.AddComponent(typeof(AudioSource)) as AudioSource;

        // The first call comes after one second and then every second, so finished sounds and
        // music restarts are only noticed at that granularity.
        mTimerId = TimeUtil.RepeatCall(1.0f, 1.0f, update);
    }
	
    public void Release()
    {
        ReleaseSounds();
        ReleaseMusics();

        // Runs after both release passes, which have already stopped and destroyed the pooled
        // sound objects.
        GameObject.DestroyImmediate(mAudio);

        if (mTimerId != 0)
        {
            TimeUtil.CancelCall(mTimerId);
            mTimerId = 0;
        }
    }

    public void ReleaseSounds()
    {
        foreach (KeyValuePair<int, HashSet<GameObject>> p in mDicUnplaying)
        {
            foreach (GameObject soundObject in p.Value)
            {
                // Idle objects can have been destroyed elsewhere; Unity's null check skips them.
                if (!soundObject) continue;

                Signal signal = soundObject.GetComponent<Signal>();
                if (signal)
                {
                    // The destroy callback is cleared first so OnSoundObjectDestroy does not edit
                    // the sets while they are being iterated.
                    signal.OnSignalDestroy = null;
                }

                AudioSource audioSource = soundObject.GetComponent<AudioSource>();
                audioSource.Stop();

                GameObject.DestroyImmediate(soundObject);
            }
        }
        mDicUnplaying.Clear();

        foreach (KeyValuePair<int, HashSet<GameObject>> p in mDicPlaying)
        {
            foreach (GameObject soundObject in p.Value)
            {
                Signal signal = soundObject.GetComponent<Signal>();
                if (signal)
                {
                    signal.OnSignalDestroy = null;
                }

                AudioSource audioSource = soundObject.GetComponent<AudioSource>();
                audioSource.Stop();

                GameObject.DestroyImmediate(soundObject);
            }
        }
        mDicPlaying.Clear();
        mDicSoundInstance.Clear();
    }

    public void ReleaseMusics()
	{
	    if (mMusicAudioSource)
	    {
	        mMusicAudioSource.Stop();
	        // Clearing the clip matters because playMusic uses the clip to decide whether it must
	        // stop something first.
	        mMusicAudioSource.clip = null;

            mMusicAudioContext = null;
        }

        // Emptying the cache makes the next PlayAudio for each music id reload its clip from
        // Resources.
        mDicAudioClip.Clear();
	}

    void update(object[] args)
    {
        foreach (KeyValuePair<int, HashSet<GameObject>> p in mDicPlaying)
        {
            int id = p.Key;

            // Finished objects are collected here and moved after the inner loop, because removing
            // them from p.Value during its own foreach would break the enumeration.
            HashSet<GameObject> unplayingGameObject = null;

            foreach (GameObject go in p.Value)
            {
                AudioSource audioSource = go.GetComponent<AudioSource>();

                AudioContext audioContext = UIContext.Get<AudioContext>(go);
                if (!audioSource.isPlaying)
                {
                    if (unplayingGameObject == null)
                    {
                        unplayingGameObject = new HashSet<GameObject>();
                    }

                    unplayingGameObject.Add(go);
                    // Once the instance id is forgotten, a later StopSound with that id is
                    // recorded as a stop-before-play instead.
                    mDicSoundInstance.Remove(audioContext.soundInstanceId);
                }
                else
                {
                    // Volume is refreshed on every tick, so SetSoundVolume reaches sounds that are
                    // already playing within about a second.
                    audioSource.volume = (float)audioContext.audioCfg.volume*this.mSoundVolume;
                }
            }

            if (unplayingGameObject != null)
            {
                if (!mDicUnplaying.ContainsKey(id))
                {
                    mDicUnplaying[id] = new HashSet<GameObject>();
                }
                foreach (GameObject go in unplayingGameObject)
                {
                    p.Value.Remove(go);

                    mDicUnplaying[id].Add(go);
                    // A finished object is detached from any attach object and parked at the
                    // root's origin until it is reused.
                    go.transform.parent = mAudio.transform;
                    go.transform.localPosition = Vector3.zero;
                }
            }
        }

        if (mMusicAudioContext == null) return;

        if (!mMusicAudioSource.isPlaying)
        {
            if (!mRecordMusicEndTime)
            {
                mLastMusicEndTime = Time.time;
                mRecordMusicEndTime = true;
            }
        }
        else
        {
            mRecordMusicEndTime = false;
        }

        // Restarts music only when it loops with a gap. With loopInterval 2000, a stop first seen
        // at tick T is replayed at the tick where Time.time - T >= 2.0s. With interval 0 the
        // source loops natively and never stops.
        if (mPlayingMusic && !mMusicAudioSource.isPlaying
            && mMusicAudioContext.audioCfg.loop && Time.time - mLastMusicEndTime >= mMusicAudioContext.audioCfg.loopInterval*0.001f)
        {
            // Replays the cached clip with the same context.
            playMusic(mDicAudioClip[mMusicAudioContext.audioCfg.id], mMusicAudioContext);
        }
    }

    /// <summary>
    /// 播放音频
    /// </summary>
    /// <param name="id">配置ID</param>
    /// <param name="attachObject">附着的Object</param>
    /// <param name="onLoaded">加载完成后的回调</param>
    /// <returns>只有音效有实例ID, 背景音乐返回0. 加载失败也返回0</returns>
    public int PlayAudio(int id, GameObject attachObject, Vector3 position, Utils.ObjectDelegate onLoaded)
    {
        AudioCfg audioCfg = AudioCfg.Get(id);
        // An unknown id plays nothing and returns 0.
        if (audioCfg == null)
        {
            return 0;
        }

        AudioContext audioContext = new AudioContext();
        audioContext.audioCfg = audioCfg;
        audioContext.attachObject = attachObject;
        audioContext.position = position;
        audioContext.onLoaded = onLoaded;

        // Type 0 is music and type 1 is a sound; any other type returns 0.
        if (audioCfg.type == 0)
        {
            AudioClip audioClip = getMusic(audioCfg.id);
            if (!audioClip)
            {
                // Loaded synchronously on first use and cached by config id.
                audioClip = Resources.Load(audioCfg.resource) as AudioClip;
                mDicAudioClip[audioCfg.id] = audioClip;
            }

            // 播放背景音乐
            playMusic(audioClip, audioContext);

            if (audioContext.onLoaded != null)
            {
                // For music, onLoaded receives the AudioClip right away, because loading is
                // synchronous.
                audioContext.onLoaded(audioClip);
            }
            return 0;
        }
        else if (audioCfg.type == 1)
        {
            // When sound is turned off, no instance is created and 0 is returned.
            if (!Singleton<Settings>.Instance.IsSoundOn()) return 0;

            GameObject soundObject = getSound(audioCfg.id);
            if (!soundObject)
            {
                // The id is issued before the asynchronous load so the caller can stop the sound
                // even before it arrives.
                audioContext.soundInstanceId = genSoundInstanceId();
                LoadTask task = new LoadTask();
                task.resource = audioCfg.resource;
                task.type = LoadTask.ResType.AssetBundle;
                task.onLoaded = OnSoundLoaded;
                task.context = audioContext;
                // OnSoundLoaded receives this task's context when the bundle is ready.
                Singleton<LoadMgr>.Instance.Load(task);
            }
            else
            {
                audioContext.soundInstanceId = genSoundInstanceId();
                playSound(soundObject, audioContext);

                if (audioContext.onLoaded != null)
                {
                    audioContext.onLoaded(soundObject);
                }
            }

            // Returned while the load may still be pending.
            return audioContext.soundInstanceId;
        }

        return 0;
    }

    public int PlayAudio(int id)
    {
        return PlayAudio(id, null, Vector3.zero, null);
    }

    public void StopMusic(int id)
    {
        AudioCfg audioCfg = AudioCfg.Get(id);
        // Stops only if the shared source currently holds this id's cached clip, so stopping music
        // that is not playing does nothing.
        if (audioCfg.type == 0)
        {
            AudioClip audioClip = getMusic(id);
            if (audioClip != null && mMusicAudioSource.clip == audioClip)
            {
                mMusicAudioSource.Stop();
                // Clearing this flag prevents update from restarting looping music.
                mPlayingMusic = false;
            }
        }
    }

    /// <summary>
    /// 停止播放音效
    /// </summary>
    /// <param name="id">配置ID</param>
    /// <param name="instanceId">当前实例ID</param>
    public void StopSound(int id, int instanceId)
    {
        AudioCfg audioCfg = AudioCfg.Get(id);
        if (audioCfg.type != 1) return;

        // The instance has not been seen playing, so the stop is recorded for OnSoundLoaded to
        // honour.
        if (!mDicPlaying.ContainsKey(id))
        {
            mDicSoundStopBeforePlay[instanceId] = id;
            return;
        }

        if (!mDicSoundInstance.ContainsKey(instanceId))
        {
            mDicSoundStopBeforePlay[instanceId] = id;
            return;
        }

        GameObject soundObject = mDicSoundInstance[instanceId];
        // The object is mapped but no longer counted as playing, so the mapping is dropped and the
        // stop is recorded.
        if (!mDicPlaying[id].Contains(soundObject))
        {
            mDicSoundInstance.Remove(instanceId);
            mDicSoundStopBeforePlay[instanceId] = id;
            return;
        }

        AudioSource audioSource = soundObject.GetComponent<AudioSource>();
        // Only stops playback. The object stays in mDicPlaying until the next update tick moves it
        // to the idle pool.
        audioSource.Stop();

        mDicSoundInstance.Remove(instanceId);
    }

    public void StopBattleSound(BattleSound bs, int instanceId)
    {
        int id = getBattleSoundId(bs);
        StopSound(id, instanceId);
    }

    void OnSoundLoaded(string resource, object obj, System.Object context)
    {
        AudioContext audioContext = context as AudioContext;
        int instanceId = audioContext.soundInstanceId;

        AssetBundle assetBundle = obj as AssetBundle;
        // Instantiates the bundle's main asset as the sound object.
        GameObject soundObject = Object.Instantiate(assetBundle.mainAsset) as GameObject;

        // A stop arrived before loading finished, so the new object goes straight to the idle pool
        // and onLoaded is not called.
        if(mDicSoundStopBeforePlay.ContainsKey(instanceId))
        {
            int id = mDicSoundStopBeforePlay[instanceId];

            if (!mDicUnplaying.ContainsKey(id))
            {
                mDicUnplaying[id] = new HashSet<GameObject>();
            }
            mDicUnplaying[id].Add(soundObject);
            mDicSoundStopBeforePlay.Remove(audioContext.soundInstanceId);

            AudioSource source = soundObject.GetComponent<AudioSource>();
            source.Stop();
        }
        else
        {
            playSound(soundObject, audioContext);

            if (audioContext.onLoaded != null)
            {
                audioContext.onLoaded(soundObject);
            }
        }
    }

    void playMusic(AudioClip audioClip, AudioContext audioContext)
    {
        if (mMusicAudioSource.clip)
        {
            mMusicAudioSource.Stop();
        }

        mMusicAudioContext = audioContext;

        mMusicAudioSource.clip = audioClip;
        // The source loops natively only when the config loops with a zero interval. For loop true
        // and loopInterval 3000, loop becomes false and update replays the clip after about 3s.
        mMusicAudioSource.loop = audioContext.audioCfg.loop;
        if (audioContext.audioCfg.loop)
        {
            mMusicAudioSource.loop = audioContext.audioCfg.loopInterval == 0;
        }
        // The configured volume is scaled by the global music volume: 0.8 * 0.5 gives 0.4.
        mMusicAudioSource.volume = (float)mMusicAudioContext.audioCfg.volume*this.mMusicVolume;
        mMusicAudioSource.Play();

        mPlayingMusic = true;
    }

    void playSound(GameObject soundObject, AudioContext audioContext)
    {
        Signal signal = Utils.AddComponentIfNotExist<Signal>(soundObject);
        // If the object is destroyed, for example together with an attach parent, this callback
        // removes it from the pool sets.
        signal.OnSignalDestroy = OnSoundObjectDestroy;

        // Mode 1 with an attach object follows that object. Otherwise the sound sits under the
        // root at the given world position.
        if (audioContext.attachObject && audioContext.audioCfg.mode == 1)
        {
            soundObject.transform.parent = audioContext.attachObject.transform;
            soundObject.transform.localPosition = Vector3.zero;
        }
        else
        {
            soundObject.transform.parent = mAudio.transform;
            soundObject.transform.position = audioContext.position;
        }
        AudioSource audioSource = soundObject.GetComponent<AudioSource>();
        if (audioSource)
        {
            audioSource.loop = audioContext.audioCfg.loop;
            audioSource.minDistance = (float)audioContext.audioCfg.minDistance;
            audioSource.maxDistance = (float)audioContext.audioCfg.maxDistance;
            // Volume falls off linearly between the configured minimum and maximum distances.
            audioSource.rolloffMode = AudioRolloffMode.Linear;
            audioSource.volume = (float)audioContext.audioCfg.volume* this.mSoundVolume;
            audioSource.Play();
        }

        int id = audioContext.audioCfg.id;

        if (!mDicPlaying.ContainsKey(id))
        {
            mDicPlaying[id] = new HashSet<GameObject>();
        }
        mDicPlaying[id].Add(soundObject);

        // The object is removed from the idle set so getSound cannot hand it out twice.
        if (mDicUnplaying.ContainsKey(id))
        {
            mDicUnplaying[id].Remove(soundObject);
        }
        
        mDicSoundInstance[audioContext.soundInstanceId] = soundObject;
        UIContext.Attach(soundObject, audioContext);
    }

    AudioClip getMusic(int id)
    {
        if (mDicAudioClip.ContainsKey(id))
        {
            return mDicAudioClip[id];
        }

        return null;
    }

    /// <summary>
    /// Prefers any idle object, the first one the set enumerates. Otherwise it clones a playing one
    /// and keeps its name. Null means PlayAudio must load the bundle.
    /// </summary>
    GameObject getSound(int id)
    {
        if (!mDicUnplaying.ContainsKey(id) && !mDicPlaying.ContainsKey(id))
        {
            return null;
        }

        if (mDicUnplaying.ContainsKey(id))
        {
            foreach (GameObject soundObject in mDicUnplaying[id])
            {
                return soundObject;
            }
        }

        if (mDicPlaying.ContainsKey(id) && mDicPlaying[id].Count > 0)
        {
            foreach (GameObject soundObject in mDicPlaying[id])
            {
                GameObject newSoundObject = Object.Instantiate(soundObject) as GameObject;
                newSoundObject.name = soundObject.name;
                return newSoundObject;
            }
        }

        return null;
    }

    /// <summary>
    /// Unhooks itself and removes the destroyed object from every playing and idle set.
    /// mDicSoundInstance is left as it is.
    /// </summary>
    void OnSoundObjectDestroy(Signal signal)
    {
        signal.OnSignalDestroy = null;

        foreach (HashSet<GameObject> unplaying in mDicUnplaying.Values)
        {
            unplaying.Remove(signal.gameObject);
        }
        
        foreach (HashSet<GameObject> playing in mDicPlaying.Values)
        {
            playing.Remove(signal.gameObject);
        }
    }

    public void PlayLoginMusic()
    {
        // These helpers play or stop fixed config ids. Stop helpers take the instance id returned
        // by the matching play helper.
        PlayAudio(2);
    }

    public void StopLoginMusic()
    {
        StopMusic(2);
    }

    public void PlayMainMusic()
    {
        PlayAudio(3);
    }

    public void StopMainMusic()
    {
        StopMusic(3);
    }

    public void StopBattleMusic()
    {
        StopMusic(4);
        StopMusic(5);
    }

    public int PlayWinSound()
    {
        return PlayAudio(6);
    }

    public void StopWinSound(int instanceId)
    {
        StopSound(6, instanceId);
    }

    public int PlayLevelupSound()
    {
        return PlayAudio(6);
    }

    public void StopLevelupSound(int instanceId)
    {
        StopSound(6, instanceId);
    }

    public int PlayLoseSound()
    {
        return PlayAudio(7);
    }

    public void StopLoseSound(int instanceId)
    {
        StopSound(7, instanceId);
    }

    public void PlayCardSlide()
    {
        PlayAudio(8);
    }

    public void PlayBattlePrepare()
    {
        PlayAudio(9);
    }

    public void PlayClickButton()
    {
        PlayAudio(10);
    }

    public int PlayCardFly()
    {
        return PlayAudio(11);
    }

    public void StopCardFly(int instanceId)
    {
         StopSound(11, instanceId);
    }

    public void PlayCardHit()
    {
        PlayAudio(41);
    }

    public void PlayCardSelect()
    {
        PlayAudio(12);
    }

    public int PlayCardShine()
    {
        return PlayAudio(13);
    }

    public void StopCardShine(int instanceId)
    {
        StopSound(13, instanceId);
    }

    public void PlayEventComplete()
    {
        PlayAudio(14);
    }

    public int PlayExpMove()
    {
        return PlayAudio(15);
    }

    public void StopExpMove(int instanceId)
    {
        StopSound(15, instanceId);
    }

    public void PlayHeroGet()
    {
        PlayAudio(16);
    }

    public void PlayUIAppear()
    {
    }

    public void PlayGem()
    {
        PlayAudio(18);
    }

    public int PlayMoney()
    {
        return PlayAudio(19);
    }

    public void StopMoney(int instanceId)
    {
        StopSound(19, instanceId);
    }

    public void PlayFood()
    {
        PlayAudio(20);
    }

    public void PlayBattleMusic()
    {
        // An even result from Utils.Random picks music config 4 and an odd result picks 5.
        // StopBattleMusic stops both.
        PlayAudio(Utils.Random(0, 10) % 2 == 0 ? 4 : 5);
    }

    public void PlayLevelUp()
    {
        PlayAudio(39);
    }

    public int PlaySaodang()
    {
        return PlayAudio(47);
    }

    public void StopSaodang(int instanceId)
    {
        StopSound(47, instanceId);
    }

    public void PlayEquipUpgrade()
    {
        PlayAudio(46);
    }

    public void PlayEquipDecompose()
    {
        PlayAudio(45);
    }

    public void PlayDrawCards()
    {
        PlayAudio(44);
    }

    /// <summary>
    /// Maps battle sounds to config ids; None and any unmapped value give 0.
    /// </summary>
    int getBattleSoundId(BattleSound bs)
    {
        switch (bs)
        {
            case BattleSound.Attack:
                return 21;
            case BattleSound.BadState:
                return 22;
            case BattleSound.BowAttack:
                return 23;
            case BattleSound.Health:
                return 26;
            case BattleSound.HelpAppear:
                return 27;
            case BattleSound.HeroEscape:
                return 28;
            case BattleSound.Move:
                return 29;
            case BattleSound.SkCd:
                return 30;
            case BattleSound.SkillAttacked:
                return 31;
            case BattleSound.SkillBG:
                return 32;
            case BattleSound.SkillDebuff:
                return 34;
            case BattleSound.Skillbuff:
                return 33;
            case BattleSound.SnowMove:
                return 35;
            case BattleSound.StartBegin:
                return 36;
            case BattleSound.Tactics:
                return 37;
            case BattleSound.SkillStart:
                return 39;

            default:
                return 0;
        }
    }

    public enum BattleSound
    {
        None,
        SkillAttacked,
        Health,
        Skillbuff,
        SkillDebuff,
        BadState,
        Tactics,
        SkillBG,
        StartBegin,
        HelpAppear,
        HeroEscape,
        Move,
        SnowMove,
        Attack,
        BowAttack,
        SkCd,
        SkillStart,
    }

    public int PlayBattleSound(BattleSound bs)
    {
        int id = getBattleSoundId(bs);

        // The sound's resource is registered with BattleResourceMgr before it is played.
        Singleton<BattleResourceMgr>.Instance.AddResource(AudioCfg.Get(id).resource);

        return PlayAudio(id);
    }

    public void SetMusicVolume(float volume)
    {
        mMusicVolume = volume;

        // The raw volume is set first, then overwritten with the config-scaled value when music is
        // active.
        if (mMusicAudioSource)
        {
            mMusicAudioSource.volume = mMusicVolume;
        }

        if (mMusicAudioContext != null)
        {
            mMusicAudioSource.volume = mMusicVolume * (float)mMusicAudioContext.audioCfg.volume;
        }
    }

    public void SetSoundVolume(float volume)
    {
        // Only stores the value; playSound applies it to new sounds and update applies it to
        // playing ones on the next tick.
        mSoundVolume = volume;
    }

    /// <summary>
    /// Starts at 10000 and is pre-incremented, so the first id is 10001 and no sound instance ever
    /// gets 0.
    /// </summary>
    int mSoundInstanceId = 10000;
    int genSoundInstanceId()
    {
        return ++mSoundInstanceId;
    }
}
