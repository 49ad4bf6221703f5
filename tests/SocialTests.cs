/*
 * The social screens are checked through scripts that begin with Game.SignIn: the friend list and
 * requests, search by name, a friend's army as stage backup, friend and world chat, and mail. Each
 * test checks both the dumped screen trees and the client messages the server log records as
 * received. Where the server must push something during the script, SendAfter is started before
 * Play and awaited afterwards.
 */
using System.Threading;
using System.Threading.Tasks;
using Xunit;

public class SocialTests
{
	[Fact]
	public void FriendsAreListedAcceptedRefusedShownAndRemoved()
	{
		using (Game game = new Game())
		{
			// The clicks follow one path: the friend list, the request list with one accept and
			// one refuse, back, a friend's details, deletion confirmed in the message box, and
			// last the friend count.
			string output = game.Play(Game.SignIn + "click btn_haoyou\nwait 1\ntree FriendPanel\nclick FriendPanel/btn_addFriend\nwait 1\n"
				+ "click scp_request/panel/cell/m_friend/btn_accept\nwait 1\nclick scp_request/panel/cell/m_friend/btn_reject\nwait 1\nclick RequestPanel/pre/btn_back\nwait 1\n"
				+ "click scp_friend/panel/cell/m_friend/btn_detail\nwait 1\ntree FriendInfoPanel/baseinfo\nclick FriendInfoPanel/anniu/btn_delete\nclick MessageBox/m_main/btn_ok\nwait 1\ntree FriendPanel/amount");
			string server = game.ServerOutput;
			Assert.Contains("m_name \"Sun Ce\"", output);
			Assert.Contains("m_name \"Ma Chao\"", output);
			// Role 6003 is confirmed and 6005 refused, in the order of the accept and reject
			// clicks.
			Assert.Contains("recv CConfirmFriendRequest {roleId=6003}", server);
			Assert.Contains("recv CRemoveFriendRequest {roleId=6005}", server);
			Assert.Contains("txt_name \"Sun Ce\"", output);
			Assert.Contains("txt_zhanli \"3200\"", output);
			Assert.Contains("recv CRemoveFriend {roleId=6001}", server);
			// Two friends, Lu Meng accepted, Sun Ce removed.
			Assert.Contains("txt_friendNum \"2/25\"", output);
			Assert.DoesNotContain("Exception", output);
		}
	}

	[Fact]
	public void AnEmptyFriendNameIsRefusedAndANameFindsTheRoleToAsk()
	{
		using (Game game = new Game("friend-search.txt"))
		{
			// The first search runs while the input is still empty, so tree AlertBox can catch the
			// warning; the name is typed only before the second search.
			string output = game.Play(Game.SignIn + "click btn_haoyou\nwait 1\nclick FriendPanel/btn_addFriend\nwait 1\nclick RequestPanel/btn_search\nwait 0.5\ntree AlertBox\n"
				+ "type RequestPanel/m_input Zhou Yu\nclick RequestPanel/btn_search\nwait 1\ntree FriendInfoPanel/baseinfo\nclick FriendInfoPanel/anniu/btn_request\nwait 1");
			string server = game.ServerOutput;
			Assert.Contains("txt_content \"Please enter a name.\"", output);
			// The first CSearchFriend in the log must be the one that carries Zhou Yu, so the
			// empty search must not have sent one.
			Assert.Equal(server.IndexOf("recv CSearchFriend", System.StringComparison.Ordinal), server.IndexOf("recv CSearchFriend {name=\"Zhou Yu\"}", System.StringComparison.Ordinal));
			Assert.Contains("txt_name \"Zhou Yu\"", output);
			Assert.Contains("recv CFriendRequest {roleId=6004, sendNotification=true}", server);
		}
	}

	[Fact]
	public void AFriendsArmyIsChosenAsBackupForAStage()
	{
		using (Game game = new Game())
		{
			// The #1 suffix selects one of several objects on the same path, and the tree of that
			// same cell shows whether it is marked before the battle starts.
			string output = game.Play(Game.SignIn + "click btn_zhanyi\nwait 2\nclick m_stage_grid_boss(Clone)\nwait 1\nclick btn_fight_first_time\nwait 1\n"
				+ "click scp_army/panel/cell(Clone)/m_amry/ckb_army#1\nwait 0.5\ntree scp_army/panel/cell(Clone)#1\nclick SelectFriendAmryPanel/btn_start\nwait 1");
			Assert.Contains("recv CGetFriendArmy", game.ServerOutput);
			Assert.Contains("m_name \"Sun Ce\"", output);
			Assert.Contains("m_selected_mark", output);
			// The start request carries the boss stage's id and 6001, the role behind the army
			// picked above.
			Assert.Contains("recv CStartStageBattle {stageId=4103, friendRoleId=6001}", game.ServerOutput);
		}
	}

