/*
 * Each sign-in test runs a newline-separated script of wait, click, type and tree commands through
 * Play, then searches both the returned output and the server's log. The first test links the two
 * steps: the userId and sessionKey taken from the auth line must reappear in a CLogin that comes
 * after the Bind for server 2.
 */
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

public class SignInTests
{
	[Fact]
	public void SignInOnTheSecondServerReachesTheMainScreenOfTheRole()
	{
		using (Game game = new Game())
		{
			string output = game.Play("wait 5\nclick PlatformLoginPanel\nclick btn_account_manage\ntype inp_username alice\ntype inp_password secret\nclick PlatformLoginPanel/btn_ok\nwait 2\n"
				+ "click m_select_server\nclick scp_server_list/panel/cell(Clone)#2\nclick btn_login\nwait 5\ntree MainPanel/m_ui/m_top");
			string server = game.ServerOutput;
			Match auth = Regex.Match(server, "auth account=\"alice\" -> code=0 userId=(\"[^\"]+\") sessionKey=(\"[^\"]+\")");
			Assert.True(auth.Success, server);
			int bind = server.IndexOf("recv Bind {serverId=2}", System.StringComparison.Ordinal);
			int login = server.IndexOf("recv CLogin {userId=" + auth.Groups[1].Value + ", sessionKey=" + auth.Groups[2].Value + "}", System.StringComparison.Ordinal);
			// A missing Bind gives -1 and fails the first check, and a missing or earlier CLogin
			// fails the second.
			Assert.True(bind >= 0 && login > bind, server);
			Assert.Contains("txt_role_name \"Alice\"", output);
			Assert.Contains("txt_lv \"10\"", output);
			Assert.Contains("txt_gold \"25000\"", output);
			Assert.Contains("txt_gem \"500\"", output);
			Assert.DoesNotContain("Exception", output);
		}
	}

	[Fact]
	public void AnEmptyAccountIsIgnored()
	{
		using (Game game = new Game())
		{
			string output = game.Play("wait 5\ntype inp_password secret\nclick PlatformLoginPanel/btn_ok\nwait 2\ntree PlatformLoginPanel");
			// Carriage returns are dropped so the indented tree text matches, and btn_ok still
			// under the login panel shows it stayed open.
			Assert.Contains("PlatformLoginPanel\n  btn_ok", output.Replace("\r", ""));
			Assert.DoesNotContain("auth account", game.ServerOutput);
		}
	}

	[Fact]
	public async Task BackToLoginFromTheServerEndsInTheLoginScreen()
	{
		using (Game game = new Game())
		{
			// The push is started before Play and awaited after it, so it can land while the
			// script is still running.
			Task push = game.SendAfter("send SLoginFinished", "send SBackToLogin");
			string output = game.Play(Game.SignIn + "wait 3\ntree MessageBox\nclick MessageBox/m_main/btn_ok\nwait 1\ntree LoginPanel/center/m_main_info");
			await push;
			Assert.Contains("txt_content \"You have been logged out. Please log in again.\"", output);
			Assert.Contains("m_main_info\n  btn_account_manage\n  btn_login", output.Replace("\r", ""));
			Assert.Contains("session 1 closed", game.ServerOutput);
		}
	}
}
