/*
 * Drives the campaign and trials screens through scripted sessions. Each test builds a Game, from
 * the default script or a named one, and signs Alice in with Game.SignIn. Play then runs the
 * clicks, waits and tree dumps. Assertions check the dumped UI text and the lines kept in
 * ServerOutput, where "recv" lines carry the client's requests and "send" lines the server's
 * messages. Where the server must push something after login, SendAfter is started before Play and
 * awaited after it, so the push runs while the script plays.
 */
using System.Threading;
using System.Threading.Tasks;
using Xunit;

/// <summary>
/// The campaign (ZhanyiPanel and ChapterMgr) from the main screen: Alice's chapter 4001 has stage
/// 4101 at three stars with no fights left, 4102 at two stars and the boss 4103 to fight next.
/// </summary>
public class CampaignTests
{
	[Fact]
	public void ChaptersShowTheirStagesWithStars()
	{
		// The using block disposes the session even when an assertion throws, so one failing test
		// does not leave its game running.
		using (Game game = new Game())
		{
			string output = game.Play(Game.SignIn + "click btn_zhanyi\nwait 2\ntree m_stage_grid_normal(Clone)#1\ntree m_stage_grid_normal(Clone)#2\n"
				+ "click btn_select_chapter\nwait 1\ntree scp_chapter/panel/cell").Replace("\r", "");
			Assert.Contains("txt_stage_name \"Zhuo Commandery\"\n  m_stars\n    m_star_3", output);
			Assert.Contains("txt_stage_name \"Yingchuan\"\n  m_stars\n    m_star_2", output);
			// Stars add up over the chapter's stages: 3 for 4101 and 2 for 4102, with none yet for
			// the boss 4103, give 5, out of 3 stages times 3 stars, which is 9.
			Assert.Contains("txt_chapter_rate_progress \"5/9\"", output);
			Assert.Contains("txt_chapter_name \"The Yellow Turbans\"", output);
		}
	}

	[Fact]
	public void SweepingAStageShowsItsSpoilsAndAStarRewardIsTaken()
	{
		using (Game game = new Game())
		{
			string output = game.Play(Game.SignIn + "click btn_zhanyi\nwait 2\nclick m_stage_grid_normal(Clone)#2\nwait 1\nclick btn_skip_fight\nwait 8\n"
				+ "tree SaodangPanel/m_result/m_reward/m_basicReward\nclick SaodangPanel/m_bg\nwait 1\ntree m_stage_grid_normal(Clone)#2\n"
				+ "click btn_close_stage_info\nwait 1\nclick btn_rank_reward\nwait 1\nclick cell(Clone)/btn_get_reward#1\nwait 2\ntree GeneralRewardPanel").Replace("\r", "");
			// The second grid is Yingchuan, stage 4102, the one at two stars with fights left, so
			// the sweep request names it.
			Assert.Contains("recv CSweep {stageId=4102}", game.ServerOutput);
			Assert.Contains("txt_title \"Silver\"\n    txt_value \"+120\"", output);
			Assert.Contains("txt_left_fight_count \"3\"", output);
			Assert.Contains("recv CGetChapterBonus {chapterId=4001, level=0}", game.ServerOutput);
			Assert.Contains("txt_reward_amount \"500\"", output);
		}
	}

	[Fact]
	public void AStageBattleStartsWithAFriendsArmyAndItsWinRaisesTheStars()
	{
		using (Game game = new Game("stage-battle.txt"))
		{
			string output = game.Play(Game.SignIn + "click btn_zhanyi\nwait 2\nclick m_stage_grid_boss(Clone)\nwait 1\nclick btn_fight_first_time\nwait 2\n"
				+ "click ckb_army#2\nclick SelectFriendAmryPanel/btn_start\nwait 5\ntree BattlePanel\nwait 40\n"
				+ "click BattleResultPanel\nwait 3\nclick BattleResultPanel\nwait 5\ntree m_stage_grid_boss(Clone)").Replace("\r", "");
			// The boss grid is stage 4103, the next to fight, and the start request carries the
			// friend's role picked on the army screen.
			Assert.Contains("recv CStartStageBattle {stageId=4103, friendRoleId=6001}", game.ServerOutput);
			Assert.Contains("send SBattleStart", game.ServerOutput);
			Assert.Contains("BattlePanel\n", output);
			// The server reports the win as rate 3. Once the result screens are tapped away, the
			// boss grid must show three stars.
			Assert.Contains("send SRate {stageId=4103, rate=3}", game.ServerOutput);
			Assert.Contains("txt_stage_name \"Guangzong\"\n  m_stars\n    m_star_3", output);
		}
	}

