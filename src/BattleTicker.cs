/*
 * Each frame it advances the battle in a fixed order: BattleMgr, then ArmyMgr, then ArrowRenderer.
 */
using UnityEngine;

public class BattleTicker : MonoBehaviour
{

    void Update()
    {
        //计算战场逻辑Ticker
        Singleton<BattleMgr>.Instance.Tick();

        Singleton<ArmyMgr>.Instance.Tick();

        Singleton<ArrowRenderer>.Instance.Tick();
    }
}
