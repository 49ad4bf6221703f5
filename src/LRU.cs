using System.Collections.Generic;

/// <summary>
/// A cache that keeps the entries used last. Set and a successful TryGetValue make an entry the most
/// recent. When Set takes the count past the capacity, entries are offered to onRemoveEntry from the
/// least recent on: one it returns true for is dropped, one it returns false for is kept, and the
/// next is tried, until the count is back within the capacity or every entry has been offered. The
/// cache may therefore stay above its capacity while its owner keeps entries. With no onRemoveEntry
/// the least recent entries are simply dropped. Remove and Clear drop entries without asking.
/// </summary>
public class LRU<TKey, TValue>
{
    /// <summary>
    /// Asked before an entry is evicted; false keeps it.
    /// </summary>
    public delegate bool RemoveEntryDelegate(TKey key, TValue value);

    public RemoveEntryDelegate onRemoveEntry;

    readonly int mCapacity;
    // Least recent first.
    readonly LinkedList<KeyValuePair<TKey, TValue>> mList = new LinkedList<KeyValuePair<TKey, TValue>>();
    readonly Dictionary<TKey, LinkedListNode<KeyValuePair<TKey, TValue>>> mDic = new Dictionary<TKey, LinkedListNode<KeyValuePair<TKey, TValue>>>();

    public LRU(int capacity)
    {
        mCapacity = capacity;
    }

    public int Count
    {
        get { return mDic.Count; }
    }

    /// <summary>
    /// Adds or replaces the value of key and makes it the most recent entry.
    /// </summary>
    public void Set(TKey key, TValue value)
    {
        LinkedListNode<KeyValuePair<TKey, TValue>> node;
        if (mDic.TryGetValue(key, out node))
        {
            mList.Remove(node);
        }
        node = mList.AddLast(new KeyValuePair<TKey, TValue>(key, value));
        mDic[key] = node;
        evict();
    }

    public bool TryGetValue(TKey key, out TValue value)
    {
        LinkedListNode<KeyValuePair<TKey, TValue>> node;
        if (!mDic.TryGetValue(key, out node))
        {
            value = default(TValue);
            return false;
        }
        mList.Remove(node);
        mList.AddLast(node);
        value = node.Value.Value;
        return true;
    }

    public bool Remove(TKey key)
    {
        LinkedListNode<KeyValuePair<TKey, TValue>> node;
        if (!mDic.TryGetValue(key, out node))
        {
            return false;
        }
        mList.Remove(node);
        mDic.Remove(key);
        return true;
    }

    /// <summary>
    /// The values from the least recent to the most recent, as a new list.
    /// </summary>
    public List<TValue> GetValues()
    {
        List<TValue> values = new List<TValue>(mList.Count);
        foreach (KeyValuePair<TKey, TValue> entry in mList)
        {
            values.Add(entry.Value);
        }
        return values;
    }

    public void Clear()
    {
        mList.Clear();
        mDic.Clear();
    }

    private void evict()
    {
        LinkedListNode<KeyValuePair<TKey, TValue>> node = mList.First;
        while (mDic.Count > mCapacity && node != null)
        {
            LinkedListNode<KeyValuePair<TKey, TValue>> next = node.Next;
            // The entry just set is the last one and is never offered.
            if (next == null)
            {
                break;
            }
            KeyValuePair<TKey, TValue> entry = node.Value;
            if (onRemoveEntry == null || onRemoveEntry(entry.Key, entry.Value))
            {
                // The callback may have removed entries itself; only one still listed is dropped.
                LinkedListNode<KeyValuePair<TKey, TValue>> current;
                if (mDic.TryGetValue(entry.Key, out current) && current == node)
                {
                    mList.Remove(node);
                    mDic.Remove(entry.Key);
                }
            }
            node = next;
        }
    }
}
