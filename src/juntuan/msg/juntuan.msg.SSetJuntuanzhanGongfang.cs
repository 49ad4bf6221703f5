/*
 * Carries a result code, a roleId and a gongfang int, written in that order, and forwards the
 * decoded message to the static handler if one is set.
 */
using System.Net.Sockets;
using Share;
namespace juntuan.msg
{
	public class SSetJuntuanzhanGongfang : Net.Message
	{
		public delegate void Handler(SSetJuntuanzhanGongfang msg);
		public static Handler handler;

		/// <summary>
		/// These are the codes 0 to 4 for resultCode; unmarshal does not check the int it reads
		/// against them.
		/// </summary>
		public const int SUCCESS = 0;
		public const int REACH_MAX = 1;
		public const int GONG_MAX = 2;
		public const int FANG_MAX = 3;
		public const int ERROR = 4;
		public int resultCode;
		public long roleId;
		public int gongfang;

		public SSetJuntuanzhanGongfang ()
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
			// 25 * 1048576 + 55 = 26214455.
			return 1024 * 1024 * 25 + 55;
		}

		public override Octets marshal (Octets oc)
		{
			oc.push(resultCode);
			oc.push(roleId);
			oc.push(gongfang);
			return oc;
		}

		public override Octets unmarshal (Octets oc)
		{
			resultCode = oc.pop_int();
			roleId = oc.pop_long();
			gongfang = oc.pop_int();
			return oc;
		}
	}
}
