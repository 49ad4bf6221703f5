/*
 * Maps each data file name to the static Load method that decodes it, so a loader can hand
 * downloaded bytes to the right table by name. The keys equal the Path constants of the table
 * classes, and each delegate has the void(byte[]) shape that every Load shares. No table is loaded
 * here; the caller invokes each callback with its own file's bytes.
 */
using Share;
using System.Collections.Generic;

namespace cfg
{
	public class CfgManager
	{
		//加载配置文件的回调
		public delegate void OnLoaded(byte[] bytes);

		//获得配置文件名称和其对应的加载委托
		public static Dictionary<string, OnLoaded> GetAll()
		{
			// A new dictionary is built on every call, so callers may change the result without
			// affecting later calls.
			var ret = new Dictionary<string, OnLoaded>();
			// Dictionary.Add throws on a repeated name, so each file name may appear only once. A
			// new table needs its Path string and Load added here, or its data is never decoded
			// through this map.
			ret.Add("cfg.XiuLianActivityCfg.oc", XiuLianActivityCfg.Load);
			ret.Add("cfg.ActiveSkillCfg.oc", ActiveSkillCfg.Load);
			ret.Add("cfg.BackupBattlePosCfg.oc", BackupBattlePosCfg.Load);
			ret.Add("cfg.BingKeCfg.oc", BingKeCfg.Load);
			ret.Add("cfg.DropFromCfg.oc", DropFromCfg.Load);
			ret.Add("cfg.Name3Cfg.oc", Name3Cfg.Load);
			ret.Add("cfg.FormationCfg.oc", FormationCfg.Load);
			ret.Add("cfg.PeriodActivityCfg.oc", PeriodActivityCfg.Load);
			ret.Add("cfg.ChapterCfg.oc", ChapterCfg.Load);
			ret.Add("cfg.PriceCfg.oc", PriceCfg.Load);
			ret.Add("cfg.LuckyDropCfg.oc", LuckyDropCfg.Load);
			ret.Add("cfg.Strings.oc", Strings.Load);
			ret.Add("cfg.FunctionActivateCfg.oc", FunctionActivateCfg.Load);
			ret.Add("cfg.HoleCfg.oc", HoleCfg.Load);
			ret.Add("cfg.MainHeroSkillCfg.oc", MainHeroSkillCfg.Load);
			ret.Add("cfg.MonsterCfg.oc", MonsterCfg.Load);
			ret.Add("cfg.HeroCfg.oc", HeroCfg.Load);
			ret.Add("cfg.TerrainCfg.oc", TerrainCfg.Load);
			ret.Add("cfg.TipsCfg.oc", TipsCfg.Load);
			ret.Add("cfg.ItemsCfg.oc", ItemsCfg.Load);
			ret.Add("cfg.IntroductionCfg.oc", IntroductionCfg.Load);
			ret.Add("cfg.VipCfg.oc", VipCfg.Load);
			ret.Add("cfg.StageCfg.oc", StageCfg.Load);
			ret.Add("cfg.ActivityTimeCfg.oc", ActivityTimeCfg.Load);
			ret.Add("cfg.AudioCfg.oc", AudioCfg.Load);
			ret.Add("cfg.EquipmentUpgradeCfg.oc", EquipmentUpgradeCfg.Load);
			ret.Add("cfg.BiwuRankRewardCfg.oc", BiwuRankRewardCfg.Load);
			ret.Add("cfg.JunTuanUpgradeCfg.oc", JunTuanUpgradeCfg.Load);
			ret.Add("cfg.HeroEvolveCfg.oc", HeroEvolveCfg.Load);
			ret.Add("cfg.NpcCfg.oc", NpcCfg.Load);
			ret.Add("cfg.EmperorCfg.oc", EmperorCfg.Load);
			ret.Add("cfg.MineCfg.oc", MineCfg.Load);
			ret.Add("cfg.ExchangeCfg.oc", ExchangeCfg.Load);
			ret.Add("cfg.BingZhongKezhiCfg.oc", BingZhongKezhiCfg.Load);
			ret.Add("cfg.TaskCfg.oc", TaskCfg.Load);
			ret.Add("cfg.Name1Cfg.oc", Name1Cfg.Load);
			ret.Add("cfg.OnlineRewardCfg.oc", OnlineRewardCfg.Load);
			ret.Add("cfg.JunTuanFuliCfg.oc", JunTuanFuliCfg.Load);
			ret.Add("cfg.ShopCfg.oc", ShopCfg.Load);
			ret.Add("cfg.BuyMoneyCfg.oc", BuyMoneyCfg.Load);
			ret.Add("cfg.WantedCfg.oc", WantedCfg.Load);
			ret.Add("cfg.HeroExpCfg.oc", HeroExpCfg.Load);
			ret.Add("cfg.ConsumeActivityCfg.oc", ConsumeActivityCfg.Load);
			ret.Add("cfg.SkillBuff.oc", SkillBuff.Load);
			ret.Add("cfg.ChargeActivityCfg.oc", ChargeActivityCfg.Load);
			ret.Add("cfg.EquipmentCfg.oc", EquipmentCfg.Load);
			ret.Add("cfg.HeroModelCfg.oc", HeroModelCfg.Load);
			ret.Add("cfg.JJCRankCfg.oc", JJCRankCfg.Load);
			ret.Add("cfg.DropItemCfg.oc", DropItemCfg.Load);
			ret.Add("cfg.ScenarioCfg.oc", ScenarioCfg.Load);
			ret.Add("cfg.NotificationCfg.oc", NotificationCfg.Load);
			ret.Add("cfg.Name2Cfg.oc", Name2Cfg.Load);
			ret.Add("cfg.DropItemDetailCfg.oc", DropItemDetailCfg.Load);
			ret.Add("cfg.HeroLianXieCfg.oc", HeroLianXieCfg.Load);
			ret.Add("cfg.SkillConditionCfg.oc", SkillConditionCfg.Load);
			ret.Add("cfg.BingZhongCfg.oc", BingZhongCfg.Load);
			ret.Add("cfg.BattleEffectCfg.oc", BattleEffectCfg.Load);
			ret.Add("cfg.PassiveSkillCfg.oc", PassiveSkillCfg.Load);
			ret.Add("cfg.SearchHeroCfg.oc", SearchHeroCfg.Load);
			ret.Add("cfg.BattleFailCfg.oc", BattleFailCfg.Load);
			// Any required load order has to come from the caller, since Dictionary does not
			// guarantee enumeration order.
			ret.Add("cfg.Consts.oc", Consts.Load);

			return ret;
		}
	}
}
