/*
 * Carries no fields, so marshal and unmarshal leave the buffer untouched. Only the type number, 25
 * * 1048576 + 4 = 26214404, sets this message apart.
 */
using System.Net.Sockets;
using Share;
namespace juntuan.msg
{
	public class SQuitJunTuan : Net.Message
	{
		public delegate void Handler(SQuitJunTuan msg);
		public static Handler handler;


		public SQuitJunTuan ()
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
			return 1024 * 1024 * 25 + 4;
		}

		public override Octets marshal (Octets oc)
		{
			return oc;
		}

		public override Octets unmarshal (Octets oc)
		{
			return oc;
		}
	}
}
