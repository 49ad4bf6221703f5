/*
 * Plain x/y float pair with no ID. x is pushed first and popped first.
 */
namespace battle.msg
{
	public class Pos : Share.Marshal 
	{

		public float x;
		public float y;

		public Pos()
		{
		}

		public Share.Octets marshal(Share.Octets os)
		{
			os.push(x);
			os.push(y);
			return os;
		}

		public Share.Octets unmarshal(Share.Octets os)
		{
			x = os.pop_float();
			y = os.pop_float();
			return os;
		}
	}
}
