/*
 * Exercises the event and reward screens end to end: each test signs in, opens a panel, dumps
 * parts of it with tree, and asserts on both the printed UI and the server log. Two tests inject
 * server messages during the run with Game.SendAfter. That call polls the server output until send
 * SLoginFinished appears and then writes the line, so the message goes out only after sign-in has
 * completed. One test awaits the returned task after Play; the other does not.
 */
using System.Threading;
using System.Threading.Tasks;
using Xunit;

/// <summary>
/// The event screens, online and sign-in rewards, the lucky wheel, the recharge, spending and
/// practice gifts, and a function unlocking at its level.
/// </summary>
public class EventTests
{
	[Fact]
	public void TheEventListTheFoodSupplyAndTheLuckyWheel()
	{
		using (Game game = new Game())
		{
			// The wheel is spun twice. The first spin uses the free time shown as 1, and wait 8
			// lets it finish before the reward screen is dumped. The second spin, with the free
			// time gone, asks in a MessageBox whether to spend diamonds.
			string output = game.Play(Game.SignIn + "click btn_activity\nwait 1\ntree ActivityPanel/activity_list\nclick btn_supply\nwait 1\ntree AlertBox\n"
				+ "click ActivityPanel/back/btn_main_panel\nwait 1\nclick btn_zhuanpan\nwait 1\ntree ZhuanPanPanel/center/m_cost_free\nclick ZhuanPanPanel/btn_start\nwait 8\n"
				+ "tree GeneralRewardPanel\nclick btn_accept_reward\nwait 1\nclick ZhuanPanPanel/btn_start\nwait 1\ntree MessageBox");
			Assert.Contains("m_activity_label [label_supply]", output);
			Assert.Contains("m_activity_label [label_month_card]", output);
			Assert.Contains("recv CFinishSupply {}", game.ServerOutput);
			Assert.Contains("txt_content \"You received 3.\"", output);
			Assert.Contains("txt_free_times \"1\"", output);
			Assert.Contains("recv CLuckyDrop {}", game.ServerOutput);
			Assert.Contains("txt_reward_desc \"Diamonds\"", output);
			Assert.Contains("txt_content \"Spend 50 diamonds on a spin?\"", output);
		}
	}

