/*
 * Base class for UI screens, plus static helpers for setting widget state on GameObjects. Show,
 * Hide and Destroy pass the view's type to ViewManager instead of acting directly, while DoShow,
 * DoHide and DoDestroy do the work, run the subclass hooks inside try/catch and report show and
 * hide events back to ViewManager. The flags mInited, mStarted and mFilledHero make initialisation
 * and label filling happen once, whether Start or the first DoShow runs first. Most static helpers
 * return silently when the expected component is missing. SetHole lays out a highlight mask and
 * arrow from HoleCfg and steers the main camera rotater.
 */
using UnityEngine;
using System;

public abstract class View : MonoBehaviour
{
    /// <summary>
    /// Layer values are spaced 50 apart. The layer setter uses each value as the root UIPanel depth
    /// and its negation as local z, so a larger value gives a higher depth and a more negative z.
    /// </summary>
    public const int           LAYER_BACKGROUND    = 0;
    public const int           LAYER_DEFAULT       = 50;
    public const int           LAYER_SHOP_PANEL    = 100;
    public const int           LAYER_TOP_MAIN      = 150;
    public const int           LAYER_DIALOG        = 200;
    public const int           LAYER_UP_DIALOG     = 250;
    public const int           LAYER_TOP_DIALOG    = 300;
    public const int           LAYER_WAITTING      = 350;
    public const int           LAYER_ALERT         = 400;
    public const int           LAYER_TOPPEST       = 450;
    public const int           LAYER_SPLASH        = 550;

    /// <summary>
    /// Set by Start or by the first DoShow; DoShow and DoHide do nothing to the hooks until it is
    /// true.
    /// </summary>
    private bool               mStarted;
    /// <summary>
    /// Guards onInit so it runs at most once. It is set before the call, so a throwing onInit is
    /// not retried.
    /// </summary>
    private bool               mInited;
    /// <summary>
    /// True once initLabels has run. DoDestroy clears it.
    /// </summary>
    private bool               mFilledHero;

    protected abstract void onInit();
    protected abstract void onDestroy();
    
    private int mLayer = LAYER_DEFAULT;
    
    protected bool mHideSceneOnShow = true;
    
    public int layer
    {
        get
        {
            return mLayer;
        }
        // Shifts every child panel by the same amount as the root so their order relative to the
        // root is kept. Example: root depth 50, child depth 52, layer set to 200 gives offset 150,
        // so the root becomes 200 and the child 202. Without a UIPanel on the root, child depths
        // are left alone but z is still set.
        set
        {
            mLayer = value;
            UIPanel myPanel = this.GetComponent<UIPanel>();
            if(myPanel != null)
            {
                int offset = mLayer - myPanel.depth;
                myPanel.depth = mLayer;
                // The true flag includes inactive children. The result also contains the root
                // panel, which is skipped below so it is not shifted twice.
                UIPanel[] panels = GetComponentsInChildren<UIPanel>(true);
                foreach(UIPanel p in panels)
                {
                    if (p == myPanel) continue;
                    p.depth += offset;
                }
            }
            Vector3 pos = transform.localPosition;
            pos.z = -mLayer;
            transform.localPosition = pos;
        }
    }
    
    public bool IsShow
    {
        get
        {
            // Reads only this object's own active flag, so a view under an inactive parent still
            // counts as shown.
            return this.gameObject.activeSelf;
        }
    }
    
    protected virtual void onPrepare(object param = null) { }
    protected virtual void onShow(object param = null, Type childView = null) { }
    protected virtual void onHide(Type childView = null) { }
    
    
    /// <summary>
    /// Exceptions from onPrepare are logged and swallowed, so the caller carries on.
    /// </summary>
    public void DoPrepare(object param = null)
    {
        try 
        {
            onPrepare(param);
        }
        catch (Exception e)
        {
            Debug.LogError("[view]prepare view " + this.GetType().Name + " error.");
            Debug.LogError(e);                
        }
    }
    
