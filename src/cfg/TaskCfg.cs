namespace cfg
{
/// <summary>
/// Task table. Each row is one level of a task: rows sharing a flag form one chain ordered by
/// level, and type is one of TaskType.
/// </summary>
public class TaskCfg
{
	public const string Path = "cfg.TaskCfg.oc";
	public int id;
	public string name;
	public string desc;
	public int type;
	public int flag;
	public int level;
	public int dest;
	public int destParam;
	public int dropId;
	/// <summary>
	/// Reads id, name, desc, type, flag, level, dest, destParam, dropId in that order.
	/// </summary>
	public TaskCfg(Share.Octets oc)
	{
		id = oc.pop_int();
		name = oc.pop_string();
		desc = oc.pop_string();
		type = oc.pop_int();
		flag = oc.pop_int();
		level = oc.pop_int();
		dest = oc.pop_int();
		destParam = oc.pop_int();
		dropId = oc.pop_int();
	}

	private static System.Collections.Generic.Dictionary<int, TaskCfg> all = null;

	/// <summary>
	/// Each call replaces the table. A repeated id makes Dictionary.Add throw, leaving the table
	/// half filled.
	/// </summary>
	public static void Load(byte[] bytes)
	{
		Share.Octets oc = new Share.Octets(bytes, bytes.Length);
		all = new System.Collections.Generic.Dictionary<int, TaskCfg>();
		while(!oc.is_empty())
		{
            TaskCfg d = new TaskCfg(oc);
			all.Add(d.id, d);
		}
	}

    /// <summary>
    /// Returns null for an unknown id, and throws before Load while all is still null.
    /// </summary>
    public static TaskCfg Get(int key)
	{
        TaskCfg ret = null;
		all.TryGetValue(key, out ret);
		return ret;
	}

    public static System.Collections.Generic.Dictionary<int, TaskCfg> GetAll()
	{
		return all;
	}

}
}
