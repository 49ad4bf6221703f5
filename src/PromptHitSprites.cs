/*
 * Shows a damage or heal number as a row of digit sprites above an army, with an optional extra
 * "baoji" sprite. Init picks a colour from the flags and takes one sprite per character, plus one
 * for baoji, from the shared pool. It then maps each digit to a sprite name and centres the row.
 * play pops the digits in one by one while baoji runs alongside it, then it pools the digits. It
 * waits for baoji to finish, because baoji pools its own sprite, before destroying the prompt.
 */
using System.Collections;
using UnityEngine;

public class PromptHitSprites : PromptSprites
{
    protected const int TXT_BAOJI_SPRITE = 986, TXT_BAOJI_ATLAS = 987;

    protected NumberColor mColor;
    protected bool mIsBaoji;
    /// <summary>
    /// Set by baoji when it has pooled its sprite; play polls this flag before destroying the
    /// prompt.
    /// </summary>
    protected bool mBaojiFinished;

    /// <summary>
    /// Colour priority is heal (green), then skill (yellow), then blue side (blue), else red.
    /// </summary>
    public void Init(string text, int id, bool isBlueSide, bool isBaoji, bool isSkill, bool isHeal)
    {
        mIsBaoji = isBaoji;
        gameObject.name = "PromptHitSprites";
        onInit();
        // The baoji sprite is the last element, after all the digits.
        build(text.Length + (isBaoji ? 1 : 0));
        mAtlas = Utils.GetString(TXT_ATLAS);
        if (isHeal)
            mColor = NumberColor.Green;
        else if (isSkill)
            mColor = NumberColor.Yellow;
        else if (isBlueSide)
            mColor = NumberColor.Blue;
        else
            mColor = NumberColor.Red;

        buildSprites(text);

        mDeltaPosition = new Vector3(0f, 50f, 0f);
        mId = id;
        OnArmyPositionChanged(mId);
    }

    protected void buildSprites(string text)
    {
        int z = 0;
        float lastWidth = 0f;
        Vector3 pos = Vector3.zero;
        foreach (char n in text)
        {
            // Each character is parsed as an integer, so text must contain only digits or
            // int.Parse throws.
            string s = getSprite(int.Parse(n.ToString()), mColor);
            GameObject sprite = mListSprite[z];
            View.SetUISpriteName(sprite, mAtlas, s);
            UISprite tem = sprite.GetComponent<UISprite>();
            tem.MakePixelPerfect();
            float width = tem.width;
            sprite.transform.localPosition = pos + ((lastWidth * 0.5f) + (width * 0.5f)) * Vector3.right * 0.7f;
            pos = sprite.transform.localPosition;
            lastWidth = width;
            ++z;
        }

        // Only the first z sprites, the digits, are shifted; the baoji sprite is placed
        // separately.
        Vector3 center = -pos * 0.5f;
        for (int j = 0; j < z; ++j)
        {
            mListSprite[j].transform.localPosition += center;
        }

        if (mIsBaoji)
        {
            GameObject sprite = mListSprite[z];
            View.SetUISpriteName(
                sprite,
                Utils.GetString(TXT_BAOJI_ATLAS),
                Utils.GetString(TXT_BAOJI_SPRITE));
            UISprite tem = sprite.GetComponent<UISprite>();
            tem.MakePixelPerfect();
            // Starts at the row centre; baoji later lifts it 50 units.
            tem.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Adds the digit to the colour's base id, e.g. digit 3 in red reads TXT_RED_0 + 3. Unknown
    /// colours yield an empty name.
    /// </summary>
    protected string getSprite(int number, NumberColor clr)
    {
        switch (clr)
        {
            case NumberColor.Blue:
                return Utils.GetString(TXT_BLUE_0 + number);
            case NumberColor.Red:
                return Utils.GetString(TXT_RED_0 + number);
            case NumberColor.Yellow:
                return Utils.GetString(TXT_YELLOW_0 + number);
            case NumberColor.Green:
                return Utils.GetString(TXT_GREEN_0 + number);
            default:
                return string.Empty;
        }
    }
    
    /// <summary>
    /// Each digit drops from 10 units above at 1.5× scale, shrinks to normal in 0.1s, then is
    /// snapped to its slot after 0.2s. It stays visible until play pools it.
    /// </summary>
    protected IEnumerator oneNumber(GameObject go)
    {
        Vector3 oldPos = go.transform.localPosition;
        go.transform.localPosition += new Vector3(0f, 10f, 0f);
        go.transform.localScale = Vector3.one * 1.5f;
        go.SetActive(true);
        TweenScale.Begin(go, 0.1f, Vector3.one);
        TweenPosition tp = TweenPosition.Begin(go, 0.2f, oldPos);
        tp.style = UITweener.Style.PingPong;

        yield return new WaitForSeconds(0.2f);

        Object.DestroyImmediate(go.GetComponent<TweenScale>());
        Object.DestroyImmediate(go.GetComponent<TweenPosition>());
        go.transform.localPosition = oldPos;
        go.transform.localScale = Vector3.one;
    }

    protected IEnumerator play()
    {
        if(mIsBaoji)
        {
            mBaojiFinished = false;
            StartCoroutine(baoji());
        }

        // Leaves out the baoji sprite, which baoji pools itself.
        int numCount = mIsBaoji ? mListSprite.Count - 1 : mListSprite.Count;
        for (int i = 0; i < numCount; ++i)
        {
            StartCoroutine(oneNumber(mListSprite[i]));
            yield return new WaitForSeconds(0.1f);
        }

        // Example: three digits take 0.3s to start, then 0.3s more pass before they are pooled.
        yield return new WaitForSeconds(0.3f);

        for (int i = 0; i < numCount; ++i)
        {
            PromptSpritesMgr.Instance.Push(mListSprite[i]);
        }

        if(mIsBaoji)
        {
            // baoji takes 0.5s, so this usually waits only when the digits finish first.
            while(!mBaojiFinished)
            {
                yield return new WaitForSeconds(0.1f);
            }
        }

        PromptSpritesMgr.Instance.Remove(gameObject);
        Object.DestroyImmediate(gameObject);
    }

    /// <summary>
    /// Shows the baoji sprite 50 units above the row at 0.7 scale, grows it to full size in 0.1s,
    /// and pools it after 0.5s.
    /// </summary>
    IEnumerator baoji()
    {
        GameObject baojiSprite = mListSprite[mListSprite.Count - 1];
        baojiSprite.transform.localPosition += new Vector3(0f, 50f, 0f);
        baojiSprite.transform.localScale = Vector3.one * 0.7f;
        baojiSprite.SetActive(true);
        TweenScale ts = TweenScale.Begin(baojiSprite, 0.1f, Vector3.one);
        ts.style = UITweener.Style.Once;

        yield return new WaitForSeconds(0.5f);

        PromptSpritesMgr.Instance.Push(baojiSprite);

        mBaojiFinished = true;
    }

    void Update()
    {
        if (!mPlaying)
            StartCoroutine(play());

        mPlaying = true;
    }
    protected enum NumberColor
    {
        Blue,
        Red,
        Yellow,
        Green,
    }
}
