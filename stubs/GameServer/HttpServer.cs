// Stand-in for the sign-in server and the update and notice server: HTTP on 127.0.0.1.
// POST /auth signs in (see Authenticate); any other path is a file of the www folder, for any
// method. The client asks (LoginMgr, NoticeMgr, config.txt's [update] and [notice] addresses):
//   <update address>/version.txt     three lines: client version (x.y.z), server version, server
//                                    list version. The first line equal to the client's own
//                                    res/version.txt means no update.
//   <update address>/serverlist.xml  <root><server id= name= host= port= status=/>...</root>
//   <notice address>                 the notice text (www/notice.txt); empty text shows no notice.
// An update package: make the first line of www/version.txt newer in its last number only (say
// 1.0.1 for a client at 1.0.0; a newer first or second number asks for a new client instead) and
// put a zip at www/<new version>/<client version>.zip, here www/1.0.1/1.0.0.zip. The client reads
// its length, downloads it and unpacks each entry into its data folder, entry names relative to
// that folder (res/cfg/cfg.Hero.oc replaces that table); afterwards it keeps the new version.
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using auth.msg.client;

namespace GameServer
{
	public class HttpServer
	{
		private readonly string folder;
		private HttpListener listener;

		/// <summary>
		/// Serves the files of folder.
		/// </summary>
		public HttpServer(string folder)
		{
			this.folder = Path.GetFullPath(folder);
		}

		public void Start(int port)
		{
			listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			Thread accepting = new Thread(AcceptRequests);
			accepting.IsBackground = true;
			accepting.Start();
		}

		public void Stop()
		{
			listener.Close();
		}

		private void AcceptRequests()
		{
			try
			{
				while (true)
				{
					HttpListenerContext context = listener.GetContext();
					Task.Run(delegate() { Answer(context); });
				}
			}
			catch (Exception)
			{
				// The listener was stopped.
			}
		}

		private void Answer(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			HttpListenerResponse response = context.Response;
			string path = Uri.UnescapeDataString(request.Url.AbsolutePath);
			try
			{
				byte[] body;
				if (request.HttpMethod == "POST" && path == "/auth")
				{
					MemoryStream posted = new MemoryStream();
					request.InputStream.CopyTo(posted);
					body = Authenticate(posted.ToArray());
					response.ContentType = "application/octet-stream";
				}
				else
				{
					string file = Path.GetFullPath(Path.Combine(folder, path.TrimStart('/')));
					if (!file.StartsWith(folder + Path.DirectorySeparatorChar, StringComparison.Ordinal) || !File.Exists(file))
					{
						response.StatusCode = 404;
						Output.Line("http " + request.HttpMethod + " " + path + " -> 404");
						response.Close();
						return;
					}
					body = File.ReadAllBytes(file);
					response.ContentType = ContentTypeOf(file);
				}
				response.StatusCode = 200;
				response.ContentLength64 = body.Length;
				if (request.HttpMethod != "HEAD")
				{
					response.OutputStream.Write(body, 0, body.Length);
				}
				Output.Line("http " + request.HttpMethod + " " + path + " -> 200, " + body.Length + " bytes");
				response.Close();
			}
			catch (Exception exception)
			{
				Output.Line("http " + request.HttpMethod + " " + path + " failed: " + exception.Message);
				response.Abort();
			}
		}

		private static string ContentTypeOf(string file)
		{
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".txt":
					return "text/plain; charset=utf-8";
				case ".xml":
					return "text/xml; charset=utf-8";
				case ".zip":
					return "application/zip";
				default:
					return "application/octet-stream";
			}
		}

		/// <summary>
		/// The sign-in answer, kept to the format of the client's AuthMgr. The request body is a
		/// marshalled CPlatformLogin whose data holds the account and the password (strings, in
		/// that order). The answer is an Octets: an int code (0 signed in), the userId (string),
		/// the sessionKey (string). Any non-empty account signs in as "u_" + account with a fresh
		/// session key; an empty one, or a body that cannot be read, gets code 1 and empty strings.
		/// </summary>
		public static byte[] Authenticate(byte[] requestBody)
		{
			string account = string.Empty;
			try
			{
				CPlatformLogin login = new CPlatformLogin();
				new Share.Octets(requestBody, requestBody.Length).pop(login);
				account = login.data.pop_string();
			}
			catch (Share.MarshalException exception)
			{
				Output.Line("auth: the request cannot be read: " + exception.Message);
			}
			Share.Octets answer = new Share.Octets();
			if (account.Length == 0)
			{
				answer.push(1).push(string.Empty).push(string.Empty);
				Output.Line("auth account=\"\" -> code=1");
			}
			else
			{
				string userId = "u_" + account;
				string sessionKey = Guid.NewGuid().ToString("N");
				answer.push(0).push(userId).push(sessionKey);
				Output.Line("auth account=" + ValueText.Quote(account) + " -> code=0 userId=" + ValueText.Quote(userId) + " sessionKey=" + ValueText.Quote(sessionKey));
			}
			byte[] bytes = new byte[answer.Size];
			Array.Copy(answer.getBytes(), bytes, answer.Size);
			return bytes;
		}
	}
}
