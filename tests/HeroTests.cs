/*
 * Checks the hero list, hero locking, the hero forum, recruiting and practice, each through a
 * fresh Game that signs in and clicks through the panels. Assertions pair a UI dump with the
 * request that caused it. That pairing catches both a panel that changes without telling the
 * server and a request whose result is never shown. Counts are read from tree dumps, and request
 * contents are read from the server log.
 */
using Xunit;

public class HeroTests
{
	[Fact]
	public void TheHeroListShowsTheRolesHeroesAndLockingGuanYuLocksHim()
	{
		using (Game game = new Game())
		{
			// The whole panel is dumped before any click, so the count and stats checked below
			// come from that first dump; the second dump shows m_property after the lock.
			string output = game.Play(Game.SignIn + "click btn_wujiang\nwait 2\ntree HeroPanel\n"
				+ "click HeroPanel/bottomBar/m_scroll/panel/cell(Clone)#1\nwait 1\nclick HeroPanel/m_property/btn_unlock\nwait 1\ntree HeroPanel/m_property");
			Assert.Contains("txt_heroNum \"6/35\"", output);
			Assert.Contains("txt_name \"Ma Dai\"", output);
			Assert.Contains("txt_bingLi \"870\"", output);
			Assert.Contains("recv CLockHero {heroId=1002}", game.ServerOutput);
			// btn_lock appearing as the first child under m_property, once carriage returns are
			// stripped, shows that the button switched after the lock was sent.
			Assert.Contains("m_property\n  btn_lock\n", output.Replace("\r", ""));
			Assert.DoesNotContain("Exception", output);
		}
	}

	[Fact]
	public void TheForumsNextPageShowsItsSinglePost()
	{
		using (Game game = new Game())
		{
			string output = game.Play(Game.SignIn + "click btn_wujiang\nwait 2\nclick HeroPanel/m_property/btn_bbs\nwait 2\nclick cell(Clone)/m_more/btn_more\nwait 2\ntree HeroBBSPanel/content");
			Assert.Contains("recv CHeroPostPage", game.ServerOutput);
			Assert.Contains("txt_other_content \"A fine pick early on.\"", output);
		}
	}

	[Fact]
	public void AFreeAndAPaidRecruitEachBringANewHero()
	{
		using (Game game = new Game())
		{
			// The copper recruit is taken first and then a paid gem recruit, one at a time;
			// afterwards the hero list is reopened so that hero_carry shows the new total.
			string output = game.Play(Game.SignIn + "click btn_xunjiang_s\nwait 2\nclick m_copper/m_toggle\nwait 3\ntree HeroInfoPanel/m_card\nclick HeroInfoPanel/m_mask\nwait 1\n"
				+ "click m_gem/m_toggle\nwait 1\nclick m_confirm/button/btn_one_at_a_time\nwait 3\nclick HeroInfoPanel/m_mask\nwait 1\n"
				+ "click HeroSearchPanel/GameObject/btn_back\nwait 1\nclick btn_wujiang\nwait 2\ntree HeroPanel/hero_carry");
			Assert.Contains("txt_name \"Zhou Cang\"", output);
			Assert.Contains("recv CSearchHero {searchId=2001, isFreeBaoShiSearch=false, num=1}", game.ServerOutput);
			Assert.Contains("recv CSearchHero {searchId=2003, isFreeBaoShiSearch=false, num=1}", game.ServerOutput);
			// Starting from the 6/35 shown in the hero list test, two recruits raise the count to
			// 8/35.
			Assert.Contains("txt_heroNum \"8/35\"", output);
		}
	}

	[Fact]
	public void ACopperRecruitWithNoFreeRecruitOrTokenLeftIsRefused()
	{
		using (Game game = new Game())
		{
			// The first copper recruit succeeds and its card is dismissed; the second press of
			// m_copper/m_toggle is expected to be refused without a request.
			string output = game.Play(Game.SignIn + "click btn_xunjiang_s\nwait 2\nclick m_copper/m_toggle\nwait 3\nclick HeroInfoPanel/m_mask\nwait 1\n"
				+ "click m_copper/m_toggle\nwait 1\ntree AlertBox");
			Assert.Contains("txt_content \"Not enough Copper token.\"", output);
			// A single CSearchHero in the log proves that the refused attempt sent nothing.
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(game.ServerOutput, "recv CSearchHero"));
		}
	}

	[Fact]
	public void FeedingTwoHeroesToZhangFeiRaisesHisExperience()
	{
		using (Game game = new Game())
		{
			string output = game.Play(Game.SignIn + "click btn_wujiang\nwait 2\nclick HeroPanel/bottomBar/m_scroll/panel/cell(Clone)#2\nwait 1\n"
				+ "click HeroPanel/m_property/btn_upgradeHero\nwait 1\nclick HeroPracticePanel/m_heads/m_head1\nwait 1\n"
				+ "click HeroSelectPanel/wujianglist/m_headlist/panel/cell/m_heads/m_head1\nclick HeroSelectPanel/wujianglist/m_headlist/panel/cell/m_heads/m_head2\n"
				+ "click HeroSelectPanel/btn_ok\nwait 1\nclick HeroPracticePanel/btn_shengji\nwait 1\nclick MessageBox/m_main/btn_ok\nwait 2\ntree HeroPracticePanel/Sprite_Bg_Xia");
			// The material ids are matched exactly as the server logged them, order included.
			Assert.Contains("recv CPractice {targetHeroId=1003, materialsHeroIds=[2012, 2011]}", game.ServerOutput);
			Assert.Contains("txt_exp \"600/640\"", output);
			Assert.Contains("txt_total \"23400\"", output);
		}
	}

	[Fact]
	public void AutoFillForPracticeLeavesTheFormationsHeroesAlone()
	{
		using (Game game = new Game())
		{
			// The player's output is not kept; only the request in the server log is checked.
			game.Play(Game.SignIn + "click btn_wujiang\nwait 2\nclick HeroPanel/bottomBar/m_scroll/panel/cell(Clone)#3\nwait 1\n"
				+ "click HeroPanel/m_property/btn_upgradeHero\nwait 1\nclick HeroPracticePanel/btn_auto\nwait 1\nclick HeroPracticePanel/btn_shengji\nwait 1");
			// Zhang Fei (1003) stands in the formation; only Liao Hua is fed to Zhuge Liang.
			Assert.Contains("recv CPractice {targetHeroId=1004, materialsHeroIds=[2012]}", game.ServerOutput);
		}
	}
}
