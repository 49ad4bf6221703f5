/*
 * Carries a junTuan snapshot as flat fields plus four collections, and converts it to and from an
 * Octets buffer. marshal writes the scalars, then each collection as a count followed by its
 * entries, then autoApply. unmarshal reads back in exactly that order, so the two methods must
 * change together. Once decoded, handle passes the message to the static handler if one is set.
 */
using System;
using System.Net.Sockets;
using System.Collections.Generic;
using Share;
namespace juntuan.msg
{
	public class SJunTuanInfo : Net.Message
	{
		public delegate void Handler(SJunTuanInfo msg);
		/// <summary>
		/// Static, so one callback is shared by every SJunTuanInfo and assigning it replaces the
		/// previous one; while it is null, handle does nothing.
		/// </summary>
		public static Handler handler;

		public int tuanZhangLevel;
		public int job;
		public int memberSize;
		public int wuzi;
		public int rank;
		public int zhanli;
		public bool autoApply;
		public string tuanZhangName = string.Empty;
		public string name = string.Empty;
		public string gonggao = string.Empty;
		public HashSet<long> applies = new HashSet<long>();
		public Dictionary<int, JunTuanKeJi> keji = new Dictionary<int, JunTuanKeJi>();
		public HashSet<string> appliedJunTuan = new HashSet<string>();
		public Dictionary<int, FuliInfo> fuliInfo = new Dictionary<int, FuliInfo>();

		public SJunTuanInfo ()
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
			// 25 * 1048576 + 0 = 26214400; the other messages in this namespace use the same 25 *
			// 1048576 base and differ only in the added offset.
			return 1024 * 1024 * 25 + 0;
		}

		public override Octets marshal (Octets oc)
		{
			// The wire order is not the declaration order: tuanZhangName goes first, and autoApply
			// goes last after the collections.
			oc.push(tuanZhangName);
			oc.push(tuanZhangLevel);
			oc.push(job);
			oc.push(name);
			oc.push(memberSize);
			oc.push(gonggao);
			oc.push(wuzi);
			oc.push(rank);
			oc.push(zhanli);
			{
				// Each collection is prefixed with its Count so unmarshal knows how many entries
				// follow; an empty set writes just 0.
				oc.push(applies.Count);
				foreach (var _v_ in applies) {
					oc.push(_v_);
				}
			}
			{
				oc.push(keji.Count);
				foreach (var _v_ in keji) {
					oc.push(_v_.Key);
					oc.push(_v_.Value);
				}
			}
			{
				oc.push(appliedJunTuan.Count);
				foreach (var _v_ in appliedJunTuan) {
					oc.push(_v_);
				}
			}
			{
				oc.push(fuliInfo.Count);
				foreach (var _v_ in fuliInfo) {
					oc.push(_v_.Key);
					oc.push(_v_.Value);
				}
			}
			oc.push(autoApply);
			return oc;
		}

		public override Octets unmarshal (Octets oc)
		{
			tuanZhangName = oc.pop_string();
			tuanZhangLevel = oc.pop_int();
			job = oc.pop_int();
			name = oc.pop_string();
			memberSize = oc.pop_int();
			gonggao = oc.pop_string();
			wuzi = oc.pop_int();
			rank = oc.pop_int();
			zhanli = oc.pop_int();
			// n is read once from the count prefix. Entries are added to the existing collections
			// without clearing them first, and HashSet.Add skips a repeated value silently.
			for (int i = 0, n = oc.pop_int(); i < n; ++i) {
				long _v_;
				_v_ = oc.pop_long();
				applies.Add(_v_);
			}
			for (int i = 0, n = oc.pop_int(); i < n; ++i) {
				int _k_;
				JunTuanKeJi _v_;
				_k_ = oc.pop_int();
				// A fresh JunTuanKeJi is created for each entry and filled in place by oc.pop.
				_v_ = new JunTuanKeJi();
				oc.pop(_v_);
				// Dictionary.Add throws ArgumentException if the same key arrives twice.
				keji.Add(_k_, _v_);
			}
			for (int i = 0, n = oc.pop_int(); i < n; ++i) {
				string _v_;
				_v_ = oc.pop_string();
				appliedJunTuan.Add(_v_);
			}
			for (int i = 0, n = oc.pop_int(); i < n; ++i) {
				int _k_;
				FuliInfo _v_;
				_k_ = oc.pop_int();
				_v_ = new FuliInfo();
				oc.pop(_v_);
				fuliInfo.Add(_k_, _v_);
			}
			autoApply = oc.pop_bool();
			return oc;
		}
	}
}
