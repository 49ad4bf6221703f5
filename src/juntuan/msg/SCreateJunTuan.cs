/*
 * Message with one name string; marshal and unmarshal move only that string, and handle calls the
 * static handler when it is registered.
 */
using Share;
using Net;
namespace juntuan.msg
{
	/**
	* 创建军团
	*/
	public class SCreateJunTuan : Net.Message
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
			return 26214402;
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

		public delegate void Handler(SCreateJunTuan msg);
	}
}
