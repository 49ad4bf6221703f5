/*
 * Attaches arbitrary data to a GameObject through a UIContext component: one unnamed context plus
 * named pairs. Attach adds the component on demand, and the Get overloads read the data back,
 * returning null or default when nothing is there.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIContext : MonoBehaviour
{
    public object context;
    public Dictionary<string, object> pairs;

    /// <summary>
    /// Replaces any earlier unnamed context; the named pairs are kept.
    /// </summary>
    public static void Attach(GameObject go, object context)
    {
        UIContext c = go.GetComponent<UIContext>();
        if (c == null) c = go.AddComponent<UIContext>();
        c.context = context;
    }

    public static void Attach(GameObject go, string name, object context)
    {
        UIContext c = go.GetComponent<UIContext>();
        if (c == null) c = go.AddComponent<UIContext>();
        if (c.pairs == null) c.pairs = new Dictionary<string, object>();
        c.pairs[name] = context;
    }

    public static void Dettach(GameObject go)
    {
        UIContext c = go.GetComponent<UIContext>();
        // DestroyImmediate removes both the context and the pairs at once, so a Get right after
        // finds nothing.
        if (c != null) DestroyImmediate(c);
    }

    public static object Get(GameObject go)
    {
        UIContext c = go.GetComponent<UIContext>();
        return c == null ? null : c.context;
    }

    public static T Get<T>(GameObject go)
    {
        UIContext c = go.GetComponent<UIContext>();
        // A context of another type throws on this cast rather than returning default.
        if (c != null && c.context != null) return (T)c.context;
        return default(T);
    }

    public static T Get<T>(GameObject go, string name)
    {
        UIContext c = go.GetComponent<UIContext>();
        if (c == null || c.pairs == null) return default(T);
        object ret;
        if (c.pairs.TryGetValue(name, out ret))
        {
            return (T)ret;
        }

        return default(T);
    }
}
