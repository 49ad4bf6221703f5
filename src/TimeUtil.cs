/*
 * Schedules delayed and repeating callbacks against Time.time. DelayCall and RepeatCall store a
 * Timer under a new id and file that id under its due time in a sorted map. Update fires every id
 * whose time has come, earliest first, and reschedules repeating ones. Nothing fires unless Update
 * is called regularly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class TimeUtil
{
    static readonly Dictionary<int, Timer> timers = new Dictionary<int, Timer>();
    /// <summary>
    /// Maps each due time to the ids due then, sorted ascending so Update can stop at the first
    /// future key.
    /// </summary>
    static readonly SortedDictionary<float, List<int>> updater = new SortedDictionary<float, List<int>>();

    static int nextId = 1;

    public static int DelayCall(float delay, Utils.ObjectArrayDelegate func, params object[] args)
    {
        Timer timerInfo = new Timer(func, args);
        int curId = nextId++;
        timers.Add(curId, timerInfo);

        // Example: at Time.time 10 with delay 2, the call is due at 12 and fires on the first
        // Update at or after 12.
        float targetTime = Time.time + delay;
        AddToUpdater(targetTime, curId);
        return curId;
    }

    public static int RepeatCall(float delay, float period, Utils.ObjectArrayDelegate func, params object[] args)
    {
        Timer timerInfo = new Timer(func, args, period);
        int curId = nextId++;
        timers.Add(curId, timerInfo);

        float targetTime = Time.time + delay;
        AddToUpdater(targetTime, curId);
        return curId;
    }

    public static void CancelCall(int id)
    {
        // Only the Timer is dropped; its id stays scheduled and is skipped when reached.
        timers.Remove(id);
    }
    
    static readonly BetterList<float> passedTimeStamps = new BetterList<float>();
    public static void Update()
    {
        passedTimeStamps.Clear();

        float time = Time.time;
        // Due keys are gathered first because the sorted map can't be changed while it is being
        // enumerated.
        foreach (var timeStampPair in updater)
        {
            if (timeStampPair.Key > time)
                break;
            passedTimeStamps.Add(timeStampPair.Key);
        }

        for (int i = 0, imax = passedTimeStamps.size;  i < imax; ++i)
        {
            float timeStamp = passedTimeStamps[i];
            List<int> ids = updater[timeStamp];
            updater.Remove(timeStamp);
            for (int j = 0, jmax = ids.Count; j < jmax; ++j)
            {
                int id = ids[j];
                Timer timerInfo = null;
                if (!timers.TryGetValue(id, out timerInfo))
                    continue;
                
                timerInfo.Call();

                // A repeating timer cancelled inside its own callback is still rescheduled, but it
                // is skipped later because it is no longer in timers.
                if (timerInfo.mLoopTime > 0f)
                {
                    // The next time is counted from the scheduled time, not the current one, so
                    // the period doesn't drift: with period 0.5, the stamps run 12, 12.5, 13.
                    float nextTimeStamp = timeStamp + timerInfo.mLoopTime;
                    AddToUpdater(nextTimeStamp, id);
                }
                else
                {
                    timers.Remove(id);
                }
            }
        }
    }

    private static void AddToUpdater(float time, int id)
    {
        List<int> ids = null;
        if (!updater.TryGetValue(time, out ids))
        {
            ids = new List<int>();
            updater.Add(time, ids);
        }

        ids.Add(id);
    }

    private sealed class Timer
    {
        Utils.ObjectArrayDelegate mFunc;
        object[] mArgs;
        public float mLoopTime;

        public Timer(Utils.ObjectArrayDelegate func, object[] args, float loopTime = 0)
        {
            mFunc = func;
            mArgs = args;
            mLoopTime = loopTime;
        }

        public void Call()
        {
            mFunc(mArgs);
        }
    }
}
