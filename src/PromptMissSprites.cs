/*
 * Shows a single "miss" sprite above an army. Init takes one sprite from the pool and names it
 * from two fixed string ids. On the first Update, play runs a fade-in, a one-second hold and a
 * slide to the right, then pools the sprite and destroys the prompt.
 */
using System.Collections;
using UnityEngine;

public class PromptMissSprites : PromptSprites
{
    protected const int TXT_MISS_ATLAS = 968, TXT_MISS_SPRITE = 967;

    public void Init(int id)
    {
        gameObject.name = "PromptMissSprites";
        onInit();
        // Exactly one sprite, so play's stagger loop runs once.
        build(1);
        buildSprites();
        mDeltaPosition = new Vector3(0f, 87f, 0f);
        mId = id;
        OnArmyPositionChanged(mId);
    }

    protected void buildSprites()
    {
        mAtlas = Utils.GetString(TXT_MISS_ATLAS);
        string s = Utils.GetString(TXT_MISS_SPRITE);
        GameObject sprite = mListSprite[0];
        View.SetUISpriteName(sprite, mAtlas, s);
        UISprite tem = sprite.GetComponent<UISprite>();
        tem.MakePixelPerfect();
    }

    /// <summary>
    /// Fade in over 0.1s, hold 1s, then fade out while moving 50 right over 0.1s, for 1.2s in
    /// total.
    /// </summary>
    protected IEnumerator one(GameObject go)
    {
        Vector3 oldPos = go.transform.localPosition;
        go.SetActive(true);


        TweenAlphaEx.Begin(go, 0.1f, 0.3f, 1f);


        yield return new WaitForSeconds(0.1f);

        // After the fade-in the alpha tween is removed and the transform is snapped back.
        TweenAlphaEx.Begin(go, 0f, 1f, 1f);

        Object.DestroyImmediate(go.GetComponent<TweenAlphaEx>());
        go.transform.localPosition = oldPos;
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Quaternion.identity;

        yield return new WaitForSeconds(1f);

        TweenAlphaEx.Begin(go, 0.2f, 1f, 0.3f);
        TweenPosition.Begin(go, 0.1f, oldPos + new Vector3(50f, 0f, 0f));


        yield return new WaitForSeconds(0.1f);

        go.SetActive(false);
        Object.DestroyImmediate(go.GetComponent<TweenPosition>());
        Object.DestroyImmediate(go.GetComponent<TweenAlphaEx>());
    }

    /// <summary>
    /// The 0.1s stagger plus 1.2s covers the 1.2s animation before the sprite is pooled.
    /// </summary>
    protected IEnumerator play()
    {
        foreach (GameObject go in mListSprite)
        {
            StartCoroutine(one(go));
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(1.2f);

        foreach (GameObject go in mListSprite)
        {
            PromptSpritesMgr.Instance.Push(go);

        }
        PromptSpritesMgr.Instance.Remove(gameObject);
        Object.DestroyImmediate(gameObject);
    }

    void Update()
    {
        if (!mPlaying)
            StartCoroutine(play());

        mPlaying = true;
    }
}
