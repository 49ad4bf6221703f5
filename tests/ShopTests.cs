/*
 * Covers tasks, the shop and its currencies, the bag, the rank and role screens, and an emperor
 * level-up. Each test signs in, walks several panels in one script, and asserts on UI dumps and on
 * the server log. Several scripts chain screens with back and close clicks, so a panel that fails
 * to close throws off every later path. Refusals are checked by the absence of the request they
 * would have sent. One test injects a level-up through Game.SendAfter and awaits it after Play.
 */
using System.Threading;
using System.Threading.Tasks;
using Xunit;

/// <summary>
/// Tasks, the shop and money, the bag and the reward screens, the role.
/// </summary>
public class ShopTests
{
	[Fact]
	public void TasksAreSortedAndAFinishedOnesRewardIsTaken()
	{
		using (Game game = new Game())
		{
			// The task list is dumped, then the get button on the first cell(Clone)#1 claims a
			// finished task's reward.
			string output = game.Play(Game.SignIn + "click btn_dailyTask\nwait 1\ntree MissionPanel\n"
				+ "click scp_task/panel/cell(Clone)/btn_get#1\nwait 2\ntree GeneralRewardPanel");
			int restock = output.IndexOf("txt_name \"Restock\"", System.StringComparison.Ordinal);
			int training = output.IndexOf("txt_name \"Daily training\"", System.StringComparison.Ordinal);
			int main = output.IndexOf("txt_name \"Rise to power\"", System.StringComparison.Ordinal);
			// The three task names must appear in this order in the dump; the output is passed as
			// the message so that a failure shows the whole run.
			Assert.True(restock >= 0 && restock < training && training < main, output);
			Assert.Contains("recv CGetTaskReward {taskId=70002}", game.ServerOutput);
			// Only the text from the reward screen dump onward is searched, so a Food label
			// earlier in the output cannot pass this check.
			Assert.Contains("txt_reward_desc \"Food\"", output.Substring(output.IndexOf("tree GeneralRewardPanel", System.StringComparison.Ordinal)));
		}
	}

	[Fact]
	public void FoodIsBoughtGoldIsTouchedAndAnOfferIsExchanged()
	{
		using (Game game = new Game())
		{
			// One script buys from the material tab, makes a gold exchange, exchanges
			// grp_exchange_grid1 and then refreshes the offers, dumping each result along the way
			// so that each can be checked below.
			string output = game.Play(Game.SignIn + "click btn_shop\nwait 1\nclick btn_materialOff\nwait 1\n"
				+ "click ShopPanel/main_shop/scp_shop/panel/cell(Clone)#1\nwait 1\nclick ShopPanel/confirm/m_confirm/btn_ok\nwait 2\n"
				+ "tree ShopPanel/main_shop/scp_shop/panel/cell(Clone)#1\ntree ShopPanel/baoshi\nclick ShopPanel/btn_back\nwait 1\n"
				+ "click btn_buy_money\nwait 1\nclick DianJinPanel/GameObject/btn_exchange\nwait 0.5\ntree DianJinPanel/GameObject\ntree RewardTip\n"
				+ "click DianJinPanel/GameObject/btn_close\nwait 1\nclick btn_shangdian_s\nwait 1\nclick grp_exchange_grid1\nwait 1\nclick ExchangePanel/comfirm/m_confirm/btn_ok\nwait 1\n"
				+ "tree GeneralRewardPanel\nclick btn_accept_reward\nwait 1\nclick btn_refresh\nwait 1\nclick MessageBox/m_main/btn_ok\nwait 2\ntree grp_exchange_grid2");
			string server = game.ServerOutput;
			Assert.Contains("recv CBuyItem {id=7010}", server);
			Assert.Contains("txt_limit \"1\"", output);
			// Diamonds read 480 after the buy, against 500 with no purchase in
			// ARechargeStaysUnpaid, so the buy took 20.
			Assert.Contains("txt_yuanbao \"480\"", output);
			Assert.Contains("recv CBuyMoney {}", server);
			// The gold exchange counter reads 4/5 after the single btn_exchange click.
			Assert.Contains("txt_cur_times \"4/5\"", output);
			Assert.Contains("txt_tip \"Gold x 3000\"", output);
			Assert.Contains("recv CExchange {index=0}", server);
			Assert.Contains("txt_reward_desc \"Iron essence\"", output);
			Assert.Contains("recv CRefreshItemInfo {}", server);
			Assert.Contains("txt_item_name \"Red Hare\"", output);
		}
	}

	[Fact]
	public void TooLittleGoldIsRefused()
	{
		using (Game game = new Game())
		{
			// grp_exchange_grid4 is confirmed and, after a short wait, the AlertBox is dumped
			// without any reply from the server.
			string output = game.Play(Game.SignIn + "click btn_shangdian_s\nwait 1\nclick grp_exchange_grid4\nwait 1\nclick ExchangePanel/comfirm/m_confirm/btn_ok\nwait 0.5\ntree AlertBox");
			Assert.Contains("txt_content \"Not enough gold.\"", output);
			// No CExchange in the log shows that the gold check stopped the request in the client.
			Assert.DoesNotContain("recv CExchange", game.ServerOutput);
		}
	}