	[Fact]
	public void TheOnlineRewardIsTakenOnlyWhenItsTimeComes()
	{
		using (Game game = new Game())
		{
			// The first btn_get click comes while the timer is still running and must send
			// nothing; wait 14 lets the timer reach 00:00:00 before the second click claims the
			// award.
			string output = game.Play(Game.SignIn + "click btn_onlineReward\nwait 1\nclick OnlineRewardPanel/m_main/btn_get\nwait 14\n"
				+ "tree OnlineRewardPanel/m_main/hint\nclick OnlineRewardPanel/m_main/btn_get\nwait 1\ntree GeneralRewardPanel");
			Assert.Contains("disabled: btn_get", output);
			Assert.Contains("txt_remainTime \"00:00:00\"", output);
			Assert.Contains("recv CGetOnlineAward {awardId=7001}", game.ServerOutput);
			// Exactly one CGetOnlineAward in the log proves that the early click sent no request.
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(game.ServerOutput, "recv CGetOnlineAward"));
			Assert.Contains("txt_reward_amount \"1000\"", output);
		}
	}

	[Fact]
	public void TheSignInRewardOfTheDayIsTaken()
	{
		using (Game game = new Game())
		{
			// The rewards are dumped both before and after claiming, so the day's description and
			// the received marks both appear in the output.
			string output = game.Play(Game.SignIn + "click btn_jiangli\nwait 1\ntree RewardPanel/m_sign/scheme_1/rewards\nclick btn_get_sign_reward\nwait 2\n"
				+ "click btn_accept_reward\nwait 1\ntree m_sign_reward_grids/m_5\ntree RewardPanel/m_sign/scheme_1/rewards");
			Assert.Contains("txt_sign_reward_desc \"Sign in on day 5 of the month.\"", output);
			Assert.Contains("recv CGetTaskReward {taskId=71000}", game.ServerOutput);
			// Carriage returns are stripped and the tree indentation is matched exactly, so
			// m_received must be the first child listed under m_5.
			Assert.Contains("m_5\n  m_received", output.Replace("\r", ""));
			Assert.Contains("m_sign_reward_received", output);
		}
	}

	[Fact]
	public void EventGiftsCanBeTakenOnlyOnceTheServerSaysTheyAreEarned()
	{
		using (Game game = new Game())
		{
			string output = game.Play(Game.SignIn + "click btn_chongzhi\nwait 1\ntree ChongzhiSongliPanel/libao\n"
				+ "click ChongzhiSongliPanel/libao/scp_charge_rewards/panel/cell/btn_get_reward\nwait 1\nclick btn_accept_reward\nwait 1\nclick ChongzhiSongliPanel/btn_close\nwait 1\n"
				+ "click btn_jialin\nwait 1\nclick XingyunJialinPanel/libao/scp_consume_rewards/panel/cell(Clone)/qita/btn_get_reward\nwait 1\nclick btn_accept_reward\nwait 1\nclick XingyunJialinPanel/btn_close\nwait 1\n"
				+ "click btn_xiulian\nwait 1\nclick XiulianDashiPanel/libao/scp_xiulian_rewards/panel/cell/qita/btn_get_reward\nwait 1\ntree GeneralRewardPanel");
			// Only the text from the libao dump onward is searched, so earlier output cannot
			// satisfy the checks below. The indentation ties each amount to the node above it: 100
			// sits under a get button and 500 under m_can_not_get.
			string libao = output.Substring(output.IndexOf("tree ChongzhiSongliPanel/libao", System.StringComparison.Ordinal)).Replace("\r", "");
			Assert.Contains("btn_get_reward\n        txt_reward_desc \"100\"", libao);
			Assert.Contains("m_can_not_get\n        txt_reward_desc \"500\"", libao);
			Assert.Contains("recv CGetChargeReward {id=7001}", game.ServerOutput);
			Assert.Contains("recv CGetConsumeReward {id=7002}", game.ServerOutput);
			Assert.Contains("recv CGetXiuLianReward {id=7001}", game.ServerOutput);
			Assert.Contains("txt_reward_desc \"Iron essence\"", output);
		}
	}

	[Fact]
	public async Task AFunctionUnlocksAtItsLevel()
	{
		using (Game game = new Game())
		{
			// The push is started before Play so that it runs alongside it, and awaiting it
			// afterwards rethrows any exception from the send.
			Task push = game.SendAfter("send SLoginFinished", "send SEmperorUpdateExp {exp=100, level=12}");
			// Closing MissionPanel is followed by wait 4 before FunctionActivatePanel is dumped,
			// which leaves time for the level change pushed above to take effect.
			string output = game.Play(Game.SignIn + "wait 2\nclick btn_dailyTask\nwait 1\nclick MissionPanel/btn_close\nwait 4\ntree FunctionActivatePanel");
			await push;
			Assert.Contains("txt_caption \"Trials\"", output);
			Assert.Contains("txt_content \"The trials are open.\"", output);
		}
	}

	[Fact]
	public void TheSignInScreenOpensOnTheFirstDayBeforeItsSign()
	{
		using (Game game = new Game())
		{
			// The push is not awaited here; it sends a task list holding one sign-in task at
			// progress 0, and the check below expects day 1 rather than the day 5 seen in the test
			// above.
			game.SendAfter("send SLoginFinished", "send SAllTasks {tasks=[{taskId=71000, taskTypeId=7101, progress=0, progressMax=1, rewarded=false}]}");
			string output = game.Play(Game.SignIn + "wait 1\nclick btn_jiangli\nwait 1\ntree RewardPanel/m_sign/scheme_1/rewards");
			Assert.Contains("txt_sign_reward_desc \"Sign in on day 1 of the month.\"", output);
			Assert.DoesNotContain("Exception", output);
		}
	}
}
