/*
 * Carries a single result code as an int, and hands the decoded message to the static handler if
 * one is set.
 */
using System.Net.Sockets;
using Share;
namespace juntuan.msg
{
	public class SJuntuanzhanBaoming : Net.Message
	{
		public delegate void Handler(SJuntuanzhanBaoming msg);
		public static Handler handler;

		/// <summary>
		/// These are the codes 0 to 4 for resultCode; unmarshal stores whatever int arrives without
		/// checking it against them.
		/// </summary>
		public const int SUCCESS = 0;
		public const int NOT_BAOMING_TIME = 1;
		public const int BAOMING_BEFORE = 2;
		public const int NOT_TUANZHANG = 3;
		public const int OTHER = 4;
		public int resultCode;

		public SJuntuanzhanBaoming ()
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
			return 1024 * 1024 * 25 + 48;
		}

		public override Octets marshal (Octets oc)
		{
			oc.push(resultCode);
			return oc;
		}

		public override Octets unmarshal (Octets oc)
		{
			resultCode = oc.pop_int();
			return oc;
		}
	}
}
