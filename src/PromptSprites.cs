/*
 * Base for floating battle prompts. A prompt is a GameObject that holds pooled UISprite children
 * and follows one army on the UI layer. Subclasses call onInit to subscribe to battle events and
 * build to fill mListSprite, then set mDeltaPosition and mId. Army-move and camera-move events
 * re-project the army's world position through mainCamera into UI-camera space and add the offset.
 * Subscriptions are removed when the object is destroyed or the fight ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class PromptSprites : MonoBehaviour
{
    protected const int TXT_ATLAS = 926;
    protected const int TXT_BLUE_0 = 927, TXT_YELLOW_0 = 937, TXT_RED_0 = 947, TXT_GREEN_0 = 957;
    protected string mAtlas;
    protected int mId;
    /// <summary>
    /// Shared by all prompts and must be set before any prompt positions itself.
    /// </summary>
    public static Camera mainCamera;
    /// <summary>
    /// Offset applied in local space after the prompt is placed at the army's projected position.
    /// </summary>
    protected Vector3 mDeltaPosition;

    protected readonly List<string> mListSpriteName = new List<string>();
    /// <summary>
    /// Sprites owned by this prompt, in layout order; PromptSpritesMgr.Clear reads it through
    /// ListSprite.
    /// </summary>
    protected readonly List<GameObject> mListSprite = new List<GameObject>();
    /// <summary>
    /// Set by subclass Update once play has started.
    /// </summary>
    protected bool mPlaying = false;

    
    void OnDestroy()
    {
        onDestroy();
    }

    public List<GameObject> ListSprite
    {
        get { return mListSprite; }
    }

    /// <summary>
    /// Must be paired with onDestroy; OnDestroy and OnFightEnd both call it.
    /// </summary>
    protected void onInit()
    {
        BattleEvent.OnArmyPositionChanged += OnArmyPositionChanged;
        BattleEvent.OnBattleFieldCameraPositionChanged += OnBattleFieldCameraPositionChanged;
        BattleEvent.OnFightEnd += OnFightEnd;
    }
    protected void onDestroy()
    {
        BattleEvent.OnArmyPositionChanged -= OnArmyPositionChanged;
        BattleEvent.OnBattleFieldCameraPositionChanged -= OnBattleFieldCameraPositionChanged;
        BattleEvent.OnFightEnd -= OnFightEnd;
    }

    /// <summary>
    /// Reuses pooled sprites where possible and creates new ones on layer TITAN_UI at depth 6
    /// otherwise. Each sprite is reset to full alpha and identity local transform under this
    /// object, and starts inactive.
    /// </summary>
    protected void build(int spriteNum)
    {
        for (int i = 0; i < spriteNum; ++i)
        {
            GameObject sprite = PromptSpritesMgr.Instance.Pop();
            UISprite uisprite;
            // Pop returns null when the pool is empty.
            if(!sprite)
            {
                sprite = new GameObject("prompt");
                sprite.layer = LayerMask.NameToLayer("TITAN_UI");
                uisprite = sprite.AddComponent<UISprite>();
                uisprite.depth = 6;
            }
            else
            {
                uisprite = sprite.GetComponent<UISprite>();
            }
            uisprite.alpha = 1f;
            sprite.transform.parent = gameObject.transform;
            sprite.transform.localPosition = Vector3.zero;
            sprite.transform.localRotation = Quaternion.identity;
            sprite.transform.localScale = Vector3.one;
            // Sprites stay hidden until a subclass animation activates them.
            sprite.SetActive(false);
            mListSprite.Add(sprite);
        }
    }

    /// <summary>
    /// Ignores events for other armies and does nothing while this object is inactive or destroyed.
    /// </summary>
    protected void OnArmyPositionChanged(int id)
    {
        if (id != mId)
            return;

        if (!gameObject || !gameObject.activeSelf)
            return;

        Army army = ArmyMgr.Instance.Get(mId);
        gameObject.transform.position = getScreenPosition(army.position);
        gameObject.transform.localPosition += mDeltaPosition;
    }

    /// <summary>
    /// Re-places the prompt for any camera move, because the screen projection depends on the
    /// camera.
    /// </summary>
    protected void OnBattleFieldCameraPositionChanged()
    {
        Army army = ArmyMgr.Instance.Get(mId);
        gameObject.transform.position = getScreenPosition(army.position);
        gameObject.transform.localPosition += mDeltaPosition;
    }

    /// <summary>
    /// Converts a battlefield point to screen pixels with mainCamera, then to a world point seen by
    /// the UI camera, so UI objects line up with the army.
    /// </summary>
    protected Vector3 getScreenPosition(Vector3 vWorldPos)
    {
        Vector3 vScreen = mainCamera.WorldToScreenPoint(vWorldPos);
        vScreen = ViewManager.GetInstance().uiCamera.camera.ScreenToWorldPoint(vScreen);
        return vScreen;
    }

    /// <summary>
    /// Only unsubscribes; the object and its running animation are left in place.
    /// </summary>
    protected void OnFightEnd()
    {
        onDestroy();
    }
}