	[Fact]
	public async Task FriendChatShowsTheConversationSendsAndReceives()
	{
		using (Game game = new Game())
		{
			// The reply is keyed on the client's own CFriendMessage, and the wait 3 before the
			// chat dump leaves it time to show.
			Task push = game.SendAfter("recv CFriendMessage", "send SFriendMessage {roleId=6001, content=\"At the river ford.\"}");
			string output = game.Play(Game.SignIn + "click btn_haoyou\nwait 1\nclick scp_friend/panel/cell/m_friend/btn_detail\nwait 1\nclick FriendInfoPanel/anniu/btn_sendMessage\nwait 1\n"
				+ "type FriendChatPanel/m_input Where shall we meet?\nclick FriendChatPanel/btn_send\nwait 3\ntree FriendChatPanel/scp_chat");
			await push;
			Assert.Contains("recv CReviewFriendConversation {roleId=6001}", game.ServerOutput);
			// No script line types this text, so it comes from the conversation the client
			// fetched.
			Assert.Contains("m_message \"Shall we ride together?\"", output);
			Assert.Contains("recv CFriendMessage {content=\"Where shall we meet?\", roleId=6001}", game.ServerOutput);
			Assert.Contains("m_message \"Where shall we meet?\"", output);
			Assert.Contains("m_message \"At the river ford.\"", output);
		}
	}

	[Fact]
	public async Task WorldChatJoinsSendsReceivesAndABroadcastScrollsIn()
	{
		using (Game game = new Game())
		{
			// The pushes are chained: the world line follows the client's CSendChat, and the
			// broadcast is keyed on that line's text.
			Task push = game.SendAfter("recv CSendChat", "send SChat {channelType=1, message={content=\"The pass is ours!\", sender=\"Zhou Yu\", timestamp=1700000180, mainHeroTypeId=4, level=11, vipLevel=1}}");
			Task broadcast = game.SendAfter("The pass is ours!", "send SBroadCastMessage {message=\"Sun Ce has taken the city of Wu!\", num=1}");
			// No wait separates the two sends, and tree AlertBox runs straight after them to catch
			// the alert while it shows.
			string output = game.Play(Game.SignIn + "click btn_chat\nwait 1\ntype ChatPanel/root/m_input Well met, all of you.\nclick ChatPanel/root/btn_send\n"
				+ "type ChatPanel/root/m_input And farewell.\nclick ChatPanel/root/btn_send\ntree AlertBox\nwait 3\ntree ChatPanel/root/content\ntree BroadcastPanel");
			await push;
			await broadcast;
			Assert.Contains("recv CJoinChatRoom {channelType=1, timestamp=0}", game.ServerOutput);
			Assert.Contains("txt_message_other \"Who will join me against the Yellow Turbans?\"", output);
			Assert.Contains("recv CSendChat {channelType=1, message=\"Well met, all of you.\"}", game.ServerOutput);
			Assert.Contains("txt_message_self \"Well met, all of you.\"", output);
			// The second line comes too soon after the first.
			Assert.Contains("txt_content \"You are speaking too fast. Please wait a moment.\"", output);
			// The refused line never reaches the server log.
			Assert.DoesNotContain("And farewell.", game.ServerOutput);
			Assert.Contains("txt_message_other \"The pass is ours!\"", output);
			Assert.Contains("txt_broadcast \"Sun Ce has taken the city of Wu!\"", output);
		}
	}

	[Fact]
	public void MailIsReadItsAttachmentsTakenAndItIsDeleted()
	{
		using (Game game = new Game())
		{
			// Two mails are opened in turn, then a reward is taken and a mail deleted, and the
			// gold is read on the main screen after leaving mail.
			string output = game.Play(Game.SignIn + "click btn_youjian\nwait 1\ntree MailPanel/m_mail_list\nclick scp_mail/panel/cell(Clone)/mail/m_caption#2\nwait 0.5\n"
				+ "click scp_mail/panel/cell(Clone)/mail/m_caption#1\nwait 0.5\nclick cell(Clone)/mail/m_content/m_rewardInfo/btn_get_item\nwait 1\ntree GeneralRewardPanel\nclick btn_accept_reward\nwait 0.5\n"
				+ "click cell(Clone)/mail/m_content/btn_delete#1\nclick MessageBox/m_main/btn_ok\nwait 1\ntree MailPanel/GameObject\nclick MailPanel/btn_back\nwait 1\ntree MainPanel/m_ui/m_top/gold");
			string server = game.ServerOutput;
			Assert.Contains("txt_subject \"Supplies for your army\"", output);
			Assert.Contains("recv CReadMail {id=6001}", server);
			Assert.Contains("recv CGetMailReward {id=6002}", server);
			Assert.Contains("txt_reward_desc \"Iron essence\"", output);
			Assert.Contains("txt_reward_desc \"Sword fragment\"", output);
			// The sign-in test shows 25000 gold, so the taken reward adds 1000.
			Assert.Contains("txt_gold \"26000\"", output);
			Assert.Contains("recv CDeleteMail {id=6002}", server);
			Assert.Contains("txt_mailNum \"2\"", output);
			Assert.DoesNotContain("Exception", output);
		}
	}
}
