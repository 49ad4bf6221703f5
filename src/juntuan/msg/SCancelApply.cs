/*
 * Message with one name string, decoded and passed to the static handler.
 */
using Share;
using Net;
namespace juntuan.msg
{
	/**
	* 撤销申请
	*/
	public class SCancelApply : Net.Message
	{
			public static Handler handler;

		/** 名字 */
		public string name = string.Empty;
		/// <summary>
		/// A null handler makes handle return without effect, so an unregistered message is
		/// silently dropped.
		/// </summary>
		public override void handle()
		{
			if(handler != null)
			{
				handler(this);
			}
		}

		public override int getType()
		{
			return 26214432;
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

		public delegate void Handler(SCancelApply msg);
	}
}
