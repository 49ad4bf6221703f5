/*
 * Carries fuzuId and two strings, winJuntuan then loseJuntuan. The two strings are told apart only
 * by position, so unmarshal must read them in the order marshal writes them.
 */
using System.Net.Sockets;
using Share;
namespace juntuan.msg
{
	public class SJuntuanzhanFenzuResult : Net.Message
	{
		public delegate void Handler(SJuntuanzhanFenzuResult msg);
		public static Handler handler;

		public int fuzuId;
		/// <summary>
		/// Initialised to string.Empty, so a message built without setting these carries empty
		/// strings rather than null.
		/// </summary>
		public string winJuntuan = string.Empty;
		public string loseJuntuan = string.Empty;

		public SJuntuanzhanFenzuResult ()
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
			return 1024 * 1024 * 25 + 51;
		}

		public override Octets marshal (Octets oc)
		{
			oc.push(fuzuId);
			oc.push(winJuntuan);
			oc.push(loseJuntuan);
			return oc;
		}

		public override Octets unmarshal (Octets oc)
		{
			fuzuId = oc.pop_int();
			winJuntuan = oc.pop_string();
			loseJuntuan = oc.pop_string();
			return oc;
		}
	}
}
