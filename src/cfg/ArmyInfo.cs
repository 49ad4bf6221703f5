/*
 * Reads one army's type id and then its position from an Octets stream.
 */
namespace cfg
{
public class ArmyInfo
{
    public ArmyInfo (Share.Octets oc)
    {
        armyId = oc.pop_int();
        armyPos = oc.pop_int();
    }
    public int armyId;// 兵种 ID
    public int armyPos;// 兵种位置
};
}
