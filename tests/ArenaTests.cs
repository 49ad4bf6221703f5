/*
 * Drives the whole game once per test through Game: each test signs in as Alice with Game.SignIn,
 * appends a script of click, wait and tree commands, then reads two texts. The player's output
 * holds the tree dumps, an indented listing of a panel's objects with their texts, and shows what
 * the screens displayed. ServerOutput holds the server's recv and send lines and shows which
 * requests the client made, with what fields. Where order matters, a search started at a request's
 * position proves that a send SBattleStart came after it.
 */
using System.Threading.Tasks;
using Xunit;

public class ArenaTests
{
	[Fact]
	public void ArenaShowsOpponentsRecordsAndExchangeAndSendsAChallenge()
	{
		using (Game game = new Game())
		{
			// The script opens the arena, then the record, friend-rank and exchange tabs. It takes
			// the first exchange and accepts its reward, tries a further cell's exchange, and
			// finally challenges a cell from the battle tab.
			string output = game.Play(Game.SignIn + "click btn_jingjichang_s\nwait 1\nclick btn_tianTi_active\nwait 2\ntree JJCPanel/m_battle\ntree JJCPanel/m_playerInfo\n"
				+ "click btn_recordOff\nwait 1\ntree JJCPanel/record\nclick btn_friendRankOff\nwait 1\ntree JJCPanel/m_friendRank\n"
				+ "click btn_exchangeOff\nwait 1\nclick scp_exchange/panel/cell/m_item/btn_exchange\nwait 1\ntree GeneralRewardPanel\nclick btn_accept_reward\ntree JJCPanel/m_playerInfo\n"
				+ "click cell(Clone)/m_item/btn_exchange#1\nwait 0.3\ntree AlertBox\n"
				+ "click btn_battleOff\nwait 1\nclick cell(Clone)/m_player/btn_challenge#2\nwait 3\ntree UI Root");
			string server = game.ServerOutput;
			Assert.Contains("txt_name \"Xu Huang\"", output);
			Assert.Contains("txt_name \"Cao Ren\"", output);
			Assert.Contains("txt_rank \"25\"", output);
			Assert.Contains("txt_info \"Xu Huang challenged you and won; your rank is now 26.\"", output);
			Assert.Contains("recv CReviewBattleRecord", server);
			// Carriage returns are dropped so the expected "\n" and indentation match on any line
			// ending; the indentation ties rank 14 to the entry under Sun Ce's name, not to any
			// row.
			Assert.Contains("txt_name \"Sun Ce\"\n            rank\n              txt_rank \"14\"", output.Replace("\r", ""));
			Assert.Contains("recv CJJCExchange {exchangeId=5001}", server);
			Assert.Contains("txt_reward_desc \"Iron essence\"", output);
			Assert.Contains("txt_reputation \"200\"", output);
			// The second exchange gets an alert, and the next assertion shows that no CJJCExchange
			// for it reached the server.
			Assert.Contains("txt_content \"Not enough reputation.\"", output);
			Assert.DoesNotContain("recv CJJCExchange {exchangeId=5002}", server);
			int challenge = server.IndexOf("recv CChallenge {rank=24}", System.StringComparison.Ordinal);
			// Searching from the challenge's position proves the battle started after the
			// CChallenge, not merely somewhere in the run. A missing challenge gives -1 and fails
			// the first clause, and the server log becomes the failure message.
			Assert.True(challenge >= 0 && server.IndexOf("send SBattleStart", challenge, System.StringComparison.Ordinal) > challenge, server);
			// Only the text after the last "> tree UI Root" is searched, so BattlePanel must be
			// open at the end, not merely in an earlier dump.
			Assert.Contains("BattlePanel", output.Substring(output.LastIndexOf("> tree UI Root", System.StringComparison.Ordinal)));
		}
	}

