// Stand-in for the game server, its sign-in server and its update and notice server, on
// 127.0.0.1. It holds no game rules and never reports a payment: it answers what its reply file
// says and pushes what is typed.
//     dotnet run --project stubs/GameServer -- [--port 7000] [--http-port 7001]
//         [--replies FILE] [--also FILE] [--www FOLDER] [--keepalive SECONDS]
// --also names a further reply file (it may be given more than once): the requests it has rules for
// are answered by those rules instead of the reply file's.
// Typed on standard input: `send Name {field=value, ...}` sends that message to every client,
// `reload` reads the reply file again, `quit` stops. When standard input ends the server keeps
// running until it is stopped.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public const int DefaultPort = 7000;
		public const int DefaultHttpPort = 7001;
		public const int DefaultKeepAliveSeconds = 20;

		public static int Main(string[] arguments)
		{
			int port = DefaultPort;
			int httpPort = DefaultHttpPort;
			int keepAliveSeconds = DefaultKeepAliveSeconds;
			string folder = OwnFolder();
			List<string> repliesPaths = new List<string> { Path.Combine(folder, "replies.txt") };
			string wwwPath = Path.Combine(folder, "www");
			for (int index = 0; index < arguments.Length; index++)
			{
				string value = index + 1 < arguments.Length ? arguments[index + 1] : null;
				switch (arguments[index])
				{
					case "--port":
						port = int.Parse(value);
						break;
					case "--http-port":
						httpPort = int.Parse(value);
						break;
					case "--replies":
						repliesPaths[0] = value;
						break;
					case "--also":
						repliesPaths.Add(value);
						break;
					case "--www":
						wwwPath = value;
						break;
					case "--keepalive":
						keepAliveSeconds = int.Parse(value);
						break;
					default:
						Console.Error.WriteLine("usage: GameServer [--port 7000] [--http-port 7001] [--replies FILE] [--also FILE] [--www FOLDER] [--keepalive SECONDS]");
						return 2;
				}
				index++;
			}

			MessageCatalog catalog = new MessageCatalog();
			ReplyFile replies = ReplyFile.Read(repliesPaths, catalog);
			Server server = new Server(catalog, replies);
			HttpServer http = new HttpServer(wwwPath);
			try
			{
				port = server.Start(port, keepAliveSeconds);
				http.Start(httpPort);
			}
			catch (Exception exception)
			{
				Console.Error.WriteLine("GameServer cannot listen on 127.0.0.1 port " + port + " (tcp) or " + httpPort + " (http): " + exception.Message);
				return 1;
			}
			Output.Line("GameServer listening: tcp 127.0.0.1:" + port + ", http http://127.0.0.1:" + httpPort + "/ (" + catalog.Prototypes.Count + " message types, " + replies.Count + " reply rules from " + string.Join(", ", repliesPaths) + ", files from " + wwwPath + ")");

			ManualResetEvent stopped = new ManualResetEvent(false);
			Console.CancelKeyPress += delegate(object sender, ConsoleCancelEventArgs cancel)
			{
				cancel.Cancel = true;
				stopped.Set();
			};
			Thread typing = new Thread(delegate()
			{
				ReadCommands(server, catalog, repliesPaths, stopped);
			});
			typing.IsBackground = true;
			typing.Start();
			stopped.WaitOne();
			server.Stop();
			http.Stop();
			Output.Line("GameServer stopped");
			return 0;
		}

		/// <summary>
		/// The folder of this project (the one holding replies.txt), found upwards from the built
		/// program, so that edits of replies.txt and www need no build.
		/// </summary>
		private static string OwnFolder()
		{
			DirectoryInfo directory = new DirectoryInfo(AppContext.BaseDirectory);
			while (directory != null)
			{
				if (File.Exists(Path.Combine(directory.FullName, "replies.txt")) && File.Exists(Path.Combine(directory.FullName, "GameServer.csproj")))
				{
					return directory.FullName;
				}
				directory = directory.Parent;
			}
			return Directory.GetCurrentDirectory();
		}

		private static void ReadCommands(Server server, MessageCatalog catalog, List<string> repliesPaths, ManualResetEvent stopped)
		{
			while (true)
			{
				string line = Console.In.ReadLine();
				if (line == null)
				{
					return;
				}
				line = ValueText.WithoutComment(line).Trim();
				while (ValueText.OpenBrackets(line) > 0)
				{
					string more = Console.In.ReadLine();
					if (more == null)
					{
						break;
					}
					line += " " + ValueText.WithoutComment(more).Trim();
				}
				if (line.Length == 0)
				{
					continue;
				}
				try
				{
					ValueText reader = new ValueText(line);
					string command = reader.ReadWord();
					if (command == "quit")
					{
						stopped.Set();
						return;
					}
					else if (command == "send")
					{
						Type type;
						Value fields;
						server.Replies.ReadMessage(reader, out type, out fields);
						int count = server.SendToAll(type, fields);
						Output.Line("sent to " + count + " client" + (count == 1 ? "" : "s"));
					}
					else if (command == "reload")
					{
						server.Replies = ReplyFile.Read(repliesPaths, catalog);
						Output.Line("reloaded " + server.Replies.Count + " reply rules");
					}
					else
					{
						Output.Line("commands: send Name {field=value, ...} | reload | quit");
					}
				}
				catch (Exception exception)
				{
					Output.Line("error: " + exception.Message);
				}
			}
		}
	}
}
