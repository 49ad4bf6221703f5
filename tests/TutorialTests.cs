using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

/// <summary>
/// The tutorial (IntroductionMgr and its flows), a stage's dialogue (ScenarioMgr, DialogPanel), the
/// settings (Settings, SystemPanel, NotificationMgr) and the GM console.
/// </summary>
public class TutorialTests
{
	const string SignIn = "wait 5\ntype inp_username alice\ntype inp_password secret\nclick PlatformLoginPanel/btn_ok\nwait 2\nclick btn_login\nwait 3\nclick btn_login\nwait 5\n";

	// A new account through the opening, the demo battle and the role screen, to the main screen.
	const string NewRole = "wait 5\ntype inp_username bob\ntype inp_password secret\nclick PlatformLoginPanel/btn_ok\nwait 2\nclick btn_login\nwait 3\n"
		+ "click OpeningPanel\nwait 0.5\nclick OpeningPanel\nwait 5\nclick DialogPanel\nclick DialogPanel\nwait 0.5\nclick DialogPanel\nclick DialogPanel\nwait 60\n"
		+ "click btn_random_name\nclick btn_confirm\nwait 5\n";

	// Pushes a message once the role's login data has been sent for the given time.
	static Task Push(Game game, int login, string message)
	{
		return Task.Run(delegate()
		{
			for (int i = 0; i < 900 && Regex.Matches(game.ServerOutput, "send SLoginFinished").Count < login; i++)
			{
				Thread.Sleep(100);
			}
			game.Send(message);
		});
	}

	[Fact]
	public void ANewRoleIsLedThroughRecruitingAndTheFormationAndAFinishedStepIsSentAndNotShownAgain()
	{
		using (Game game = new Game("new-role.txt"))
		{
			// Recruit: the dialogue, then the recruit screen, a diamond recruit, the result, back.
			string output = game.Play(NewRole + "click IntroductionPanel/m_dialog\ntree IntroductionPanel\nclick IntroductionPanel/m_dialog\n"
				+ "click btn_xunjiang_s\nwait 2\nclick m_gem/m_toggle\nwait 1\nclick m_confirm/button/btn_one_at_a_time\nwait 3\nclick HeroInfoPanel/m_mask\nwait 1\n"
				+ "click m_confirm/btn_close_confirm\nwait 1\nclick HeroSearchPanel/GameObject/btn_back\nwait 3\n"
				// Formation: auto formation, then the new hero made the leader, back.
				+ "click IntroductionPanel/m_dialog\nclick IntroductionPanel/m_dialog\nclick btn_buzhen\nwait 5\nclick IntroductionPanel/m_dialog\n"
				+ "click btn_auto_formation\nwait 5\ntree IntroductionPanel\nclick IntroductionPanel/m_dialog\n"
				+ "click btn_main\nwait 1\nclick grp_wujiangwei_2\nwait 2\nclick FormationPanel/pre/btn_back\nwait 5\ntree IntroductionPanel");
			string server = game.ServerOutput;
			Assert.Contains("txt_dialog \"Welcome, my lord! Heroes answer the call of a worthy leader: let us recruit one.\"", output);
			Assert.Contains("send SFinishIntroduction {introductionId=1}", server);
			Assert.Contains("txt_dialog \"Now choose the hero who leads the army.\"", output);
			Assert.Contains("recv CSetMainHero {position=2}", server);
			Assert.Contains("recv CFinishIntroduction {introductionId=2}", server);
			// Back on the main screen the next step (the campaign) is shown, not the formation again.
			string last = output.Substring(output.LastIndexOf("> tree IntroductionPanel", System.StringComparison.Ordinal));
			Assert.Contains("txt_dialog \"The rebels are near.", last);
		}
	}

	[Fact]
	public void AnExistingRoleGetsNoTutorial()
	{
		using (Game game = new Game())
		{
			string output = game.Play(SignIn + "tree MainPanel/m_ui/m_top/head\ntree IntroductionPanel");
			Assert.Contains("txt_role_name \"Alice\"", output);
			Assert.Contains("error: no active object at IntroductionPanel", output);
		}
	}