	[Fact]
	public void TournamentShowsOpponentsAndTopRanksAndStartsAFight()
	{
		using (Game game = new Game())
		{
			// Refresh must raise an alert, the rank list is opened and closed, then the second
			// opponent's panel starts the fight.
			string output = game.Play(Game.SignIn + "click btn_jingjichang_s\nwait 1\nclick btn_biwu_active\nwait 2\ntree BiwuPanel/m_biwu\ntree BiwuPanel/info\n"
				+ "click btn_refresh\nwait 0.3\ntree AlertBox\nclick btn_rank\nwait 1\ntree BiwuPanel/rank\nclick btn_close_rank\n"
				+ "click m_opponents/grp_player_2\nwait 1\ntree OpponentPanel\nclick OpponentPanel/btn_battle\nwait 3\ntree UI Root");
			string server = game.ServerOutput;
			Assert.Contains("txt_name \"Xu Huang\"", output);
			Assert.Contains("txt_name \"Yue Jin\"", output);
			Assert.Contains("txt_rank_main \"8\"", output);
			Assert.Contains("txt_score_main \"120\"", output);
			Assert.Contains("txt_content \"The opponents cannot be refreshed yet.\"", output);
			Assert.Contains("recv CBiwuTopRank", server);
			Assert.Contains("txt_name \"Lu Bu\"", output);
			Assert.Contains("txt_score \"300\"", output);
			Assert.Contains("txt_cardName \"Huang Zhong\"", output);
			int fight = server.IndexOf("recv CStartBiwuBattle {roleId=5002, isRevenge=false}", System.StringComparison.Ordinal);
			Assert.True(fight >= 0 && server.IndexOf("send SBattleStart", fight, System.StringComparison.Ordinal) > fight, server);
			Assert.Contains("BattlePanel", output.Substring(output.LastIndexOf("> tree UI Root", System.StringComparison.Ordinal)));
		}
	}

	[Fact]
	public async Task AClosedTournamentShowsItsTopThree()
	{
		using (Game game = new Game())
		{
			// Started before Play, which blocks until the player quits. Once the server prints
			// send SLoginFinished, it pushes a closed tournament with no enemies.
			Task push = game.SendAfter("send SLoginFinished", "send SBiwuInfo {info={rank=8, score=120, timeleft=0, isOpen=false, enemies=[]}}");
			string output = game.Play(Game.SignIn + "click btn_jingjichang_s\nwait 1\nclick btn_biwu_active\nwait 2\ntree BiwuPanel/m_biwu");
			// Awaiting lets an exception from the push fail the test before Dispose stops the
			// server.
			await push;
			Assert.Contains("recv CBiwuTopRank", game.ServerOutput);
			Assert.Contains("txt_name \"Lu Bu\"", output);
		}
	}

	[Fact]
	public void BountiesListAndTheNextAwardIsTaken()
	{
		using (Game game = new Game())
		{
			string output = game.Play(Game.SignIn + "click btn_wanted\nwait 1\ntree WantedPanel\nclick cell(Clone)/status/btn_get_reward\nwait 1\ntree GeneralRewardPanel\n"
				+ "click btn_accept_reward\nwait 1\ntree WantedPanel/main/jiangli\nclick WantedPanel/main/btn_close\nwait 1\ntree m_top/gem");
			Assert.Contains("txt_title \"Rebel Archers\"", output);
			Assert.Contains("txt_tips \"Win Guangzong.\"", output);
			Assert.Contains("txt_reward_amount_4 \"110\"", output);
			Assert.Contains("recv CGetZhengZhanAward {id=5002}", game.ServerOutput);
			// The reward panel pairs 20 with Diamonds; after acceptance the bounty's m_received
			// part shows the same amount as "x 20".
			Assert.Contains("txt_reward_amount \"20\"\n        txt_reward_desc \"Diamonds\"", output.Replace("\r", ""));
			Assert.Contains("m_received\n        head\n          m_head_frame\n          m_head_icon [head_rebel]\n        jiangli\n          txt_reward_amount \"x 20\"", output.Replace("\r", ""));
			Assert.Contains("txt_gem \"520\"", output);
		}
	}

