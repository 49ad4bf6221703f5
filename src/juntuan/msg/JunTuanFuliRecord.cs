/*
 * Serializable pair of a role name and a welfare id, written name first and read back in that
 * order.
 */
using Share;
using Net;
namespace juntuan.msg
{
	/**
	* 军团福利的领取记录
	*/
	public class JunTuanFuliRecord : Share.Marshal
	{
		/** 角色名字 */
		public string name = string.Empty;
		/** 福利id */
		public int id;
		public Octets marshal(Octets oc)
		{
			oc.push(this.name);
			oc.push(this.id);
			return oc;
		}

		public Octets unmarshal(Octets oc)
		{
			this.name = oc.pop_string ();
			this.id = oc.pop_int ();
			return oc;
		}
	}
}
