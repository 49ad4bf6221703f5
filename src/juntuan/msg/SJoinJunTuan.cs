/*
 * Message with one name string; handle forwards it to the static handler, and the message is
 * dropped when none is registered.
 */
using Share;
using Net;
namespace juntuan.msg
{
	/**
	* 加入成功
	*/
	public class SJoinJunTuan : Net.Message
	{
			public static Handler handler;

		/** 名字 */
		public string name = string.Empty;
		public override void handle()
		{
			if(handler != null)
			{
				handler(this);
			}
		}

		public override int getType()
		{
			return 26214424;
		}

		public override Octets marshal(Octets oc)
		{
			oc.push(this.name);
			return oc;
		}

		public override Octets unmarshal(Octets oc)
		{
			this.name = oc.pop_string ();
			return oc;
		}

		public delegate void Handler(SJoinJunTuan msg);
	}
}
