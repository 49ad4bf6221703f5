using System.Threading;
using System.Threading.Tasks;
using Xunit;

public class BattleTests
{
	// A new account: the opening's two taps, the story before the demo battle, the demo battle
	// (MonsterCfg 99 against 100, fought out by itself), then the role screen.
	const string NewAccount = "wait 5\ntype inp_username bob\ntype inp_password secret\nclick PlatformLoginPanel/btn_ok\nwait 2\nclick btn_login\nwait 3\n"
		+ "click OpeningPanel\nwait 0.5\nclick OpeningPanel\nwait 5\ntree DialogPanel\nclick DialogPanel\nclick DialogPanel\nwait 0.5\nclick DialogPanel\nclick DialogPanel\nwait 60\n";

	// A battle pushed by the server once Alice is in the game: one NPC army a side (NpcCfg), on the
	// plain, the monsters' line (FormationCfg 100).
	static Task Fight(Game game, string attackers, string defenders)
	{
		return game.SendAfter("send SLoginFinished", "send SBattleStart {attackerId=10001, attackerMainId=1, defenderMainId=11, attackerFormId=100, defenderFormId=100, totalTime=90, sceneId=1, rands=[], "
				+ "attackers=[" + attackers + "], defenders=[" + defenders + "], attackerBackups=[], defenderBackups=[], attackerJuntuanBuildings=[], defenderJuntuanBuildings=[]}");
	}

	static string Army(int id, int position, int npc)
	{
		return "{type=1, id=" + id + ", posIndex=" + position + ", typeId=" + npc + ", auto=true, hpPercent=1.0, extra=[]}";
	}

	[Fact]
	public void ANewAccountFightsTheDemoBattleAndCreatesARoleWithARandomName()
	{
		using (Game game = new Game("new-role.txt"))
		{
			string output = game.Play(NewAccount + "tree CreateRolePanel\nclick btn_random_name\ntree CreateRolePanel\nclick btn_confirm\nwait 5\ntree MainPanel/m_ui/m_top/head");
			string server = game.ServerOutput;
			Assert.Contains("txt_dialog \"The Yellow Turbans rise across the land. Our volunteers must stop them here.\"", output);
			const string Sent = "recv CCreateRole {roleName=\"";
			int created = server.IndexOf(Sent, System.StringComparison.Ordinal) + Sent.Length;
			Assert.True(created >= Sent.Length, server);
			string name = server.Substring(created, server.IndexOf('"', created) - created);
			// The name was drawn from the name tables (a family name and a given name) and shown
			// before it was sent; the main screen shows it.
			Assert.Matches("^(Sun|Ma|Zhao|Lu|Xu|Han) (Ce|Chao|Yun|Xun|Sheng|Dang)$", name);
			Assert.Contains("txt_role_name \"" + name + "\"", output.Substring(output.LastIndexOf("> tree CreateRolePanel", System.StringComparison.Ordinal)));
			Assert.Contains("recv CLoginRole {roleId=10001}", server);
			Assert.Contains("txt_role_name \"" + name + "\"", output.Substring(output.LastIndexOf("> tree MainPanel", System.StringComparison.Ordinal)));
		}
	}

	[Fact]
	public void ARoleNameWithASensitiveWordIsRefused()
	{
		using (Game game = new Game("new-role.txt"))
		{
			string output = game.Play(NewAccount + "type m_input Lord scam\nclick btn_confirm\nwait 0.5\ntree AlertBox\ntree CreateRolePanel");
			Assert.Contains("txt_content \"That name holds a word that is not allowed.\"", output);
			Assert.Contains("txt_role_name \"Lord scam\"", output);
			Assert.DoesNotContain("recv CCreateRole", game.ServerOutput);
		}
	}

	[Fact]
	public async Task AStrongArmyBeatsAWeakOneWithASkillTappedAndTheResultShowsStarsAndSpoils()
	{
		using (Game game = new Game())
		{
			// The Volunteer Captain (3000 men, attack 150) against Yellow Turban rebels and archers
			// (800 and 700 men, attack 40).
			Task fight = Fight(game, Army(1, 1, 100), Army(11, 1, 111) + ", " + Army(12, 2, 112));
			string output = game.Play(Game.SignIn + "wait 6\nclick grp_unite_4/m_skill\nwait 25\ntree BattleResultPanel\nclick BattleResultPanel\nwait 4\ntree BattleResultPanel\n"
				+ "click BattleResultPanel\nwait 3\ntree MainPanel/m_ui/m_top/head");
			await fight;
			string server = game.ServerOutput;
			Assert.Contains("recv CBattleResult {attackerWin=true, attackerDie=0, defenderDie=2", server);
			// The captain's skill (ActiveSkillCfg 100) was cast by the tap on his button.
			Assert.Contains("releaser=1, skillId=100,", server);
			Assert.Contains("m_caption_win", output);
			Assert.Contains("m_rank3\n        m_star_effect\n        m_star_on", output.Replace("\r", ""));
			Assert.Contains("txt_title \"Exp\"\n        txt_value \"+120\"", output.Replace("\r", ""));
			Assert.Contains("txt_title \"Silver\"\n        txt_value \"+300\"", output.Replace("\r", ""));
			Assert.Contains("m_reward_icon [item_essence]\n        txt_reward_num \"2\"", output.Replace("\r", ""));
			Assert.Contains("txt_role_name \"Alice\"", output);
		}
	}

	[Fact]
	public async Task AWeakArmyLosesToAStrongOne()
	{
		using (Game game = new Game())
		{
			// The Yellow Turban chief (1200 men, attack 60) against the Volunteer Captain.
			Task fight = Fight(game, Army(1, 1, 110), Army(11, 1, 100));
			string output = game.Play(Game.SignIn + "wait 40\ntree BattleResultPanel");
			await fight;
			Assert.Contains("recv CBattleResult {attackerWin=false, attackerDie=1, defenderDie=0", game.ServerOutput);
			Assert.Contains("m_caption_lost", output);
			Assert.DoesNotContain("m_caption_win", output);
		}
	}

	[Fact]
	public async Task ASpeedAboveTheRolesLevelIsRefused()
	{
		using (Game game = new Game())
		{
			Task fight = Fight(game, Army(1, 1, 100), Army(11, 1, 111) + ", " + Army(12, 2, 112));
			// Alice (level 10) fights at speed 2; speed 3 opens at level 15, so a tap goes back to 1.
			string output = game.Play(Game.SignIn + "wait 6\ntree BattlePanel/m_main_ui/m_speed_up\nclick m_speed_up\nwait 0.3\ntree AlertBox\ntree BattlePanel/m_main_ui/m_speed_up");
			await fight;
			Assert.Contains("m_speed_up\n  m_speed_2", output.Replace("\r", ""));
			Assert.Contains("txt_content \"Battle speed 3 opens at level 15.\"", output);
			Assert.Contains("m_speed_up\n  m_speed_1", output.Replace("\r", ""));
		}
	}
}
