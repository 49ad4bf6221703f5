using UnityEngine;
using System.Text.RegularExpressions;
using System.Collections.Generic;

/// <summary>
/// Types out the label's current text one character every 0.06 s.
/// </summary>
public class DisplayText : MonoBehaviour
{
    const float UPDATE_FREQUENCE = 0.06f;

    string text;
    UILabel label;
    bool finish;
    int curLength;
    int length;
    float lastTime;

    public delegate void OnDisplayFinish();
    public OnDisplayFinish onDisplayFinish;


    bool mStart = false;
    List<int> indexList = new List<int>();

    void Start()
    {
        mStart = true;
        label = gameObject.GetComponent<UILabel>();
        Reset();
    }

    public void Reset()
    {
        if (!mStart)
        {
            return;
        }
        text = label.text;
        finish = false;
        curLength = 0;
        lastTime = 0;
        length = text.Length;
        indexList.Clear();
        if (length > 0)
        {
            // NGUI color tags like [ff0000] are 8 characters; their start positions let Update
            // skip a tag whole so no half tag is drawn.
            var reg = new Regex(@"\[[a-f0-9]{6}]");
            var mc = reg.Matches(text);
            if (mc.Count > 0)
            {
                foreach (Match m in mc)
                {
                    indexList.Add(m.Index);
                }
            }
        }
        else
        {
            finish = true;
        }
    }

    public bool IsPlaying
    {
        get
        {
            return !finish;
        }
    }

    void Update()
    {
        if (!finish && curLength < length)
        {
            float curTime = Time.time;
            if (curTime - lastTime < UPDATE_FREQUENCE)
            {
                return;
            }
            lastTime = curTime;
            curLength++;

            if (indexList.Contains(curLength - 1))
            {
                // Jumps past the remaining 7 characters of a color tag.
                curLength += 7;
            }

            // Each step assumes a tag starting inside the skipped span is not part of a longer
            // run.
            string label_txt = text.Substring(0, curLength);
            label.text = label_txt;

            if (curLength >= length)
            {
                finish = true;
            }
        }
        else if(onDisplayFinish != null)
        {
            onDisplayFinish();
        }
    }

    // 完成对话显示
    public void Finish()
    {
        label.text = text;
        finish = true;
        if(onDisplayFinish != null)
        {
            onDisplayFinish();
        }
    }

}
