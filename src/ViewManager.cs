/*
 * Keeps one live instance per UI view type: on first use the prefab is loaded from Resources and
 * cached in a five-entry LRU, and later calls reuse the cached view. Show and hide requests update
 * a visibility set first, then forward to the view's DoShow or DoHide. ShowChildView records
 * parent and child on a show chain, and hiding the top of that chain shows the entry beneath it
 * again. Init also installs the eviction hook that keeps visible or chained views in the cache.
 * Per-type show and hide delegates fire only when OnShowEvent or OnHideEvent is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class ViewManager
{
    public const string        VIEW_ASSET_PATH          = "res/ui";
    public const string        VIEW_PREFAB_PATH         = "UI";
    public const string        ATLAS_PREFAB_PATH        = "atlas";

    /// <summary>
    /// Size of m_views. OnCacheOverflow is registered in Init as its removal callback and can
    /// refuse to drop an entry.
    /// </summary>
    public const int           VIEW_CACHE_CAPACITY       = 5;

    /// <summary>
    /// Carries the arguments of a show or prepare request through Load, so a freshly created view
    /// gets the same call a cached one would have received.
    /// </summary>
    sealed class LoadContext
    {
        public Type             childView;
        public int              showLayer;
        public Type             viewType;
        public object           param;
        public bool             modal;
        /// <summary>
        /// Chooses which View entry point Load calls after instantiating: DoShow or DoPrepare.
        /// </summary>
        public enum Aim
        {
            show,
            prepare
        }
        public Aim aim;

        public LoadContext(Type childView, int showLayer, Type viewType, object param, bool modal)
        {
            this.childView = childView;
            this.showLayer = showLayer;
            this.viewType = viewType;
            this.param = param;
            this.modal = modal;
            aim = Aim.show;
        }
        public LoadContext(int showLayer, Type viewType, object param, bool modal)
        {
            this.showLayer = showLayer;
            this.viewType = viewType;
            this.param = param;
            this.modal = modal;
            aim = Aim.show;
        }
        /// <summary>
        /// Stores only the parameter; Load receives the view type as a separate argument.
        /// </summary>
        public LoadContext(Type viewType, object parem)
        {
            this.param = parem;
            aim = Aim.prepare;
        }
    };    
    
    
    // views cache    
    private readonly LRU<Type, View>    m_views                 = new LRU<Type, View>(VIEW_CACHE_CAPACITY);
    
    // show chain for hide back
    private readonly List<Type>               ShowChains             = new List<Type>();
    
    /// <summary>
    /// Types that have been requested shown and not hidden since. A type is added before any
    /// loading, so IsShow is already true when ShowView returns.
    /// </summary>
    private readonly HashSet<Type>      m_loading               = new HashSet<Type>();
    private readonly HashSet<Type>      m_visible               = new HashSet<Type>();
    
    private UIRoot              m_uiRoot;
    private UICamera            m_uiCamera;
    private UIPanel             m_uiPanel;

    private Utils.TypeDelegate mOnShowEvent;
    private Utils.TypeDelegate mOnHideEvent;
    private readonly Dictionary<Type, Utils.TypeDelegate> mDicOnShowEvent = new Dictionary<Type, Utils.TypeDelegate>();
    private readonly Dictionary<Type, Utils.TypeDelegate> mDicOnHideEvent = new Dictionary<Type, Utils.TypeDelegate>();
    
    private ViewManager() { }
    
    /// <summary>
    /// The single instance is created eagerly, and the private constructor blocks any other
    /// instance.
    /// </summary>
    public static ViewManager Ins = new ViewManager();

    public static ViewManager GetInstance()
    {
        return Ins;
    }
    
    /// <summary>
    /// Takes the first UIRoot, UICamera and UIPanel found under root; the accessors below return
    /// these.
    /// </summary>
    public void Init(GameObject root)
    {
        m_uiRoot = root.GetComponentInChildren<UIRoot>();
        m_uiCamera = root.GetComponentInChildren<UICamera>();
        m_uiPanel = root.GetComponentInChildren<UIPanel>();
        // Keeps the UI root alive across scene loads.
        GameObject.DontDestroyOnLoad(m_uiRoot);
        
        m_views.onRemoveEntry = OnCacheOverflow;
    }
    
    public UICamera uiCamera
    {
        get { return m_uiCamera; }
    }
    public UIRoot uiRoot
    {
        get {return m_uiRoot; }
    }
    public UIPanel uiPanel
    {
        get {return m_uiPanel; }
    }    
    
    public void addView(View view)
    {
        // Keyed by runtime type, so a second view of the same type takes the place of the first in
        // the cache.
        m_views.Set(view.GetType(), view);
    }
    
    /// <summary>
    /// Looks only in the cache and never loads; use ShowView or Prepare to create the view.
    /// </summary>
    public T GetView<T>() where T:View
    {
        Type viewType = typeof(T);
        View view;
        m_views.TryGetValue(viewType, out view);
        return (T)view;
    }

    /// <summary>
    /// A cached view is prepared at once; otherwise Load builds it and calls DoPrepare on the new
    /// instance.
    /// </summary>
    public void Prepare<T>(object param = null) where T:View
    {
        Type viewType = typeof(T);
        View view = null;
        if (m_views.TryGetValue(viewType, out view))
        {
            view.DoPrepare(param);
        }
        else
        {
            Load(viewType, new LoadContext(viewType, param));
        }
    }

    public bool IsShow<T>()
    {
        Type viewType = typeof(T);
        return m_visible.Contains(viewType);
    }
    public bool IsShow(Type viewType)
    {
        return m_visible.Contains(viewType);
    }

    /// <summary>
    /// Polls once per frame until the type leaves m_visible; if it is already hidden, the coroutine
    /// ends on its first step.
    /// </summary>
    public Coroutine WaitHide(Type viewType)
    {
        return Utils.StartConroutine(DoWaitHide(viewType));
    }

    IEnumerator DoWaitHide(Type viewType)
    {        
        while(IsShow(viewType))
            yield return null;
    }

    public Coroutine WaitShow(Type viewType)
    {
        return Utils.StartConroutine(DoWaitShow(viewType));
    }

    IEnumerator DoWaitShow(Type viewType)
    {        
        while (!IsShow(viewType))
            yield return null;
    }
    
    /// <summary>
    /// Shared by every show path. childView is non-null only when HideView shows a parent again,
    /// and tells the view which child just closed.
    /// </summary>
    private void DoShowView(Type viewType, Type childView, int layer = -1, object param = null, bool modal = false)
    {   
        m_visible.Add(viewType);
        
        View view = null;
        if (!m_views.TryGetValue(viewType, out view))
        {
            Load(viewType, new LoadContext(childView, layer, viewType, param, modal));
        }
        else
        {
            view.DoShow(childView, layer, param, modal);
        }
    }
    
    public void ShowView<T>(int layer = -1, object param = null, bool modal = false) where T:View
    {
        Type viewType = typeof(T);
        DoShowView(viewType, null, layer, param, modal);
    }
    
    public void ShowView(Type viewType, int layer = -1, object param = null, bool modal = false)
    {
        DoShowView(viewType, null, layer, param, modal);
    }
	// showmodal View
	public void ShowModalView<T>(int layer = -1, object param = null) where T:View
	{
	    this.ShowView<T>(layer, param, true);
	}
    
    /// <summary>
    /// Example: with an empty chain, ShowChildView&lt;B&gt;(A) hides A with B as its child, the
    /// chain becomes [A, B], and B is shown. HideView(B) later pops B and shows A again. Requests
    /// where the child is the parent, or is already visible, return with nothing changed.
    /// </summary>
    public void ShowChildView<T>(Type parentType, int layer = -1, object param = null, bool modal = false) where T:View
    {
        Type childType = typeof(T);
        if (parentType == childType)
        {
            return;
        }
        if (IsShow(childType))
        {
            return;
        }
        DoHideView(parentType ,childType);
        // Avoids pushing the parent twice when nesting: calling ShowChildView<C>(B) on [A, B]
        // gives [A, B, C].
        if (ShowChains.Count == 0 || ShowChains[ShowChains.Count - 1] != parentType)
        {
            ShowChains.Add(parentType);
        }
        
        ShowChains.Add(childType);

        DoShowView(childType, null, layer, param, modal);
    }
    
    public void HideView<T>() where T:View
    {
        Type viewType = typeof(T);
        HideView(viewType);
    }
    
    private void DoHideView(Type viewType, Type childView)
    {
        m_visible.Remove(viewType);
        View view = null;
        if (m_views.TryGetValue(viewType, out view))
        {
            view.DoHide(childView);
        }
    }
    
    /// <summary>
    /// Only a view on top of the chain triggers a reshow. Hiding a view deeper in the chain leaves
    /// the chain unchanged.
    /// </summary>
    public void HideView(Type viewType)
    {
        DoHideView(viewType, null);
        if (ShowChains.Count > 0 && ShowChains[ShowChains.Count - 1] == viewType)
        {
            ShowChains.RemoveAt(ShowChains.Count - 1);
            if (ShowChains.Count > 0)
            {
                // The previous view comes back with the default layer -1, no param and not modal,
                // and learns from viewType which child closed.
                DoShowView(ShowChains[ShowChains.Count - 1], viewType);
            }
        }
    }

    public void ClearShowChains()
    {
        ShowChains.Clear();
    }

    public void PushInShowChain(Type type)
    {
        ShowChains.Add(type);
    }

    /// <summary>
    /// The chain is cleared first so the HideView calls below show nothing again. m_visible is
    /// copied because HideView removes from it during the loop.
    /// </summary>
    public void HideAll()
    {
        ShowChains.Clear();
        if (m_visible.Count > 0)
        {
            List<Type> keyList = new List<Type>(m_visible.Count);
            foreach (Type key in m_visible)
            {
                keyList.Add(key);
            }
            
            foreach (Type key in keyList)
            {
                this.HideView(key);
            }
        }
    }
    
    public void Destroy<T>()
    {
        Type vewType = typeof(T);
        Destroy(vewType);
    }
    
    public void Destroy(Type viewType)
    {
        View view;
        m_views.TryGetValue(viewType, out view);
        // UnityEngine.Object's bool conversion is false both for null and for an already destroyed
        // object.
        if (view)
        {
            view.DoDestroy();
            m_views.Remove(viewType);
        }
        
        // Runs even when nothing was cached, so the type no longer reports as shown.
        m_visible.Remove(viewType);
        Resources.UnloadUnusedAssets();
    }
    
    /// <summary>
    /// Clears the per-type event tables, but the global delegates added through
    /// AddOnShowEvent(func) and AddOnHideEvent(func) are kept.
    /// </summary>
    public void DestroyAll()
    {
        ShowChains.Clear();
        List<View> views = m_views.GetValues();
        foreach (View view in views)
        {
            view.DoDestroy();
        }
        m_views.Clear();
        m_visible.Clear();
        m_loading.Clear();
        
        mDicOnShowEvent.Clear();
        mDicOnHideEvent.Clear();

        Resources.UnloadUnusedAssets();
    }
    public void AddOnShowEvent(Utils.TypeDelegate func)
    {
        mOnShowEvent += func;
    }
    public void RemoveOnShowEvent(Utils.TypeDelegate func)
    {
        mOnShowEvent -= func;
    }
    public void AddOnHideEvent(Utils.TypeDelegate func)
    {
        mOnHideEvent += func;
    }
    public void RemoveOnHideEvent(Utils.TypeDelegate func)
    {
        mOnHideEvent -= func;
    }
    
    /// <summary>
    /// On the first add for a type, the entry is seeded with the current global delegate. Global
    /// handlers registered before that point also fire for this type; ones added later do not.
    /// </summary>
    public void AddOnShowEvent<T>(Utils.TypeDelegate func) where T : View
    {
        Type myType = typeof(T);
        if (!mDicOnShowEvent.ContainsKey(myType))
        {
            mDicOnShowEvent[myType] = mOnShowEvent;
        }
        mDicOnShowEvent[myType] += func;
    }
    public void AddOnHideEvent<T>(Utils.TypeDelegate func) where T : View
    {
        Type myType = typeof(T);
        if (!mDicOnHideEvent.ContainsKey(myType))
        {
            mDicOnHideEvent[myType] = mOnHideEvent;
        }
        mDicOnHideEvent[myType] += func;
    }
    public void RemoveOnShowEvent(Type viewType, Utils.TypeDelegate func)
    {
        if (mDicOnShowEvent.ContainsKey(viewType))
        {
            mDicOnShowEvent[viewType] -= func;
        }
    }
    public void RemoveOnHideEvent(Type viewType, Utils.TypeDelegate func)
    {
        if (mDicOnHideEvent.ContainsKey(viewType))
        {
            mDicOnHideEvent[viewType] -= func;
        }
    }
    /// <summary>
    /// Invokes only the per-type entry. Global handlers reach a type only through the seeding in
    /// AddOnShowEvent&lt;T&gt;.
    /// </summary>
    public void OnShowEvent(Type viewType)
    {
        if (mDicOnShowEvent.ContainsKey(viewType) && mDicOnShowEvent[viewType] != null)
        {
            mDicOnShowEvent[viewType](viewType);
        }
    }
    public void OnHideEvent(Type viewType)
    {
        if (mDicOnHideEvent.ContainsKey(viewType) && mDicOnHideEvent[viewType] != null)
        {
            mDicOnHideEvent[viewType](viewType);
        }
    }
    
    /// <summary>
    /// The prefab path comes from the type name: a view type named LoginView loads "UI/LoginView".
    /// The prefab is instantiated, given a UIPanel if it has none and the view component added,
    /// then cached before DoShow or DoPrepare is called.
    /// </summary>
    private void Load(Type viewType, LoadContext loadContext)
    {
        string path = string.Format("{0}/{1}", VIEW_PREFAB_PATH, viewType.Name);
        GameObject view = GameObject.Instantiate(Resources.Load(path)) as GameObject;
        view.name = viewType.Name;
        Utils.AddComponentIfNotExist<UIPanel>(view);
        View typedView = view.AddComponent(viewType) as View;
        addView(typedView);
        // Load leaves the object inactive and never activates it itself.
        view.SetActive(false);
        
        switch(loadContext.aim)
        {
            case LoadContext.Aim.prepare:
                {
                    typedView.DoPrepare(loadContext.param);
                    break;
                }
            case LoadContext.Aim.show:
                {
                    typedView.DoShow(loadContext.childView, loadContext.showLayer, loadContext.param, loadContext.modal);
                    break;
                }
        }
    }

    /// <summary>
    /// Returning false keeps the entry in the cache while its view reports IsShow or its type is on
    /// the show chain, so the chain can always bring it back. Otherwise the view is destroyed and
    /// its type dropped from m_visible before the removal is allowed.
    /// </summary>
    private bool OnCacheOverflow(Type t, View v)
    {
        if (v.IsShow) return false;
        if (ShowChains.Contains(t)) return false;
        
        m_visible.Remove(t);
        v.DoDestroy();
        
        return true;
    }
    
    public UIAtlas GetAtlas(string atlasName)
    {
        // For example, atlasName "common" loads "atlas/common". The as cast gives null when the
        // asset is missing or is not a UIAtlas.
        string path = ATLAS_PREFAB_PATH + "/" + atlasName;
        return Resources.Load(path, typeof(UIAtlas)) as UIAtlas;
    }
}
