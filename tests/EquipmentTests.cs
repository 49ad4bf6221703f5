/*
 * Drives the equipment and formation screens through scripts passed to Game.Play and checks two
 * records: the player's printed output and the requests the server logged. Each script starts from
 * Game.SignIn, clicks panels by path, waits for them to settle, and uses tree commands to dump
 * parts of the UI into the output. Asserting on game.ServerOutput shows which requests were sent.
 * Asserting that a request is absent shows that a refusal happened in the client.
 */
using Xunit;

public class EquipmentTests
{
	[Fact]
	public void PuttingTheArtOfWarOnLiuBeiRaisesHisIntellect()
	{
		using (Game game = new Game())
		{
			// The intellect text is dumped twice, once before anything is equipped and once after,
			// so the output holds both states and the two regexes below can tell them apart.
			string output = game.Play(Game.SignIn + "click btn_wujiang\nwait 2\ntree HeroPanel/m_property/detail/txt_zhiLi\n"
				+ "click btn_equipOff\nwait 1\nclick grp_equip2/m_base\nwait 1\n"
				+ "click ChooseEquipPanel/list/m_scroll/panel/cell/m_cells/grp_cell1/ckb_select\nclick ChooseEquipPanel/btn_equip\nwait 1\n"
				+ "click btn_propertyOff\nwait 1\ntree HeroPanel/m_property/detail/txt_zhiLi");
			// The request carries the hero id and the instance ids as a list, and the expected
			// text must match exactly, so choosing a different cell changes what has to match
			// here.
			Assert.Contains("recv CPutOnEquipment {heroId=1001, instanceIds=[1, 3]}", game.ServerOutput);
			// Before: his own intellect alone; after: the book's +30 beside it.
			Assert.Matches("txt_zhiLi \"\\d+\"\r?\n", output);
			Assert.Matches("txt_zhiLi \"\\d+ \\[87fa70\\]\\+30\"", output);
			// An exception the player logs fails the test even when the expected text did appear.
			Assert.DoesNotContain("Exception", output);
		}
	}

	[Fact]
	public void UpgradingRedHareWithTooLittleGoldIsRefused()
	{
		using (Game game = new Game())
		{
			// The requirements are dumped before btn_upgrade is pressed, so the cost checked below
			// is read from the panel itself; the short wait before the AlertBox dump is enough,
			// since no server reply is involved.
			string output = game.Play(Game.SignIn + "click btn_zhuangbei\nwait 2\nclick lie_biao/scp_equip/panel/cell/m_equip_grids/grp_grid_2\n"
				+ "click m_equip_function/btn_upgrade\nwait 1\ntree EquipUpgradePanel/xiadi/xuqiu\nclick EquipUpgradePanel/btn_upgrade\nwait 0.5\ntree AlertBox");
			Assert.Contains("txt_money_cost \"32000\"", output);
			Assert.Contains("txt_content \"You do not have enough gold.\"", output);
			// A CUpgradeEquipment line in the server log would mean the gold check let the request
			// through.
			Assert.DoesNotContain("recv CUpgradeEquipment", game.ServerOutput);
		}
	}

	[Fact]
	public void BreakingTwoPiecesAtOnceLowersTheEquipmentCount()
	{
		using (Game game = new Game())
		{
			string output = game.Play(Game.SignIn + "click btn_zhuangbei\nwait 2\ntree txt_equip_num\nclick m_equip_function/btn_decompose_patch\nwait 1\n"
				+ "click grp_cell1/ckb_select#1\nclick grp_cell2/ckb_select#1\nclick BreakMultiEquipPanel/btn_break\nwait 2\nclick btn_accept_reward\nwait 1\n"
				+ "click BreakMultiEquipPanel/btn_back\nwait 1\ntree txt_equip_num");
			Assert.Contains("recv CBreakEquipment", game.ServerOutput);
			// EndsWith anchors the check on the last dump, which sits just before the quit that
			// Play appends, so the first count dumped is not the one tested; carriage returns are
			// stripped so the match holds on either line ending.
			Assert.EndsWith("txt_equip_num \"Equipment: 2/110\"\n> quit\n", output.Replace("\r", ""));
		}
	}

	[Fact]
	public void PlacingZhugeLiangInTheFormationReachesTheServerAndShows()
	{
		using (Game game = new Game())
		{
			// Slot 3's picker is opened, two heads are clicked and btn_ok confirms; the logged
			// request below shows which hero ended up in the slot.
			string output = game.Play(Game.SignIn + "click btn_buzhen\nwait 2\nclick m_Cards/grp_wujiangwei_3\nwait 1\n"
				+ "click HeroSelectPanel/wujianglist/m_headlist/panel/cell/m_heads/m_head1\nclick HeroSelectPanel/wujianglist/m_headlist/panel/cell/m_heads/m_head2\n"
				+ "click HeroSelectPanel/btn_ok\nwait 1\ntree FormationPanel/m_Cards/grp_wujiangwei_3/m_Data/heroinfo/txt_name");
			Assert.Contains("recv CSetHero {position=3, heroId=1004}", game.ServerOutput);
			Assert.Contains("txt_name \"Zhuge Liang\"", output);
			Assert.DoesNotContain("Exception", output);
		}
	}

	[Fact]
	public void TheLastHeroCannotLeaveTheFormation()
	{
		using (Game game = new Game())
		{
			// The same pick-and-confirm steps are applied to slots 2, 3 and 1, in that order, so
			// slot 1 is the last one reached.
			string leave = "wait 1\nclick HeroSelectPanel/wujianglist/m_headlist/panel/cell/m_heads/m_head1\nclick HeroSelectPanel/btn_ok\nwait 1\n";
			string output = game.Play(Game.SignIn + "click btn_buzhen\nwait 2\nclick m_Cards/grp_wujiangwei_2\n" + leave + "click m_Cards/grp_wujiangwei_3\n" + leave
				+ "click m_Cards/grp_wujiangwei_1\n" + leave + "tree AlertBox");
			// Emptying slot 3 reaches the server as heroId=0, while slot 1 never sends that
			// request and shows the alert instead.
			Assert.Contains("recv CSetHero {position=3, heroId=0}", game.ServerOutput);
			Assert.DoesNotContain("recv CSetHero {position=1, heroId=0}", game.ServerOutput);
			Assert.Contains("txt_content \"At least one hero must stay in the formation.\"", output);
		}
	}
}
