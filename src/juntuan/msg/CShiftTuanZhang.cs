/*
 * Message carrying a single long member id. marshal and unmarshal write and read only that value,
 * and handle passes the decoded message to the static handler if one is registered.
 */
using Share;
using Net;
namespace juntuan.msg
{
	public class CShiftTuanZhang : Net.Message
	{
			public static Handler handler;

		public long memberId;
		public override void handle()
		{
			if(handler != null)
			{
				handler(this);
			}
		}

		public override int getType()
		{
			return 26214416;
		}

		public override Octets marshal(Octets oc)
		{
			oc.push(this.memberId);
			return oc;
		}

		public override Octets unmarshal(Octets oc)
		{
			this.memberId = oc.pop_long ();
			return oc;
		}

		public delegate void Handler(CShiftTuanZhang msg);
	}
}