    public void DoShow(Type childView, int viewLayer = -1, object param = null, bool modal = false)
    {
        // The default of -1 keeps the current layer.
        if (viewLayer >= 0)
        {
            layer = viewLayer;
        }
        
        BoxCollider boxColider = GetComponent<BoxCollider>();
        // A modal view gets a collider from Utils.AddModalCollider. A non-modal view loses any
        // BoxCollider on its root, whatever added it. Destroy takes effect later in the frame.
        if (modal)
        {
            if (boxColider == null)
            {
                Utils.AddModalCollider(this.gameObject);
            }
        }
        else
        {
            if (boxColider != null)
            {
                //remove
                GameObject.Destroy(boxColider);
            }
        }
        
        // Lets a view be shown before Unity calls Start. mStarted is set here too so the show step
        // below can run in the same call.
        if (!mInited)
        {
            mInited = true;
            
            try
            {
                onInit();
            }
            catch(Exception e)
            {
                Debug.LogError("[view]init view " + this.GetType().Name + " error.");
                Debug.LogError(e);                
            }
            mStarted = true;
        }
        // A view that is already active only gets its layer and collider updated. onShow is not
        // called again and no show event is raised.
        if (mStarted && !this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
            try
            {
                //initialize string data binding
                if (!mFilledHero)
                {
                    // Labels are filled before onShow, so onShow can overwrite their text.
                    initLabels();
                    mFilledHero = true;
                }
                onShow(param, childView);
            }
            catch(Exception e)
            {                
                Debug.LogError("[view]show view " + this.GetType().Name + " error.");
                Debug.LogError(e);
            }
            // Outside the try, so the show event is raised even when onShow threw.
            ViewManager.GetInstance().OnShowEvent(this.GetType());
        }
    }
    
    public void DoHide(Type childView)
    {
        // onHide and the hide event run only for a started, visible view, but the object is
        // deactivated in every case.
        if (mStarted && this.gameObject.activeSelf)
        {
            try
            {
                onHide(childView);
            }
            catch (Exception e)
            {
                Debug.LogError("[view]hide view " + this.GetType().Name + " error.");
                Debug.LogError(e);
            }
            ViewManager.GetInstance().OnHideEvent(this.GetType());
        }
        this.gameObject.SetActive(false);
    }
    
    public void Show(int viewLayer = -1, object param = null, bool modal = false)
    {
        ViewManager.GetInstance().ShowView(this.GetType(), viewLayer, param, modal);
    }
    public void ShowModal(int viewLayer = -1, object param = null)
    {
        this.Show(viewLayer, param, true);
    }
    
    /// <summary>
    /// Passes this view's type to ViewManager along with the child type T.
    /// </summary>
    public void ShowChildView<T>(int showLayer = -1, object param = null, bool modal = false) where T:View
    {
        ViewManager.GetInstance().ShowChildView<T>(this.GetType(), showLayer, param, modal);
    }
	public void ShowModalChildView<T>(int layer = -1, object param = null) where T:View
    {
        this.ShowChildView<T>(layer, param, true);
	}
    
    public void Hide()
    {
        ViewManager.GetInstance().HideView(this.GetType());
    }
    
    public void Destroy()
    {
        ViewManager.GetInstance().Destroy(this.GetType());
    }
    
    /// <summary>
    /// mFilledHero is reset so label text would be filled again on a later show. A visible view is
    /// hidden through ViewManager first, then onDestroy runs and the object is removed at once with
    /// DestroyImmediate.
    /// </summary>
    public void DoDestroy()
    {
        mFilledHero = false;
        if (IsShow)
        {
            this.Hide();
        }
        try
        {
            onDestroy();
        }
        catch(Exception e)
        {
            Debug.LogError("[view]destroy view " + this.GetType().Name + " error.");
            Debug.LogError(e);            
        }
        
        GameObject.DestroyImmediate(this.gameObject);
    }
    
    /// <summary>
    /// Parents the view under the UI camera and zeroes scale and position. The layer's z is applied
    /// only when layer is assigned later.
    /// </summary>
    protected virtual void Awake()
    {
        transform.parent = ViewManager.GetInstance().uiCamera.transform;        
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
    }
    /// <summary>
    /// Same one-time onInit path as in DoShow; whichever runs first performs it.
    /// </summary>
    protected virtual void Start()
    {
        mStarted = true;
        if (!mInited)
        {
            mInited = true;
            
            try
            {
                onInit();
            }
            catch(Exception e)
            {
                Debug.LogError("[view]init view " + this.GetType().Name + " error.");
                Debug.LogError(e);                
            }
        }
    }

