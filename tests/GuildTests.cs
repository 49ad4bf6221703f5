/*
 * Covers guild creation, a refused empty name and the guild war screen. OpenCreate opens the
 * create panel. Create builds on it by typing Shu and pressing create, and the creation and war
 * tests start from that script. The empty-name test uses OpenCreate alone, presses create with the
 * field left blank, and checks that no request was logged.
 */
using Xunit;

public class GuildTests
{
	const string OpenCreate = "click btn_juntuan_s\nwait 1\nclick JunTuanMainPanel/btn_create\nwait 1\n";

	const string Create = OpenCreate + "type JunTuanCreatePanel/m_input Shu\nclick JunTuanCreatePanel/btn_create\nwait 2\n";

	[Fact]
	public void CreatingAGuildMakesHerItsLeader()
	{
		using (Game game = new Game())
		{
			// The info tab is dumped first; the members tab is then opened, and the member name
			// and the 3/20 count are read from that second dump.
			string output = game.Play(Game.SignIn + Create + "tree JunTuanPanel/m_xinxi\nclick btn_chengyuan_off\nwait 1\ntree JunTuanPanel/m_chengyuan");
			Assert.Contains("recv CCreateJunTuan {name=\"Shu\"}", game.ServerOutput);
			Assert.Contains("txt_juntuan_name_info \"Shu\"", output);
			Assert.Contains("txt_tuanzhang_name \"Alice\"", output);
			Assert.Contains("txt_role_name \"Huang Zhong\"", output);
			Assert.Contains("txt_member_num_chengyuan \"3/20\"", output);
		}
	}

	[Fact]
	public void AnEmptyGuildNameIsRefused()
	{
		using (Game game = new Game())
		{
			string output = game.Play(Game.SignIn + OpenCreate + "click JunTuanCreatePanel/btn_create\nwait 0.5\ntree AlertBox");
			Assert.Contains("txt_content \"Please enter the guild's name.\"", output);
			// No CCreateJunTuan in the log shows that the blank name was stopped before any
			// request was sent.
			Assert.DoesNotContain("recv CCreateJunTuan", game.ServerOutput);
		}
	}

	[Fact]
	public void GuildWarShowsHerGuildsMatchAndRecords()
	{
		using (Game game = new Game())
		{
			string output = game.Play(Game.SignIn + Create + "click JunTuanPanel/btn_back\nwait 1\nclick btn_jingjichang_s\nwait 1\nclick btn_junTuan_active\nwait 1\n"
				+ "click JuntuanzhanMainPanel/shouye/btn_kaishi\nwait 1\ntree JuntuanDuizhanPanel");
			Assert.Contains("recv CGetSelfJuntuanzhanInfo", game.ServerOutput);
			Assert.Contains("txt_name \"Shu\"", output);
			Assert.Contains("txt_name \"Wolves of Liang\"", output);
			Assert.Contains("txt_content \"Huang Zhong held off Han Sui.\"", output);
			Assert.Contains("txt_chang \"Round 1\"", output);
		}
	}
}