	[Fact]
	public void ARechargeStaysUnpaid()
	{
		using (Game game = new Game())
		{
			string output = game.Play(Game.SignIn + "click btn_buy_yuanbao\nwait 1\nclick ShopPanel/main_shop/scp_shop/panel/cell(Clone)#1\nwait 1\n"
				+ "click ShopPanel/confirm/m_confirm/btn_ok\nwait 2\ntree ShopPanel/baoshi");
			// The player prints this line instead of paying; with diamonds still at 500 and
			// neither request logged, nothing was bought.
			Assert.Contains("test platform has no payment: 60 Diamonds", output);
			Assert.Contains("txt_yuanbao \"500\"", output);
			Assert.DoesNotContain("recv CBuyItem", game.ServerOutput);
			// The trailing space makes the check match only the SCharge message itself, not a
			// longer name that starts with it.
			Assert.DoesNotContain("send SCharge ", game.ServerOutput);
		}
	}

	[Fact]
	public void AnItemOfTheBagIsUsed()
	{
		using (Game game = new Game())
		{
			// grp_item_grid_3 is only described, while grp_item_grid_2 is used; its description is
			// dumped again after the reward so that the owned count reflects the use.
			string output = game.Play(Game.SignIn + "click btn_baoguo\nwait 1\nclick cell(Clone)/m_item_grids/grp_item_grid_3\nwait 1\ntree PackagePanel/m_item_desc\n"
				+ "click cell(Clone)/m_item_grids/grp_item_grid_2\nwait 1\nclick btn_use\nwait 1\ntree GeneralRewardPanel\nclick btn_accept_reward\nwait 1\ntree PackagePanel/m_item_desc");
			Assert.Contains("txt_item_desc \"Holds food and Iron essence.\"", output);
			Assert.Contains("recv CUseItem {itemId=7001}", game.ServerOutput);
			Assert.Contains("txt_reward_desc \"Gold\"", output);
			Assert.Contains("txt_item_num \"Owned: 2\"", output);
		}
	}

	[Fact]
	public void TheRankListsTheRoleInfoAndTheVipRightsAreShown()
	{
		using (Game game = new Game())
		{
			// Four screens are visited in one run, and each is closed before the next opens, so
			// the dumps follow one another in the output.
			string output = game.Play(Game.SignIn + "click btn_rank_s\nwait 1\ntree RankPanel/m_level_panel\nclick btn_zhanli_off\nwait 1\ntree RankPanel/m_zhanliPanel/m_zhanliBasicInfo\n"
				+ "click btn_juntuanOff\nwait 1\ntree RankPanel/m_juntuanPanel\nclick RankPanel/btn_close\nwait 1\n"
				+ "click btn_head\nwait 1\ntree RoleInfoPanel/basic_info\nclick RoleInfoPanel/GameObject/btn_back\nwait 1\n"
				+ "click btn_shop\nwait 1\nclick ShopPanel/vip/btn_info\nwait 1\ntree VipRightPanel");
			Assert.Contains("recv CTopLevel {}", game.ServerOutput);
			Assert.Contains("txt_name \"Cao Cao\"", output);
			Assert.Contains("txt_levelRank \"3\"", output);
			// With no zhanli rank, the panel shows the text Not ranked instead of a number.
			Assert.Contains("txt_zhanliRank \"Not ranked\"", output);
			Assert.Contains("txt_name \"Tiger Guards\"", output);
			Assert.Contains("txt_exp \"350/1000\"", output);
			Assert.Contains("txt_money \"25000\"", output);
			Assert.Contains("txt_desc \"VIP 2: more buys a day, 10 more heroes.\"", output);
			Assert.Contains("txt_hint \"Recharge 200 more to reach VIP 2.\"", output);
		}
	}

	[Fact]
	public async Task TheEmperorsLevelUpIsShownAfterASweep()
	{
		using (Game game = new Game())
		{
			// The level-up is injected once sign-in has finished, and awaiting it after Play
			// rethrows any failure of the send.
			Task push = game.SendAfter("send SLoginFinished", "send SEmperorUpdateExp {exp=60, level=11}");
			// Each click on SaodangPanel/m_bg is followed by a wait, so the sweep screens can
			// close before EmperorUpgradePanel is dumped.
			string output = game.Play(Game.SignIn + "click btn_zhanyi\nwait 2\nclick m_stage_grid_normal(Clone)#2\nwait 2\nclick btn_skip_fight\nwait 5\n"
				+ "click SaodangPanel/m_bg\nwait 3\nclick SaodangPanel/m_bg\nwait 2\ntree EmperorUpgradePanel");
			await push;
			Assert.Contains("txt_level \"11\"", output);
			Assert.Contains("txt_heroLevelAfter \"11\"", output);
			Assert.Contains("txt_heroAfter \"36\"", output);
		}
	}
}
