/*
 * Message with one name string; handle forwards it to the static handler and does nothing when no
 * handler is registered.
 */
using Share;
using Net;
namespace juntuan.msg
{
	/**
	* 申请加入军团
	*/
	public class SApplyJunTuan : Net.Message
	{
			/// <summary>
			/// Because this field is static, one handler serves every instance of this message.
			/// </summary>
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
			return 26214408;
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

		public delegate void Handler(SApplyJunTuan msg);
	}
}
