/*
 * Carries fenzuId and a JtzRecord. The record is written by oc.push after the int, and unmarshal
 * pops it back into the record instance created with the message.
 */
using System.Net.Sockets;
using Share;
namespace juntuan.msg
{
	public class SJuntuanzhanRecord : Net.Message
	{
		public delegate void Handler(SJuntuanzhanRecord msg);
		public static Handler handler;

		public int fenzuId;
		public JtzRecord record = new JtzRecord();

		public SJuntuanzhanRecord ()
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
			// 25 * 1048576 + 62 = 26214462.
			return 1024 * 1024 * 25 + 62;
		}

		public override Octets marshal (Octets oc)
		{
			oc.push(fenzuId);
			oc.push(record);
			return oc;
		}

		public override Octets unmarshal (Octets oc)
		{
			fenzuId = oc.pop_int();
			oc.pop(record);
			return oc;
		}
	}
}
