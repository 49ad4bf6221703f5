namespace cfg
{
/// <summary>
/// Drop table keyed by id. A row holds the fixed drops, the links to DropItemDetailCfg with their
/// probabilities out of 10000, how many times the detail part drops, and the random card flag.
/// </summary>
public class DropItemCfg
{
	public const string Path = "cfg.DropItemCfg.oc";
	public int id;
	public System.Collections.Generic.List<FixDrop> fixDrops = new System.Collections.Generic.List<FixDrop>();
	public bool relation;
	public int dropNum;
	public System.Collections.Generic.List<DropDetailInfo> detailIds = new System.Collections.Generic.List<DropDetailInfo>();
	public bool ifDropRandomCard;
	public int randomCardColor;
	/// <summary>
	/// Reads id, the count-prefixed fixDrops, relation, dropNum, the count-prefixed detailIds,
	/// ifDropRandomCard, then randomCardColor.
	/// </summary>
	public DropItemCfg(Share.Octets oc)
	{
		id = oc.pop_int();
		{int _n = oc.pop_int(); for (int _i = 0; _i < _n; ++_i) { FixDrop _v_; _v_  = new FixDrop(oc); fixDrops.Add(_v_); }}
		relation = oc.pop_boolean();
		dropNum = oc.pop_int();
		{int _n = oc.pop_int(); for (int _i = 0; _i < _n; ++_i) { DropDetailInfo _v_; _v_  = new DropDetailInfo(oc); detailIds.Add(_v_); }}
		ifDropRandomCard = oc.pop_boolean();
		randomCardColor = oc.pop_int();
	}

	private static System.Collections.Generic.Dictionary<int, DropItemCfg> all = null;

	/// <summary>
	/// Replaces the table. A repeated id makes Dictionary.Add throw, which leaves it partly filled.
	/// </summary>
	public static void Load(byte[] bytes)
	{
		Share.Octets oc = new Share.Octets(bytes, bytes.Length);
		all = new System.Collections.Generic.Dictionary<int, DropItemCfg>();
		while(!oc.is_empty())
		{
            DropItemCfg d = new DropItemCfg(oc);
			all.Add(d.id, d);
		}
	}

    /// <summary>
    /// Returns null for an unknown id. Calling this before Load throws, because the dictionary is
    /// still null.
    /// </summary>
    public static DropItemCfg Get(int key)
	{
        DropItemCfg ret = null;
		all.TryGetValue(key, out ret);
		return ret;
	}

    public static System.Collections.Generic.Dictionary<int, DropItemCfg> GetAll()
	{
		return all;
	}

}
}
