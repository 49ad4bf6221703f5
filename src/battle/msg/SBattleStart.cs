/*
 * Opens a battle. It carries the attacker id, BattleArmyInfo lists for each side's front line and
 * backups, juntuan building id sets, backup modes with their arguments, main unit ids, form ids,
 * total time, a list of random ints and the scene id. marshal writes these in declaration order
 * and unmarshal reads them back the same way before the handler runs.
 */
using System.Collections.Generic;

namespace battle.msg
{
	public class SBattleStart : Net.Message 
	{
		public static Handler handler; 
		public delegate void Handler(SBattleStart msg);

		public long attackerId;
		public List<BattleArmyInfo> attackers = new List<BattleArmyInfo>();
		public List<BattleArmyInfo> defenders = new List<BattleArmyInfo>();
		public HashSet<int> attackerJuntuanBuildings = new HashSet<int>();
		public HashSet<int> defenderJuntuanBuildings = new HashSet<int>();
		public byte attackerBackupMode;
		public int attackerBackupArg;
		public byte defenderBackupMode;
		public int defenderBackupArg;
		public List<BattleArmyInfo> attackerBackups = new List<BattleArmyInfo>();
		public List<BattleArmyInfo> defenderBackups = new List<BattleArmyInfo>();
		public int attackerMainId;
		public int defenderMainId;
		public int attackerFormId;
		public int defenderFormId;
		public int totalTime;
		public List<int> rands = new List<int>();
		public int sceneId;

		public SBattleStart()
		{
		}

		public override void handle()
		{
			if(handler != null) handler(this);
		}

		public override int getType()
		{
			return 10485760;
		}

		public override Share.Octets marshal(Share.Octets os)
		{
			os.push(attackerId);
			// Every collection is a count followed by its elements. Hash sets write their distinct
			// count.
			os.push(attackers.Count);
			foreach (var tmp0 in attackers)
			{
				os.push(tmp0);
			}
			os.push(defenders.Count);
			foreach (var tmp1 in defenders)
			{
				os.push(tmp1);
			}
			os.push(attackerJuntuanBuildings.Count);
			foreach (var tmp2 in attackerJuntuanBuildings)
			{
				os.push(tmp2);
			}
			os.push(defenderJuntuanBuildings.Count);
			foreach (var tmp3 in defenderJuntuanBuildings)
			{
				os.push(tmp3);
			}
			// The mode bytes and int arguments alternate by side: attacker mode, attacker arg,
			// defender mode, defender arg.
			os.push(attackerBackupMode);
			os.push(attackerBackupArg);
			os.push(defenderBackupMode);
			os.push(defenderBackupArg);
			os.push(attackerBackups.Count);
			foreach (var tmp4 in attackerBackups)
			{
				os.push(tmp4);
			}
			os.push(defenderBackups.Count);
			foreach (var tmp5 in defenderBackups)
			{
				os.push(tmp5);
			}
			os.push(attackerMainId);
			os.push(defenderMainId);
			os.push(attackerFormId);
			os.push(defenderFormId);
			os.push(totalTime);
			os.push(rands.Count);
			foreach (var tmp6 in rands)
			{
				os.push(tmp6);
			}
			os.push(sceneId);
			return os;
		}

		public override Share.Octets unmarshal(Share.Octets os)
		{
			attackerId = os.pop_long();
			// Each BattleArmyInfo is built fresh, filled by os.pop and appended. All collections
			// grow from what they already hold, so decode into a new instance.
			for (var n7 = os.pop_int(); n7 > 0; n7--)
			{
				var tmp7 = new BattleArmyInfo();
				os.pop(tmp7);
				attackers.Add(tmp7);
			}
			for (var n8 = os.pop_int(); n8 > 0; n8--)
			{
				var tmp8 = new BattleArmyInfo();
				os.pop(tmp8);
				defenders.Add(tmp8);
			}
			for (var n9 = os.pop_int(); n9 > 0; n9--)
			{
				// Repeated building ids read from the wire collapse in the set without error.
				attackerJuntuanBuildings.Add(os.pop_int());
			}
			for (var n10 = os.pop_int(); n10 > 0; n10--)
			{
				defenderJuntuanBuildings.Add(os.pop_int());
			}
			attackerBackupMode = os.pop_byte();
			attackerBackupArg = os.pop_int();
			defenderBackupMode = os.pop_byte();
			defenderBackupArg = os.pop_int();
			for (var n11 = os.pop_int(); n11 > 0; n11--)
			{
				var tmp11 = new BattleArmyInfo();
				os.pop(tmp11);
				attackerBackups.Add(tmp11);
			}
			for (var n12 = os.pop_int(); n12 > 0; n12--)
			{
				var tmp12 = new BattleArmyInfo();
				os.pop(tmp12);
				defenderBackups.Add(tmp12);
			}
			attackerMainId = os.pop_int();
			defenderMainId = os.pop_int();
			attackerFormId = os.pop_int();
			defenderFormId = os.pop_int();
			totalTime = os.pop_int();
			// rands is a List, so it keeps wire order and duplicates. sceneId is the last field
			// read.
			for (var n13 = os.pop_int(); n13 > 0; n13--)
			{
				rands.Add(os.pop_int());
			}
			sceneId = os.pop_int();
			return os;
		}
	}
}
