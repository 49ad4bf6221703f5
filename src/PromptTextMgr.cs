/*
 * Holds a queue of pending prompt texts for each army id, plus the pool of reusable labels.
 * PushPromptInArray appends to an army's queue, but drops a buff or status text whose type and
 * text match the last queued one. Update has to be called every frame; it shows the head of each
 * queue whose wait has run out. If the next queued text has the same type, it waits DURATION
 * seconds first. Clear empties the queues and destroys the pooled labels.
 */
using System.Collections.Generic;
using UnityEngine;

public class PromptTextMgr : Singleton<PromptTextMgr>
{
    public void Clear()
    {
        mDicPromptText.Clear();
        mDicLeftTime.Clear();
        foreach (var go in ListPrompText)
        {
            // Destroying each pooled label's holder destroys the label with it.
            UnityEngine.Object.Destroy(go.transform.parent.gameObject);
        }
        ListPrompText.Clear();
    }

    public readonly LinkedList<GameObject> ListPrompText = new LinkedList<GameObject>();
    private readonly Dictionary<int, LinkedList<PromptText>> mDicPromptText = new Dictionary<int, LinkedList<PromptText>>();
    private readonly Dictionary<int, float> mDicLeftTime = new Dictionary<int, float>();
    private const float DURATION = 0.5f;
    private float mLastTime = 0;

    public void PushPromptInArray(int id, PromptText promptText)
    {
        if (!mDicPromptText.ContainsKey(id))
        {
            mDicPromptText[id] = new LinkedList<PromptText>();
        }
        if (mDicPromptText[id].Count > 0)
        {
                // 同一个id里面，如果新的增益/减益/状态提示文本的类型和字面与链表尾部的相同，则不显示，减少提示文本的数量
            if (promptText is PositiveBuffText || promptText is NegativeBuffText || promptText is StatusBuffText)
            {
                var tail = mDicPromptText[id].Last.Value;
                if (tail.GetType() == promptText.GetType() && tail.Text == promptText.Text)
                {
                    promptText.Destroy();
                    return;
                }
            }
        }
        mDicPromptText[id].AddLast(promptText);
        if (!mDicLeftTime.ContainsKey(id))
        {
            // A new army starts with no wait, so its first text shows on the next Update.
            mDicLeftTime[id] = 0;
        }
    }

    /// <summary>
    /// Example: for queue Hit, Hit, Miss, the first Hit shows and sets a 0.5 s wait. The second Hit
    /// shows about 0.5 s later. Miss has a different type, so the wait is not reset and Miss shows
    /// on the next frame. The first call measures delta from time zero.
    /// </summary>
    public void Update()
    {
        var now = Time.time;
        var delta = now - mLastTime;
        foreach (var pair in mDicPromptText)
        {
            var id = pair.Key;
            mDicLeftTime[id] -= delta;
            if (mDicLeftTime[id] > 0)
            {
                continue;
            }
            var list = pair.Value;
            if (list.Count == 0)
            {
                continue;
            }
            var promptText = list.First.Value;
            list.RemoveFirst();
            promptText.Prompt();
            if (list.Count > 0)
            {
                if (promptText.GetType() == list.First.Value.GetType())
                {
                    mDicLeftTime[id] = DURATION;
                }
            }
        }
        mLastTime = now;
    }
}
