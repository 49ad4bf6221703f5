/*
 * Reports a battle outcome: a winner flag, death counts for each side, int-keyed float hp values
 * for both sides, and a list of RunSkillInfo records. The message goes to the static handler after
 * decoding.
 */
using System.Collections.Generic;

namespace battle.msg
{
	public class CBattleResult : Net.Message 
	{
		public static Handler handler; 
		public delegate void Handler(CBattleResult msg);

		public bool attackerWin;
		public int attackerDie;
		public int defenderDie;
		public Dictionary<int, float> attackerHpInfo = new Dictionary<int, float>();
		public Dictionary<int, float> defenderHpInfo = new Dictionary<int, float>();
		public List<RunSkillInfo> runSkillInfos = new List<RunSkillInfo>();

		public CBattleResult()
		{
		}

		public override void handle()
		{
			if(handler != null) handler(this);
		}

		public override int getType()
		{
			return 10485761;
		}

		/// <summary>
		/// Wire order differs from field order: defenderDie is written after both hp maps, not next
		/// to attackerDie, and unmarshal follows the same sequence. Keep both methods in step when
		/// adding fields.
		/// </summary>
		public override Share.Octets marshal(Share.Octets os)
		{
			os.push(attackerWin);
			os.push(attackerDie);
			os.push(attackerHpInfo.Count);
			foreach (var tmp0 in attackerHpInfo)
			{
				os.push(tmp0.Key);
				os.push(tmp0.Value);
			}
			os.push(defenderHpInfo.Count);
			foreach (var tmp1 in defenderHpInfo)
			{
				os.push(tmp1.Key);
				os.push(tmp1.Value);
			}
			os.push(defenderDie);
			os.push(runSkillInfos.Count);
			foreach (var tmp2 in runSkillInfos)
			{
				os.push(tmp2);
			}
			return os;
		}

		public override Share.Octets unmarshal(Share.Octets os)
		{
			attackerWin = os.pop_bool();
			attackerDie = os.pop_int();
			// Each hp map is read as an int key then a float value, left to right. A duplicate key
			// makes Dictionary.Add throw, and a non-positive count adds nothing.
			for (var n3 = os.pop_int(); n3 > 0; n3--)
			{
				attackerHpInfo.Add(os.pop_int(), os.pop_float());
			}
			for (var n4 = os.pop_int(); n4 > 0; n4--)
			{
				defenderHpInfo.Add(os.pop_int(), os.pop_float());
			}
			defenderDie = os.pop_int();
			for (var n5 = os.pop_int(); n5 > 0; n5--)
			{
				// Each RunSkillInfo is created and filled before it is appended, keeping wire
				// order.
				var tmp5 = new RunSkillInfo();
				os.pop(tmp5);
				runSkillInfos.Add(tmp5);
			}
			return os;
		}
	}
}
