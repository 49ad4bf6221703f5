using UnityEngine;

/// <summary>
/// Shows the frames per second in the top left corner; Main adds it on the test platform only.
/// Frames are counted in real time, so a battle's speed-up does not change the figure.
/// </summary>
public class Fps : MonoBehaviour
{
    /// <summary>
    /// Seconds over which frames are counted before the figure is refreshed.
    /// </summary>
    const float UPDATE_INTERVAL = 0.5f;

    float mLastTime;
    int mFrames;
    string mText = string.Empty;

    void Start()
    {
        mLastTime = Time.realtimeSinceStartup;
        mFrames = 0;
    }

    void Update()
    {
        ++mFrames;
        float now = Time.realtimeSinceStartup;
        float elapsed = now - mLastTime;
        if (elapsed < UPDATE_INTERVAL)
        {
            return;
        }
        // Example: 16 frames in 0.5 s show as "32.0 fps".
        mText = (mFrames / elapsed).ToString("0.0") + " fps";
        mFrames = 0;
        mLastTime = now;
    }

    void OnGUI()
    {
        GUI.Label(new Rect(5, 5, 100, 20), mText);
    }
}