    /// <summary>
    /// Looks at every UILabel, including inactive children. Labels carrying an IDCarrier get the
    /// text Utils.GetString returns for that id; others are left unchanged.
    /// </summary>
    protected void initLabels()
    {
        Component[] labels = GetComponentsInChildren(typeof(UILabel), true);
        foreach (Component label in labels)
        {
            UILabel uilabel = label as UILabel;
            if (!uilabel) continue;

            IDCarrier idCarrier = uilabel.gameObject.GetComponent<IDCarrier>();
            if (!idCarrier) continue;

            SetLabelText(uilabel.gameObject, Utils.GetString(idCarrier.id));
        }       
    }
    
    public static void SetLocalZ(GameObject go, float z)
    {
        Vector3 pos = go.transform.localPosition;
        pos.z = z;
        go.transform.localPosition = pos;
    }
    /// <summary>
    /// Returns an empty string when the object has no UILabel.
    /// </summary>
    public static string GetLabelText(GameObject go)
    {
        UILabel label = go.GetComponent<UILabel>();
        if (!label) return string.Empty;
        if (label == null) return null;
        return label.text;
    }
    public static void SetLabelText(GameObject go, string text)
    {
        UILabel label = go.GetComponent<UILabel>();
        if (!label) return;
        label.text = text;
    }
    public static void SetWidgetAlpha(GameObject go, float a)
    {
        UIWidget widget = go.GetComponent<UIWidget>();
        if (!widget) return;
        widget.alpha = a;
    }
    public static void SetLabelText(GameObject go, string text, Color color)
    {
        UILabel label = go.GetComponent<UILabel>();
        if (!label) return;
        label.text = text;
        label.color = color;
    }
    
    public static void SetLabelText(GameObject go, string text, Color color, UILabel.Effect effect)
    {
        UILabel label = go.GetComponent<UILabel>();
        if (!label) return;
        label.text = text;
        label.color = color;
        label.effectStyle = effect;
    }
    
    public static void SetLabelColor(GameObject go, Color color)
    {
        UILabel label = go.GetComponent<UILabel>();
        if (!label) return;
        label.color = color;
    }

	public static void SetProgressBar(GameObject go, float progress)
	{
		UISlider slider = go.GetComponent<UISlider>();
		if (!slider) return;
		slider.value = progress;
	}

    /// <summary>
    /// A zero max shows a full bar. Otherwise the value is the plain ratio, e.g. cur 30, max 120
    /// gives 0.25. The ratio is not clamped here.
    /// </summary>
    public static void SetProgressBar(GameObject go, float cur, float max)
    {
        UISlider slider = go.GetComponent<UISlider>();
        if (!slider) return;
        if (max == 0)
        {
            slider.value = 1;
        }
        else
        {
            slider.value = cur/max;
        }
    }

    public static void SetCheckbox(GameObject go, bool bChecked)
    {
        UIToggle toggle = go.GetComponent<UIToggle>();
        if (!toggle) return;
        toggle.value = bChecked;
    }

    public static bool IsCheckboxChecked(GameObject go)
    {
        UIToggle toggle = go.GetComponent<UIToggle>();
        if (!toggle) return false;
        return toggle.value;
    }

    /// <summary>
    /// Only changes the group number of an existing UIToggle; nothing else is touched.
    /// </summary>
    public static void SetToggleGroup(GameObject go, int group)
    {
        UIToggle toggle = go.GetComponent<UIToggle>();
        if (toggle != null)
        {
            toggle.group = group;
        }
    }
    public static void SetImagePath(GameObject go, string path, bool grey = false)
    {
        UIImage image = go.GetComponent<UIImage>();
        if (!image) return;
        image.SetImagePath(path, grey);
    }
    /// <summary>
    /// A name of the form "atlas/sprite" also switches the atlas. For example, "ui/icon" uses atlas
    /// "ui" and sprite "icon", and segments after the second are ignored. A name without a slash
    /// keeps the current atlas.
    /// </summary>
    public static void SetUISpriteName(GameObject go, string name, bool grey = false)
    {
        string[] names = name.Split('/');
        if (names.Length > 1)
        {
            SetUISpriteName(go, names[0], names[1], grey);
        }
        else
        {
            // The grey flag is applied even when the object has no UISprite.
            UIGraySprite gray = go.GetComponent<UIGraySprite>();
            if (gray != null)
                gray.IsGray = grey;
            
            UISprite sprite = go.GetComponent<UISprite>();
            if (!sprite) return;
            sprite.spriteName = name;
        }
    }

