/*
 * Shows or hides five feature markers, held by index in this object's UIGameObjectList, according
 * to FunctionActivateMgr checks. updateVisible runs once in Start and again on every
 * RoleEvent.levelChanged while the component is enabled; OnEnable does not refresh the markers
 * itself. Two markers also toggle an inner hint from their own lists: duihuan from
 * ExchangeMgr.IsBrowsed and kuangshan from MineMgr.IsHintAvailable.
 */
using UnityEngine;
public class UpdateSignVisible : MonoBehaviour
{
    void Awake()
    {
    } 
    void Start()
    {           
        updateVisible();
    }
    void OnEnable()
    {
        // Subscribes in OnEnable and unsubscribes in OnDisable, so level events arrive again after a re-enable.
        RoleEvent.levelChanged += OnLevelChanged;
    }
    void OnDisable()
    {
        RoleEvent.levelChanged -= OnLevelChanged;
    }
    void updateVisible()
    {
        // The list needs entries 0 to 4; an empty or destroyed entry is skipped by the check
        // below.
        GameObject tianti = gameObject.GetComponent<UIGameObjectList>().objects[0];
        // tianti is shown if any of its three checks pass, including the same juntuan check used
        // for entry 1.
        if (tianti)
            tianti.SetActive(Singleton<FunctionActivateMgr>.Instance.CheckTiantiLimit(false) || Singleton<FunctionActivateMgr>.Instance.CheckBiwuLimit(false) || Singleton<FunctionActivateMgr>.Instance.CheckJuntuanJoinLimit(false));
        
        GameObject juntuan = gameObject.GetComponent<UIGameObjectList>().objects[1];
        if (juntuan)
            juntuan.SetActive(Singleton<FunctionActivateMgr>.Instance.CheckJuntuanJoinLimit(false));

        GameObject jianshen = gameObject.GetComponent<UIGameObjectList>().objects[3];
        if (jianshen)
            jianshen.SetActive(Singleton<FunctionActivateMgr>.Instance.CheckTrialLimit(false) || Singleton<FunctionActivateMgr>.Instance.CheckZhuanjiLimit(false));

        GameObject duihuan = gameObject.GetComponent<UIGameObjectList>().objects[2];
        if (duihuan)
        {
            bool duihuanShow = Singleton<FunctionActivateMgr>.Instance.CheckExchangeLimit(false);
            duihuan.SetActive(Singleton<FunctionActivateMgr>.Instance.CheckExchangeLimit(false));
            // The inner marker is updated only while duihuan is shown, and it stays visible until
            // the exchange has been browsed.
            if (duihuanShow)
                duihuan.GetComponent<UIGameObjectList>().objects[0].SetActive(!Singleton<ExchangeMgr>.Instance.IsBrowsed);
        }
        GameObject kuangshan = gameObject.GetComponent<UIGameObjectList>().objects[4];
        if (kuangshan)
        {
            bool kuangshanShow = Singleton<FunctionActivateMgr>.Instance.CheckMineLimit(false);
            kuangshan.SetActive(kuangshanShow);
            // Same pattern as duihuan: the inner hint follows MineMgr only while kuangshan is
            // visible.
            if (kuangshanShow)
                kuangshan.GetComponent<UIGameObjectList>().objects[0].SetActive(Singleton<MineMgr>.Instance.IsHintAvailable());
        }
    }
    void OnLevelChanged(int level)
    {
        updateVisible();
    }
}
