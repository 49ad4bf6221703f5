/*
 * Tracks live prompt objects and pools their sprite GameObjects for reuse. Prompts take sprites
 * with Pop and return them with Push; Push strips tween components, resets the sprite, hides it
 * and moves it under the root given to Init. Clear stops and destroys all tracked prompts after
 * returning their sprites, and Release then also destroys the pooled sprites.
 */
using System.Collections.Generic;
using UnityEngine;

public class PromptSpritesMgr : Singleton<PromptSpritesMgr>
{
    /// <summary>
    /// Parent for pooled sprites; Init must set it before the first Push.
    /// </summary>
    GameObject mSpriteRoot;
    /// <summary>
    /// Prompt objects that are currently alive; prompts remove themselves when they finish.
    /// </summary>
    readonly List<GameObject> mList = new List<GameObject>();
    /// <summary>
    /// The pool, used first in, first out: Push appends to the end and Pop takes from the front.
    /// </summary>
    readonly LinkedList<GameObject> mListSprites = new LinkedList<GameObject>();
    
    public void Init(GameObject root)
    {
        mSpriteRoot = root;
    }

    public void Add(GameObject go)
    {
        mList.Add(go);
    }

    /// <summary>
    /// Called by a prompt just before it destroys itself.
    /// </summary>
    public void Remove(GameObject go)
    {
        mList.Remove(go);
    }

    public void Clear()
    {
        foreach (GameObject go in mList)
        {
            PromptSprites ps = go.GetComponent<PromptSprites>();
            if(ps)
            {
                // Stops the animations first so no coroutine touches sprites after they are
                // pooled.
                ps.StopAllCoroutines();
                foreach (GameObject tem in ps.ListSprite)
            	{
                	Push(tem);
                }
            }
            Object.DestroyImmediate(go);
        }
        mList.Clear();
    }

    /// <summary>
    /// Afterwards the pool is empty, so the next build creates new sprites.
    /// </summary>
    public void Release()
    {
        Clear();
        foreach (GameObject go in mListSprites)
        {
            Object.DestroyImmediate(go);
        }
        mListSprites.Clear();
    }

    /// <summary>
    /// Removes all four tween types used by the prompts, so a reused sprite does not replay an old
    /// tween.
    /// </summary>
    public void Push(GameObject sprite)
    {
        Object.DestroyImmediate(sprite.GetComponent<TweenScale>());
        Object.DestroyImmediate(sprite.GetComponent<TweenPosition>());
        Object.DestroyImmediate(sprite.GetComponent<TweenRotation>());
        Object.DestroyImmediate(sprite.GetComponent<TweenAlphaEx>());

        sprite.transform.localScale = Vector3.one;
        sprite.transform.localRotation = Quaternion.identity;
        sprite.transform.localPosition = Vector3.zero;
        sprite.GetComponent<UISprite>().alpha = 1f;

        sprite.SetActive(false);
        // Reparenting keeps pooled sprites alive when their prompt object is destroyed.
        sprite.transform.parent = mSpriteRoot.transform;
        mListSprites.AddLast(sprite);
    }

    /// <summary>
    /// Returns null on an empty pool, and build then creates a new sprite.
    /// </summary>
    public GameObject Pop()
    {
        if (mListSprites.Count > 0)
        {
            GameObject curSprite = mListSprites.First.Value;
            mListSprites.RemoveFirst();
            return curSprite;
        }

        return null;
    }
}
