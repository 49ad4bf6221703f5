/*
 * Serialises an id and a list of string parameters through Marshal, written as an int, a count and
 * then each string. SNotification embeds it as its whole payload.
 */
using System;
using System.Net.Sockets;
using System.Collections.Generic;
using Share;
namespace notification.msg
{
	public class Notification : Marshal
	{
		public int id;
		public List<string> paramsList = new List<string>();

		public Notification ()
		{
		}

		public Octets marshal (Octets oc)
		{
			oc.push(id);
			{
				oc.push(paramsList.Count);
				foreach (var _v_ in paramsList) {
					oc.push(_v_);
				}
			}
			return oc;
		}

		public Octets unmarshal (Octets oc)
		{
			id = oc.pop_int();
			// Strings are appended in wire order to the existing paramsList, which is not cleared
			// first.
			for (int i = 0, n = oc.pop_int(); i < n; ++i) {
				string _v_;
				_v_ = oc.pop_string();
				paramsList.Add(_v_);
			}
			return oc;
		}
	}
}
