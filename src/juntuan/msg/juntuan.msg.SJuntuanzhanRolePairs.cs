/*
 * Carries fenzuId and a map from one long role id to another, written as a count followed by
 * key-value pairs. The decoded message is passed to the static handler if one is set.
 */
using System;
using System.Net.Sockets;
using System.Collections.Generic;
using Share;
namespace juntuan.msg
{
	public class SJuntuanzhanRolePairs : Net.Message
	{
		public delegate void Handler(SJuntuanzhanRolePairs msg);
		public static Handler handler;

		public int fenzuId;
		public Dictionary<long, long> rolePairs = new Dictionary<long, long>();

		public SJuntuanzhanRolePairs ()
		{
		}

		public override void handle ()
		{
			if (null != handler) {
				handler (this);
			}
		}

		public override int getType ()
		{
			return 1024 * 1024 * 25 + 64;
		}

		public override Octets marshal (Octets oc)
		{
			oc.push(fenzuId);
			{
				// The count comes first so unmarshal knows how many pairs follow; each pair is two
				// longs, key then value.
				oc.push(rolePairs.Count);
				foreach (var _v_ in rolePairs) {
					oc.push(_v_.Key);
					oc.push(_v_.Value);
				}
			}
			return oc;
		}

		public override Octets unmarshal (Octets oc)
		{
			fenzuId = oc.pop_int();
			for (int i = 0, n = oc.pop_int(); i < n; ++i) {
				long _k_;
				long _v_;
				_k_ = oc.pop_long();
				_v_ = oc.pop_long();
				// Pairs are added to whatever rolePairs already holds, and Dictionary.Add throws
				// ArgumentException on a repeated key.
				rolePairs.Add(_k_, _v_);
			}
			return oc;
		}
	}
}
