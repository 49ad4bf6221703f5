/*
 * Shows a buff prompt made of several configured sprites above an army. Init loads the buff
 * config, takes sprites from the shared pool and lays them out centred, then pins the prompt 87
 * units above the army's screen position. On the first Update, play starts one animation per
 * sprite at 0.1-second intervals; each sprite flies in from the right, holds and flies out to the
 * left. play then returns all sprites to the pool and destroys the prompt object.
 */
using System.Collections;
using UnityEngine;

public class PromptBuffSprites : PromptSprites
{
    protected cfg.SkillBuff mSkillBuff;

    /// <summary>
    /// mDeltaPosition and mId are set before OnArmyPositionChanged, because that handler checks the
    /// id and adds the offset.
    /// </summary>
    public void Init(int id, int buffId)
    {
        mSkillBuff = cfg.SkillBuff.Get(buffId);
        gameObject.name = "PromptBuffSprites";
        onInit();
        // The sprite count comes from prompt.Length, but names come from sprites, which needs at
        // least that many entries.
        build(mSkillBuff.prompt.Length);
        buildSprites();
        mDeltaPosition = new Vector3(0f, 87f, 0f);
        mId = id;
        OnArmyPositionChanged(mId);
    }

    protected void buildSprites()
    {
        mAtlas = mSkillBuff.atlas;
        float lastWidth = 0f;
        Vector3 pos = Vector3.zero;
        for (int i = 0; i < mListSprite.Count; ++i)
        {
            string s = mSkillBuff.sprites[i];
            GameObject sprite = mListSprite[i];
            View.SetUISpriteName(sprite, mAtlas, s);
            UISprite tem = sprite.GetComponent<UISprite>();
            tem.MakePixelPerfect();
            float width = tem.width;
            // Each sprite is placed right of the previous one by 0.7 of their two half-widths
            // combined, so neighbours overlap. Widths 40 then 60 give x=14, then x=49.
            sprite.transform.localPosition = pos + ((lastWidth * 0.5f) + (width * 0.5f)) * Vector3.right * 0.7f;
            pos = sprite.transform.localPosition;
            lastWidth = width;
        }

        // Shifts every sprite left by half the last sprite's x; for 14 and 49 they become -10.5
        // and 24.5.
        Vector3 center = -pos * 0.5f;
        foreach (GameObject go in mListSprite)
        {
            go.transform.localPosition += center;
        }

        // With exactly four sprites they are staggered: even indices go down 7, odd indices go up
        // 7.
        if(mListSprite.Count == 4)
        {
            for (int i = 0; i < mListSprite.Count; ++i )
            {
                mListSprite[i].transform.localPosition += new Vector3(0f, 7 * (i % 2 == 0 ? -1 : 1), 0f);
            }
        }
    }

    /// <summary>
    /// Entry: from 50 right of the slot at half scale and turned -90 degrees, the sprite tweens
    /// back to full scale and upright in 0.1s.
    /// </summary>
    protected IEnumerator one(GameObject go)
    {
        Vector3 oldPos = go.transform.localPosition;
        go.transform.localPosition += new Vector3(50f, 0f, 0f);
        go.SetActive(true);
        go.transform.localScale = Vector3.one * 0.5f;
        go.transform.localRotation = Quaternion.Euler(0f, 0f, -90f);

        TweenAlphaEx.Begin(go, 0f, 1f, 1f);
        TweenAlphaEx.Begin(go, 0.1f, 0.5f, 1f);
        TweenRotation.Begin(go, 0.1f, Quaternion.identity);
        TweenScale.Begin(go, 0.1f, Vector3.one);
        TweenPosition tp = TweenPosition.Begin(go, 0.2f, oldPos);
        tp.style = UITweener.Style.PingPong;

        // After the entry the tween components are removed and the transform is snapped to its
        // laid-out values, so the hold phase starts from a known pose.
        yield return new WaitForSeconds(0.2f);

        TweenAlphaEx.Begin(go, 0f, 1f, 1f);

        Object.DestroyImmediate(go.GetComponent<TweenScale>());
        Object.DestroyImmediate(go.GetComponent<TweenPosition>());
        Object.DestroyImmediate(go.GetComponent<TweenRotation>());
        Object.DestroyImmediate(go.GetComponent<TweenAlphaEx>());
        go.transform.localPosition = oldPos;
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Quaternion.identity;

        yield return new WaitForSeconds(0.8f);

        // Exit moves toward 50 left of the slot while shrinking to half, fading and turning to 90
        // degrees.
        Vector3 target = oldPos - new Vector3(50f, 0f, 0f);
        tp = TweenPosition.Begin(go, 0.2f, target);
        tp.style = UITweener.Style.PingPong;
        TweenAlphaEx.Begin(go, 0.1f, 1f, 0.5f);
        TweenRotation.Begin(go, 0.1f, Quaternion.Euler(0f, 0f, 90f));
        TweenScale.Begin(go, 0.1f, Vector3.one * 0.5f);

        yield return new WaitForSeconds(0.2f);

        // Hidden and stripped of tweens, but stays parented here until play pushes it to the pool.
        go.SetActive(false);
        Object.DestroyImmediate(go.GetComponent<TweenScale>());
        Object.DestroyImmediate(go.GetComponent<TweenPosition>());
        Object.DestroyImmediate(go.GetComponent<TweenRotation>());
        Object.DestroyImmediate(go.GetComponent<TweenAlphaEx>());
    }

    /// <summary>
    /// For n sprites the stagger loop takes n×0.1s, then play waits 1s before every sprite is
    /// pooled and the prompt is destroyed.
    /// </summary>
    protected IEnumerator play()
    {
        foreach (GameObject go in mListSprite)
        {
            StartCoroutine(one(go));
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(1f);

        foreach (GameObject go in mListSprite)
        {
            // Push resets the sprite and reparents it under the pool root before this object is
            // destroyed.
            PromptSpritesMgr.Instance.Push(go);
                
        }
        // Removed from the manager's list first, so Clear never touches a destroyed object.
        PromptSpritesMgr.Instance.Remove(gameObject);
        Object.DestroyImmediate(gameObject);
    }

    void Update()
    {
        // mPlaying keeps play to a single start.
        if (!mPlaying)
            StartCoroutine(play());

        mPlaying = true;
    }
}