    public static void SetUISpriteName(GameObject go, string atlasName, string spriteName, bool grey = false)
    {
        UIGraySprite gray = go.GetComponent<UIGraySprite>();
        if (gray != null)
            gray.IsGray = grey;
        
        UISprite sprite = go.GetComponent<UISprite>();
        if (!sprite) return;
        // The atlas is looked up by name through ViewManager.
        sprite.atlas = ViewManager.GetInstance().GetAtlas(atlasName);
        sprite.spriteName = spriteName;
    }
    
    /// <summary>
    /// Enables or disables the button and its scale effect. For a toggle it sets the checked value
    /// to bEnable, not the toggle's enabled flag.
    /// </summary>
    public static void EnableCheckbox(GameObject go, bool bEnable)
    {
        UIButton button = go.GetComponent<UIButton>();
        if (button)
        {
            button.enabled = bEnable;
        }

        UIToggle toggle = go.GetComponent<UIToggle>();
        if (toggle)
        {
            toggle.value = bEnable;
        }

        UIButtonScale btnScale = go.GetComponent<UIButtonScale>();
        if (btnScale)
        {
            btnScale.enabled = bEnable;
        }
    }

    /// <summary>
    /// A UIButton takes precedence over a UIToggle. An object with neither reports false.
    /// </summary>
    public static bool IsCheckboxEnable(GameObject go)
    {
        UIButton button = go.GetComponent<UIButton>();
        if (button)
        {
            return button.enabled;
        }

        UIToggle toggle = go.GetComponent<UIToggle>();
        if (toggle)
        {
            return toggle.enabled;
        }

        return false;
    }

    public static void SetBoxColliderEnable(GameObject go, bool enable)
    {
        BoxCollider box = go.GetComponent<BoxCollider>();
        if (box != null)
        {
            box.enabled = enable;
        }
    }

    /// <summary>
    /// Uses UIButton.isEnabled, unlike EnableCheckbox, which sets the component's enabled flag.
    /// </summary>
    public static void EnableButton(GameObject go, bool bEnable)
    {
        UIButton button = go.GetComponent<UIButton>();
        if (button != null)
        {
            button.isEnabled = bEnable;
        }
    }

    /// <summary>
    /// Maps child, found under parent, onto the object at the same relative path under go. When go
    /// is parent itself, child is returned directly.
    /// </summary>
    public static GameObject GetRelativePathGameObject(GameObject go, GameObject parent, GameObject child)
    {
        if (go == parent)
        {
            return child;
        }
        else
        {
            return go.transform.Find(Utils.GetRelativePath(parent, child)).gameObject;
        }
    }

    /// <summary>
    /// Returns the existing component of type T or adds a new one, so a second call never adds a
    /// duplicate.
    /// </summary>
    public static T AddComponentIfNotExist<T>(GameObject go) where T : UnityEngine.Component
    {
        T component = go.GetComponent<T>();
        if (component == null)
        {
            component = go.AddComponent<T>();
        }

        return component;
    }

