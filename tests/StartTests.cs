/*
 * The start-up tests cover a plain start, with its notice and server list, and an update. For the
 * update test, a version file and a zip are written into game.Www before Play, and the zip's entry
 * is later found unpacked under game.Data.
 */
using System.IO;
using System.IO.Compression;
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

	[Fact]
	public void ANewerVersionIsDownloadedAndUnpackedIntoTheDataFolder()
	{
		using (Game game = new Game())
		{
			// The zip's only entry, res/version.txt, gets the same text, so once it is unpacked
			// the data folder reports 1.0.1.
			File.WriteAllText(Path.Combine(game.Www, "version.txt"), "1.0.1\n1.0.1\n1\n");
			Directory.CreateDirectory(Path.Combine(game.Www, "1.0.1"));
			using (ZipArchive zip = ZipFile.Open(Path.Combine(game.Www, "1.0.1", "1.0.0.zip"), ZipArchiveMode.Create))
			using (StreamWriter entry = new StreamWriter(zip.CreateEntry("res/version.txt").Open()))
			{
				entry.Write("1.0.1\n1.0.1\n1\n");
			}
			string output = game.Play("wait 5\nclick MessageBox/m_main/btn_ok\nwait 3\ntree LoginPanel/center/m_main_info");
			Assert.Contains("txt_version \"Version 1.0.1\"", output);
			Assert.StartsWith("1.0.1", File.ReadAllText(Path.Combine(game.Data, "res", "version.txt")));
		}
	}
}
