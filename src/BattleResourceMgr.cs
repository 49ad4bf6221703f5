/*
 * Records the names of resources loaded for a battle in a set, so each is listed once. Release
 * passes each one to LoadMgr.ReleaseResource and then empties the set.
 */
using System.Collections.Generic;

/// <summary>
/// 战场资源引用管理器，统一由此管理资源，战斗结束后统一浆资源释放(最基本是明白资源是如何加载的，以及删除情况才能由此类进行管理)
/// </summary>
public class BattleResourceMgr : Singleton<BattleResourceMgr>
{
    /** 储存加载的战斗信息 **/
    readonly HashSet<string> mSetResource = new HashSet<string>();


    public void AddResource(string resource)
    {
        mSetResource.Add(resource);
    }

    public void Release()
    {
        foreach (string resource in mSetResource)
        {
            Singleton<LoadMgr>.Instance.ReleaseResource(resource);
        }
        mSetResource.Clear();
    }
}
