/*
 * Delivers a battle outcome with a winner flag, a stage id, a rate and a DropDetail from the
 * packages namespace, then calls the static handler.
 */
namespace battle.msg
{
	public class SBattleResult : Net.Message 
	{
		public static Handler handler; 
		public delegate void Handler(SBattleResult msg);

		public bool attackerWin;
		public int stageId;
		public int rate;
		public packages.msg.DropDetail dropDetail = new packages.msg.DropDetail();

		public SBattleResult()
		{
		}

		public override void handle()
		{
			if(handler != null) handler(this);
		}

		public override int getType()
		{
			return 10485762;
		}

		public override Share.Octets marshal(Share.Octets os)
		{
			os.push(attackerWin);
			os.push(stageId);
			os.push(rate);
			os.push(dropDetail);
			return os;
		}

		public override Share.Octets unmarshal(Share.Octets os)
		{
			attackerWin = os.pop_bool();
			stageId = os.pop_int();
			rate = os.pop_int();
			// dropDetail is filled in place after the three scalars, mirroring marshal.
			os.pop(dropDetail);
			return os;
		}
	}
}