	[Fact]
	public async Task ATrialsFightChanceIsBoughtWhenItsFightsAreUsedAndSwept()
	{
		using (Game game = new Game())
		{
			// The trials open at level 12: the server raises Alice from 10 once she is in.
			Task push = game.SendAfter("send SLoginFinished", "send SEmperorUpdateExp {exp=0, level=12}");
			string output = game.Play(Game.SignIn + "click btn_shilian_s\nwait 2\ntree TrialPanel/m_trial_money\nclick m_trial_exp\nwait 2\n"
				+ "click m_stage_grid_normal(Clone)\nwait 1\nclick btn_fight_not_first_time\nwait 1\ntree MessageBox\nclick MessageBox/m_main/btn_ok\nwait 1.5\n"
				+ "tree m_chapter_left_fight_count\nclick btn_skip_fight\nwait 2").Replace("\r", "");
			// Awaiting the push after the session makes any failure in sending it fail the test
			// rather than go unnoticed.
			await push;
			Assert.Contains("txt_chapter_name \"Trial of Riches\"", output);
			Assert.Contains("txt_content \"Spend 30 diamonds on one more fight? (1 left to buy today)\"", output);
			Assert.Contains("recv CBuyChapterFightChance {chapterId=4003}", game.ServerOutput);
			// The one chance bought shows as a single fight left on the chapter before the sweep
			// uses it.
			Assert.Contains("txt_chapter_left_fight_count \"1\"", output);
			// The bought chance is swept as it is fought.
			Assert.Contains("recv CSweep {stageId=4301}", game.ServerOutput);
		}
	}

	[Fact]
	public void AResetEliteStageShowsItsFightsAgainAtOnce()
	{
		using (Game game = new Game())
		{
			// Elite stage 4201 has used its three fights: a sweep offers the reset.
			string output = game.Play(Game.SignIn + "click btn_zhanyi\nwait 2\nclick btn_chapter_advanced_off\nwait 2\nclick m_stage_grid_normal(Clone)\nwait 1\n"
				+ "tree m_stage_grid_normal(Clone)\nclick btn_skip_fight\nwait 0.5\ntree MessageBox\nclick MessageBox/m_main/btn_ok\nwait 1\ntree m_stage_grid_normal(Clone)");
			Assert.Contains("recv CResetStage {stageId=4201}", game.ServerOutput);
			Assert.Contains("txt_left_fight_count \"0\"", output);
			// Only the dump after the reset is searched, so the "3" has to come from the refreshed
			// grid and not from the first dump, which showed "0".
			Assert.Contains("txt_left_fight_count \"3\"", output.Substring(output.LastIndexOf("> tree m_stage_grid_normal(Clone)", System.StringComparison.Ordinal)));
		}
	}

	[Fact]
	public void SweepingAStageWithNoFightsLeftIsRefused()
	{
		using (Game game = new Game())
		{
			// Stage 4101, the first grid, has no fights left, so the sweep must stop at an alert.
			string output = game.Play(Game.SignIn + "click btn_zhanyi\nwait 2\nclick m_stage_grid_normal(Clone)#1\nwait 1\nclick btn_skip_fight\nwait 0.5\ntree AlertBox");
			Assert.Contains("txt_content \"No fight chances are left for today.\"", output);
			// The refusal happens on the client: no sweep request reaches the server.
			Assert.DoesNotContain("recv CSweep", game.ServerOutput);
		}
	}
}