    /// <summary>
    /// Returns without changes when holeId has no HoleCfg entry. The mask keeps its z and takes the
    /// configured x and y.
    /// </summary>
    public static void SetHole(GHole gHole, int holeId)
    {
        var data = cfg.HoleCfg.Get(holeId);
        if (data == null) return;
        
        Vector3 showPos = gHole.m_hole_mask.transform.localPosition;
        showPos.x = data.x;
        showPos.y = data.y;
        gHole.m_hole_mask.transform.localPosition = showPos;
        
        UIHoleSprite us = gHole.m_hole_mask.GetComponent<UIHoleSprite>();
        // The mask is 20 units larger than the configured size in each dimension.
        us.width = data.width + 20;
        us.height = data.height + 20;
        
        TweenPosition fxTween = gHole.m_arrow.GetComponent<TweenPosition>();
        // arrowOrien 0 hides the arrow; 1 to 4 show it. Any other value leaves its active state
        // and position as they were.
        if (data.arrowOrien >= 1 && data.arrowOrien <= 4) gHole.m_arrow.SetActive(true);
        switch (data.arrowOrien)
        {
            case 0:
                gHole.m_arrow.SetActive(false);
                break;
            case 1:
                // The arrow sits outside the hole's edge by half the size plus arrowDis. Example:
                // height 100 and arrowDis 30 put it 80 above the mask centre, with a world
                // rotation of -90 degrees.
                gHole.m_arrow.transform.localPosition = showPos + new Vector3(0, data.height * 0.5f + data.arrowDis, 0);
                gHole.m_arrow.transform.rotation = Quaternion.Euler(0, 0, -90);
                break;
            case 2:
                gHole.m_arrow.transform.localPosition = showPos + new Vector3(0, -data.height * 0.5f - data.arrowDis, 0);
                gHole.m_arrow.transform.rotation = Quaternion.Euler(0, 0, 90);
                break;
            case 3:
                gHole.m_arrow.transform.localPosition = showPos + new Vector3(-data.width * 0.5f - data.arrowDis, 0, 0);
                gHole.m_arrow.transform.rotation = Quaternion.Euler(0, 0, 0);
                break;
            case 4:
                gHole.m_arrow.transform.localPosition = showPos + new Vector3(data.width * 0.5f + data.arrowDis, 0, 0);
                gHole.m_arrow.transform.rotation = Quaternion.Euler(0, 0, 180);
                break;
        }
        
        // The tween swings the arrow by arrowLoopDis either way along the axis it points on,
        // centred on the position set above. For orientation 0, from and to are left unchanged.
        Vector3 center = gHole.m_arrow.transform.localPosition;
        switch (data.arrowOrien)
        {
            case 1:
            case 2:
                fxTween.from = center + new Vector3(0, -data.arrowLoopDis, 0);
                fxTween.to = center + new Vector3(0, data.arrowLoopDis, 0);
                break;
            case 3:
            case 4:
                fxTween.from = center + new Vector3(-data.arrowLoopDis, 0, 0);
                fxTween.to = center + new Vector3(data.arrowLoopDis, 0, 0);
                break;
        }
        
        UIDock dock = null;
        // A UIDock is created only for nonzero dock values. A value above 8 gets the component
        // without a side being set.
        if (data.dock != 0)
            dock = Utils.AddComponentIfNotExist<UIDock>(gHole.gameObject);
        switch (data.dock)
        {
            case 0:
                // Dock 0 removes any UIDock and puts the hole object back at the origin.
                GameObject.DestroyImmediate(gHole.gameObject.GetComponent<UIDock>());
                gHole.gameObject.transform.localPosition = Vector3.zero;
                break;
            case 1: 
                dock.dockSide = UIDock.Side.Top; 
                break; 		
            case 2:
                dock.dockSide = UIDock.Side.Bottom; 
                break; 
            case 3:
                dock.dockSide = UIDock.Side.Left; 	
                break;  
            case 4:
                dock.dockSide = UIDock.Side.Right;
                break;
            case 5:
                dock.dockSide = UIDock.Side.TopLeft;
                break;
            case 6:
                dock.dockSide = UIDock.Side.BottomLeft;
                break;
            case 7:
                dock.dockSide = UIDock.Side.TopRight;
                break;
            case 8:
                dock.dockSide = UIDock.Side.BottomRight;
                break;
        }
        
        // The rotater is found by name on each call. Nothing happens if it or its CameraRotate
        // component is absent. The config's rotateX and rotateZ become the camera target.
        GameObject mainCameraRotater = GameObject.Find("camera_rotater");
        if (mainCameraRotater != null)
        {
            CameraRotate cr = mainCameraRotater.GetComponent<CameraRotate>();
            if (!cr) return;
            cr.SetTarget(new Vector3((float)data.rotateX, 0, (float)data.rotateZ));
        }            
    }
    
    /// <summary>
    /// Returns the camera target to zero and unlocks rotation, reversing SetHole's camera step.
    /// </summary>
    public static void ReleaseHole()
    {
        GameObject mainCameraRotater = GameObject.Find("camera_rotater");
        if (mainCameraRotater != null)
        {
            CameraRotate cr = mainCameraRotater.GetComponent<CameraRotate>();
            if (!cr) return;
            cr.SetTarget(Vector3.zero);
            cr.UnlockRotate();
        }
    }

    /// <summary>
    /// Same name lookup as SetHole. Does nothing when the rotater or its component is absent.
    /// </summary>
    public static void LockMainSceneRotate()
    {
        GameObject mainCameraRotater = GameObject.Find("camera_rotater");
        if (mainCameraRotater != null)
        {
            CameraRotate cr = mainCameraRotater.GetComponent<CameraRotate>();
            if (!cr) return;
            cr.LockRotate();
        }
    }

    public static void UnlockMainSceneRotate()
    {
        GameObject mainCameraRotater = GameObject.Find("camera_rotater");
        if (mainCameraRotater != null)
        {
            CameraRotate cr = mainCameraRotater.GetComponent<CameraRotate>();
            if (!cr) return;
            cr.UnlockRotate();
        }
    }

}
