using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

// The player paces its frames to the clock and the jobs wait for it: one game at a time keeps the
// timing of each run as the commands expect.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game from its start as the jobs run it: the stand-in server (stubs/GameServer) on free
/// loopback ports, and the player (stubs/Player) fed a command file, each its own process. The game's
/// data is a copy of StreamingAssets whose config.txt and server list point at those ports.
/// </summary>
public sealed class Game : IDisposable
{
	static readonly string bin = AppContext.BaseDirectory;
	readonly string folder = Directory.CreateTempSubdirectory("game").FullName;
	readonly Process server;
	readonly StringBuilder serverOutput = new StringBuilder();

	/// <param name="also">Further reply files of stubs/GameServer (such as new-role.txt) whose rules
	/// answer in place of replies.txt's for the same requests.</param>
	public Game(params string[] also)
	{
		string repository = Repository();
		int port = FreePort();
		int httpPort = FreePort();
		string assets = Path.Combine(folder, "StreamingAssets");
		string www = Www;
		Copy(Path.Combine(repository, "StreamingAssets"), assets);
		Copy(Path.Combine(repository, "stubs", "GameServer", "www"), www);
		Replace(Path.Combine(assets, "res", "config.txt"), ":7001/", ":" + httpPort + "/");
		Replace(Path.Combine(www, "serverlist.xml"), "\"7000\"", "\"" + port + "\"");
		Replace(Path.Combine(assets, "res", "serverlist.xml"), "\"7000\"", "\"" + port + "\"");
		server = Start("GameServer.dll", "--port " + port + " --http-port " + httpPort + " --replies " + Path.Combine(repository, "stubs", "GameServer", "replies.txt") + " --www " + www + " --keepalive 5" + string.Concat(System.Array.ConvertAll(also, file => " --also " + Path.Combine(repository, "stubs", "GameServer", file))));
		server.OutputDataReceived += delegate(object sender, DataReceivedEventArgs line)
		{
			lock (serverOutput)
			{
				serverOutput.AppendLine(line.Data);
			}
		};
		server.BeginOutputReadLine();
		for (int i = 0; i < 200 && !ServerOutput.Contains("listening"); i++)
		{
			Thread.Sleep(50);
		}
	}

	/// <summary>
	/// The folder the server's HTTP side serves (version, server list, notice, update packages).
	/// </summary>
	public string Www
	{
		get { return Path.Combine(folder, "www"); }
	}

	/// <summary>
	/// The device data folder of the last Play.
	/// </summary>
	public string Data { get; private set; }

	/// <summary>
	/// What the server printed so far: each message received and sent.
	/// </summary>
	public string ServerOutput
	{
		get
		{
			lock (serverOutput)
			{
				return serverOutput.ToString();
			}
		}
	}

	/// <summary>
	/// Starts the player with a fresh device data folder, types the commands and returns what it
	/// printed once it has quit.
	/// </summary>
	/// <param name="data">A device data folder to start on instead (such as an earlier Play's Data).</param>
	public string Play(string commands, string data = null)
	{
		Data = data ?? Directory.CreateTempSubdirectory("device").FullName;
		Process player = Start("Player.dll", "--streaming-assets " + Path.Combine(folder, "StreamingAssets") + " --data " + Data + " --speed 4");
		player.StandardInput.Write(commands.Replace("\r", "") + "\nquit\n");
		player.StandardInput.Close();
		string output = player.StandardOutput.ReadToEnd();
		player.WaitForExit();
		return output;
	}

	/// <summary>
	/// Signs in as Alice, the account with a role in replies.txt, and enters the main screen.
	/// </summary>
	public const string SignIn = "wait 5\ntype inp_username alice\ntype inp_password secret\nclick PlatformLoginPanel/btn_ok\nwait 2\nclick btn_login\nwait 5\n";

	/// <summary>
	/// Pushes a server message (a `send` line) once the server has printed the given text.
	/// </summary>
	public System.Threading.Tasks.Task SendAfter(string printed, string line)
	{
		return System.Threading.Tasks.Task.Run(delegate()
		{
			for (int i = 0; i < 600 && !ServerOutput.Contains(printed); i++)
			{
				Thread.Sleep(100);
			}
			Send(line);
		});
	}

	/// <summary>
	/// Pushes a server message to the connected clients.
	/// </summary>
	public void Send(string line)
	{
		server.StandardInput.WriteLine(line);
	}

	public void Dispose()
	{
		server.Kill();
		server.WaitForExit();
	}

	static Process Start(string dll, string arguments)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(bin, dll) + "\" " + arguments);
		start.RedirectStandardInput = true;
		start.RedirectStandardOutput = true;
		start.UseShellExecute = false;
		return Process.Start(start);
	}

	static string Repository()
	{
		DirectoryInfo directory = new DirectoryInfo(bin);
		while (!Directory.Exists(Path.Combine(directory.FullName, "StreamingAssets")))
		{
			directory = directory.Parent;
		}
		return directory.FullName;
	}

	static int FreePort()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	static void Copy(string from, string to)
	{
		foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
		{
			string target = Path.Combine(to, Path.GetRelativePath(from, file));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(file, target);
		}
	}

	static void Replace(string file, string text, string by)
	{
		File.WriteAllText(file, File.ReadAllText(file).Replace(text, by));
	}
}
