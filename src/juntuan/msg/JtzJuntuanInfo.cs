/*
 * Serializable legion entry: a name followed by a count-prefixed list of JtzMember entries.
 */
using System;
using System.Collections.Generic;
using Share;
using Net;
namespace juntuan.msg
{
	/**
	* 军团战中的军团信息
	*/
	public class JtzJuntuanInfo : Share.Marshal
	{
		/** 名字 */
		public string juntuanName = string.Empty;
		/** 展示角色id */
		public List<JtzMember> roles;
		public JtzJuntuanInfo()
		{
			roles = new List<JtzMember>();
		}
		public Octets marshal(Octets oc)
		{
			oc.push(this.juntuanName);
			oc.push(this.roles.Count);
			foreach (var e1 in this.roles) {
				oc.push(e1);
			}
			return oc;
		}

		public Octets unmarshal(Octets oc)
		{
			this.juntuanName = oc.pop_string ();
			// Reads the count written by marshal, then decodes that many members; a count of zero
			// or less adds none. Entries are appended to the existing list rather than replacing
			// it.
			var _sz0 = oc.pop_int ();
			for (; _sz0 > 0; _sz0--) {
				var _e1 = new JtzMember();
				oc.pop(_e1);
				this.roles.Add(_e1);
			}
			return oc;
		}
	}
}
