using Xunit;

public class StartTests
{
	[Fact]
	public void StartReachesTheLoginScreenWithTheServerList()
	{
		using (Game game = new Game())
		{
			string output = game.Play("wait 5\ntree NoticePanel\nclick LoginPanel/center/m_main_info/m_select_server\ntree LoginPanel");
			Assert.Contains("txt_content \"Welcome to the test server.", output.Replace("\r", ""), System.StringComparison.Ordinal);
			Assert.Contains("txt_server_name \"Test server 1\"", output);
			Assert.Contains("txt_server_name \"Test server 2\"", output);
		}
	}
}