	[Fact]
	public void MinesAreExploitedExploredGivenUpAndRobbed()
	{
		using (Game game = new Game())
		{
			// The script exploits a mine with heads 2 and 3, then swaps slot 3 to head 1 and makes
			// slot 3 the main hero. It takes a rob token, tries a further exploit, and explores
			// and gives up an enemy mine. Finally it explores again and robs with heads 1 and 4.
			string output = game.Play(Game.SignIn + "click btn_mine_s\nwait 1\nclick btn_exploit\nwait 1\nclick btn_select_mine_money\nwait 1\nclick btn_select_mine_2\nwait 1\n"
				+ "click panel/cell/m_heads/m_head2\nclick panel/cell/m_heads/m_head3\nclick HeroSelectPanel/btn_ok\nwait 1\n"
				+ "click m_formation_self/m_heads/grp_head3\nwait 1\nclick panel/cell/m_heads/m_head1\nclick HeroSelectPanel/btn_ok\nwait 1\n"
				+ "click btn_set_main\nwait 0.5\nclick m_formation_self/m_heads/grp_head3\nclick m_mask_main_skill\nwait 1\ntree MinePanel/m_my_mines\n"
				+ "click btn_be_robbed_log\nwait 1\nclick btn_get_rob_token\nwait 0.5\ntree MinePanel/common\nclick btn_close_robbed_log\nwait 1\nclick btn_back_my_mines\n"
				+ "click btn_exploit\nwait 0.3\ntree AlertBox\nclick btn_explore\nwait 1\ntree MinePanel/m_mine_enemy/wanjiaming\nclick btn_back_mine_enemy\nwait 0.5\nclick MessageBox/m_main/btn_ok\nwait 1\n"
				+ "click btn_explore\nwait 1\nclick btn_rob\nwait 1\nclick panel/cell/m_heads/m_head1\nclick panel/cell/m_heads/m_head4\nclick HeroSelectPanel/btn_ok\nwait 1\n"
				+ "click OtherFormationPanel/info/btn_start_battle\nwait 1");
			string server = game.ServerOutput;
			Assert.Contains("recv CExploit {mineTypeId=5002, formation={troops=[{heroId=1002, position=1, isMain=true", server);
			Assert.Contains("txt_mine_name_self \"My Silver Mine\"", output);
			// After the swap, hero 1001 fills position 3 while 1002 stays main; the main flag
			// changes only through the CSetMineMainHero checked next.
			Assert.Contains("recv CSetMineFormation {mineId=50101, formation={troops=[{heroId=1002, position=1, isMain=true, heroTypeId=2, level=10, evolveLevel=0}, {heroId=1003, position=2, isMain=false, heroTypeId=3, level=8, evolveLevel=0}, {heroId=1001, position=3", server);
			Assert.Contains("recv CSetMineMainHero {mineId=50101, pos=3}", server);
			Assert.Contains("m_head_pic [head_liubei]\n          m_main_mark", output.Replace("\r", ""));
			Assert.Contains("recv CGetRobToken", server);
			Assert.Contains("txt_rob_token_own \"5/30\"", output);
			Assert.Contains("txt_content \"You hold as many mines as you can.\"", output);
			Assert.Contains("txt_mine_name_enemy \"Xu Huang's Silver Mine\"", output);
			Assert.Contains("recv CGiveupExploredMine", server);
			int rob = server.IndexOf("recv CRob {formation={troops=[{heroId=1001, position=1, isMain=true", System.StringComparison.Ordinal);
			Assert.True(rob >= 0 && server.IndexOf("send SBattleStart", rob, System.StringComparison.Ordinal) > rob, server);
		}
	}

	[Fact]
	public void ARobWithoutTokensLeftIsRefusedAndOffersToBuyOne()
	{
		using (Game game = new Game())
		{
			// Robbing here must not open the hero selection: a message box offers a paid chance
			// instead, and accepting it buys one.
			string output = game.Play(Game.SignIn + "click btn_mine_s\nwait 1\nclick btn_explore\nwait 1\ntree MinePanel/common\nclick btn_rob\nwait 0.5\ntree MessageBox\ntree HeroSelectPanel\n"
				+ "click MessageBox/m_main/btn_ok\nwait 1\ntree MinePanel/common");
			Assert.Contains("txt_rob_token_own \"1/30\"", output);
			Assert.Contains("txt_content \"Spend 20 diamonds on a rob chance? (2 left today)\"", output);
			// tree prints this error when the path has no active object, so HeroSelectPanel never
			// opened.
			Assert.Contains("error: no active object at HeroSelectPanel", output);
			Assert.DoesNotContain("recv CRob", game.ServerOutput);
			Assert.Contains("recv CBuyToken", game.ServerOutput);
			Assert.Contains("txt_rob_token_own \"2/30\"", output);
		}
	}
}