	[Fact]
	public async Task AStagesDialoguePlaysLineByLineAndIsFinished()
	{
		using (Game game = new Game("stage-battle.txt"))
		{
			// Alice has seen the dialogue before the Yellow Turbans; this time the server says she has not.
			Task push = Push(game, 1, "send SScenarioProgress {progress={}}");
			string output = game.Play(SignIn + "click btn_zhanyi\nwait 2\nclick m_stage_grid_boss(Clone)\nwait 1\nclick btn_fight_first_time\nwait 2\n"
				+ "click ckb_army#2\nclick SelectFriendAmryPanel/btn_start\nwait 5\ntree DialogPanel\nclick DialogPanel\nwait 3\ntree DialogPanel\n"
				+ "click DialogPanel\nwait 3\ntree DialogPanel\nclick DialogPanel\nwait 1\ntree DialogPanel").Replace("\r", "");
			await push;
			Assert.Contains("txt_card_name \"Liu Bei\"\n          txt_dialog \"Alice, the rebels hold the pass ahead. We strike at once.\"", output);
			Assert.Contains("txt_card_name \"Guan Yu\"\n          txt_dialog \"Yellow Turban banners fill the valley below.\"", output);
			Assert.Contains("txt_card_name \"Zhang Fei\"\n          txt_dialog \"Let me ride at the front, brother!\"", output);
			Assert.Contains("recv CFinishScenario {scenarioId=9001}", game.ServerOutput);
			Assert.EndsWith("> tree DialogPanel\nerror: no active object at DialogPanel\n> quit\n", output);
		}
	}

	[Fact]
	public async Task SettingsAreKeptAcrossARestart()
	{
		using (Game game = new Game())
		{
			// Music and notifications turned off on the system screen (the role's head, then settings).
			string first = game.Play(SignIn + "click btn_head\nwait 1\nclick btn_shezhi\nwait 1\nclick btn_music_off\nclick btn_notification_off\n"
				+ "click SystemPanel/m_main/back/btn_close\nwait 1");
			// The player again on the same device: a battle's pause screen shows the music off.
			Task fight = Push(game, 2, "send SBattleStart {attackerId=10001, attackerMainId=1, defenderMainId=11, attackerFormId=100, defenderFormId=100, totalTime=90, sceneId=1, rands=[], "
				+ "attackers=[{type=1, id=1, posIndex=1, typeId=100, auto=true, hpPercent=1.0, extra=[]}], defenders=[{type=1, id=11, posIndex=1, typeId=111, auto=true, hpPercent=1.0, extra=[]}, "
				+ "{type=1, id=12, posIndex=2, typeId=112, auto=true, hpPercent=1.0, extra=[]}], "
				+ "attackerBackups=[], defenderBackups=[], attackerJuntuanBuildings=[], defenderJuntuanBuildings=[]}");
			string second = game.Play(SignIn + "wait 2\nclick btn_pause\nwait 1\ntree BattlePanel/m_pause/btn_music", game.Data);
			await fight;
			Assert.Contains("Notification scheduled: \"The noon feast is ready: come and take your food!\"", first);
			// Those scheduled by an earlier start are cancelled before the table's are scheduled.
			Assert.True(first.IndexOf("Notifications cancelled") < first.IndexOf("Notification scheduled"));
			Assert.Contains("btn_music\n  m_music_off", second.Replace("\r", ""));
			Assert.DoesNotContain("Notification scheduled", second);
		}
	}

	[Fact]
	public void AGmCommandIsAnsweredAnEmptyOneIsNotSentAndAClientOneIsDoneOnTheClient()
	{
		using (Game game = new Game())
		{
			string output = game.Play(SignIn + "key LeftControl+LeftShift+G\nwait 0.5\nkey Return\nwait 1\ntype GmConsole/inp_cmd addmoney 5000\nkey Return\nwait 2\ntree AlertBox\n"
				+ "type GmConsole/inp_cmd SellAllHero\nkey Return\nwait 2");
			Assert.Contains("txt_content \"GM command done: addmoney 5000\"", output);
			Assert.Single(Regex.Matches(game.ServerOutput, "recv CGMCommand"));
			Assert.Contains("recv CGMCommand {cmd=\"addmoney 5000\"}", game.ServerOutput);
			// A client-only command: every sellable hero outside the formation in one sale.
			Assert.Single(Regex.Matches(game.ServerOutput, "recv CSellHeroes"));
			Assert.Contains("recv CSellHeroes {heroIds=[1004, 2011, 2012]}", game.ServerOutput);
		}
	}
}
