/*
 * Orders army ids by the z position of the armies fetched from ArmyMgr, and whether BattleMgr
 * reports IsAttacker sets the sort direction.
 */
using System.Collections.Generic;

public sealed class BannerDepthCompare : IComparer<int> {
    public int Compare(int x, int y) {
        Army armyX = Singleton<ArmyMgr>.Instance.Get(x);
        Army armyY = Singleton<ArmyMgr>.Instance.Get(y);

        // For the attacker, larger z sorts first, so z 5 comes before z 2. Otherwise smaller z
        // comes first, and equal z returns 0.
        if (Singleton<BattleMgr>.Instance.IsAttacker) {
            if (armyX.position.z < armyY.position.z) {
                return 1;
            } else if (armyX.position.z > armyY.position.z) {
                return -1;
            } else {
                return 0;
            }
        } else {
            if (armyX.position.z > armyY.position.z) {
                return 1;
            } else if (armyX.position.z < armyY.position.z) {
                return -1;
            } else {
                return 0;
            }
        }
    }
}
