/*
 * Shows a status prompt made of several configured sprites above an army, using the same config,
 * layout and lifecycle as the buff prompt but with a different animation. Init loads the buff
 * config, builds prompt.Length pooled sprites and centres them, then pins the prompt 87 units
 * above the army. Each sprite zooms in from double size while fading in, holds for one second and
 * zooms back out while fading. play staggers these at 0.1s, then pools the sprites and destroys
 * the prompt.
 */
using System.Collections;
using UnityEngine;

public class PromptStatusSprites : PromptSprites
{
    protected cfg.SkillBuff mSkillBuff;

    /// <summary>
    /// mId is set before the first OnArmyPositionChanged so the id check passes.
    /// </summary>
    public void Init(int id, int buffId)
    {
        mSkillBuff = cfg.SkillBuff.Get(buffId);
        gameObject.name = "PromptStatusSprites";
        onInit();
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
            // sprites must have at least prompt.Length entries, since that many sprites were
            // built.
            string s = mSkillBuff.sprites[i];
            GameObject sprite = mListSprite[i];
            View.SetUISpriteName(sprite, mAtlas, s);
            UISprite tem = sprite.GetComponent<UISprite>();
            tem.MakePixelPerfect();
            float width = tem.width;
            sprite.transform.localPosition = pos + ((lastWidth * 0.5f) + (width * 0.5f)) * Vector3.right * 0.7f;
            pos = sprite.transform.localPosition;
            lastWidth = width;
        }

        Vector3 center = -pos * 0.5f;
        foreach (GameObject go in mListSprite)
        {
            go.transform.localPosition += center;
        }

        // Four sprites are staggered by ±10: even indices go down, odd indices go up.
        if (mListSprite.Count == 4)
        {
            for (int i = 0; i < mListSprite.Count; ++i)
            {
                mListSprite[i].transform.localPosition += new Vector3(0f, 10 * (i % 2 == 0 ? -1 : 1), 0f);
            }
        }
    }

    /// <summary>
    /// 0.2s zoom-in from 2× with fade-in, 1s hold, 0.2s zoom-out to 2× with fade-out, for 1.4s in
    /// total.
    /// </summary>
    protected IEnumerator one(GameObject go)
    {
        Vector3 oldPos = go.transform.localPosition;
        go.SetActive(true);
        go.transform.localScale = Vector3.one * 2f;

        TweenAlphaEx.Begin(go, 0.2f, 0.3f, 1f);
        TweenScale.Begin(go, 0.2f, Vector3.one);

        // Tweens are removed and the transform is snapped to scale 1, so the hold starts from an
        // exact pose.
        yield return new WaitForSeconds(0.2f);

        TweenAlphaEx.Begin(go, 0f, 1f, 1f);

        Object.DestroyImmediate(go.GetComponent<TweenScale>());
        Object.DestroyImmediate(go.GetComponent<TweenAlphaEx>());
        go.transform.localPosition = oldPos;
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Quaternion.identity;

        yield return new WaitForSeconds(1f);

        TweenAlphaEx.Begin(go, 0.2f, 1f, 0.3f);
        TweenScale.Begin(go, 0.2f, Vector3.one * 2f);

        yield return new WaitForSeconds(0.2f);

        // Hidden but still parented here until play pools it.
        go.SetActive(false);
        Object.DestroyImmediate(go.GetComponent<TweenScale>());
        Object.DestroyImmediate(go.GetComponent<TweenAlphaEx>());
    }

    protected IEnumerator play()
    {
        foreach (GameObject go in mListSprite)
        {
            StartCoroutine(one(go));
            yield return new WaitForSeconds(0.1f);
        }

        // The stagger plus 1.4s matches the length of each animation before pooling.
        yield return new WaitForSeconds(1.4f);

        foreach (GameObject go in mListSprite)
        {
            PromptSpritesMgr.Instance.Push(go);

        }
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
