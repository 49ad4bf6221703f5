/*
 * Wraps one JJCInfo record, serialized whole by pushing the nested object. The handler receives
 * the message after decoding.
 */
namespace arena.msg
{
	public class SJJCInfo : Net.Message 
	{
		public static Handler handler; 
		public delegate void Handler(SJJCInfo msg);

		public JJCInfo info = new JJCInfo();

		public SJJCInfo()
		{
		}

		public override void handle()
		{
			if(handler != null) handler(this);
		}

		public override int getType()
		{
			return 20971520;
		}

		public override Share.Octets marshal(Share.Octets os)
		{
			os.push(info);
			return os;
		}

		public override Share.Octets unmarshal(Share.Octets os)
		{
			// Pops into the instance created at construction, filling it in place rather than
			// replacing it.
			os.pop(info);
			return os;
		}
	}
}
