// Stand-in for the game server: the TCP side. A Net.Manager whose sessions are the connections
// accepted on 127.0.0.1; frames are read and written by the game's own Net.Session. Every message
// received is printed and answered from the reply file; every message sent is printed. It sends a
// KeepAlive to each client now and then, as the client only answers heartbeats (its answer is not
// answered again, or the two would bounce a KeepAlive back and forth without end).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using online.msg;

namespace GameServer
{
	public class Server : Net.Manager
	{
		private readonly MessageCatalog catalog;
		private readonly Dictionary<Net.Session, int> sessionNumbers = new Dictionary<Net.Session, int>();
		private readonly Dictionary<Type, Net.Message> lastReceived = new Dictionary<Type, Net.Message>();
		private int sessionsOpened;
		private TcpListener listener;
		private Timer heartbeat;

		public Server(MessageCatalog catalog, ReplyFile replies)
		{
			this.catalog = catalog;
			Replies = replies;
			foreach (Net.Message prototype in catalog.Prototypes)
			{
				addMessageType(prototype);
			}
		}

		/// <summary>
		/// The rules in use; the reload command puts new ones here.
		/// </summary>
		public ReplyFile Replies { get; set; }

		/// <summary>
		/// Starts listening on 127.0.0.1 and returns the port (the one chosen when 0 is asked for).
		/// A KeepAlive goes to every client each heartbeatSeconds (none when 0).
		/// </summary>
		public int Start(int port, int heartbeatSeconds)
		{
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Thread accepting = new Thread(AcceptConnections);
			accepting.IsBackground = true;
			accepting.Start();
			if (heartbeatSeconds > 0)
			{
				heartbeat = new Timer(SendHeartbeat, null, heartbeatSeconds * 1000, heartbeatSeconds * 1000);
			}
			return ((IPEndPoint)listener.LocalEndpoint).Port;
		}

		public void Stop()
		{
			if (heartbeat != null)
			{
				heartbeat.Dispose();
			}
			listener.Stop();
			foreach (Net.Session session in Sessions())
			{
				session.Close();
			}
		}

		private void AcceptConnections()
		{
			try
			{
				while (true)
				{
					TcpClient client = listener.AcceptTcpClient();
					client.NoDelay = true;
					AddSession(client);
				}
			}
			catch (SocketException)
			{
				// The listener was stopped.
			}
			catch (ObjectDisposedException)
			{
			}
		}

		private List<Net.Session> Sessions()
		{
			lock (sessionNumbers)
			{
				return new List<Net.Session>(sessionNumbers.Keys);
			}
		}

		protected override void OnAddSession(Net.Session session)
		{
			int number;
			lock (sessionNumbers)
			{
				number = ++sessionsOpened;
				sessionNumbers[session] = number;
			}
			Output.Line("session " + number + " connected");
		}

		protected override void OnDelSession(Net.Session session)
		{
			int number;
			lock (sessionNumbers)
			{
				if (session == null || !sessionNumbers.TryGetValue(session, out number))
				{
					return;
				}
				sessionNumbers.Remove(session);
			}
			Output.Line("session " + number + " closed");
		}

		public override void dispatchMessage(Net.Session session, Net.Message message)
		{
			try
			{
				Answer(session, message);
			}
			catch (Exception exception)
			{
				// An error here would otherwise end the session's reading thread unseen.
				Output.Line("error: answering " + message.GetType().Name + ": " + exception);
			}
		}

		private void Answer(Net.Session session, Net.Message message)
		{
			Output.Line("recv " + catalog.NameOf(message.GetType()) + " " + Output.Fields(message));
			lock (lastReceived)
			{
				lastReceived[message.GetType()] = message;
			}
			ReplyFile replies = Replies;
			foreach (ReplyRule rule in replies.For(message.GetType()))
			{
				Net.Message reply;
				try
				{
					reply = ReplyFile.Make(rule.ReplyType, rule.Fields, message, delegate(string reference) { return Resolve(reference, message); });
				}
				catch (Exception exception)
				{
					Output.Line("error: replies line " + rule.LineNumber + ": " + exception.Message);
					continue;
				}
				Send(session, reply);
			}
		}

		/// <summary>
		/// A $reference: a field of the request, or of the last message of the named type received.
		/// </summary>
		private object Resolve(string reference, Net.Message request)
		{
			string[] path = reference.Split('.');
			if (request != null && request.GetType().GetField(path[0]) != null)
			{
				return ValueBuilder.Follow(request, path, 0);
			}
			if (!catalog.IsMessageName(path[0]))
			{
				throw new FormatException("$" + reference + ": no request field and no message is named " + path[0]);
			}
			Net.Message last;
			lock (lastReceived)
			{
				lastReceived.TryGetValue(catalog.Find(path[0]), out last);
			}
			if (last == null)
			{
				Output.Line("note: $" + reference + ": no " + path[0] + " received yet, the field stays empty");
				return null;
			}
			return ValueBuilder.Follow(last, path, 1);
		}

		/// <summary>
		/// Builds a message from `Name {fields}` (references may name received messages) and sends
		/// it to every client; returns how many got it.
		/// </summary>
		public int SendToAll(Type type, Value fields)
		{
			Net.Message message = ReplyFile.Make(type, fields, null, delegate(string reference) { return Resolve(reference, null); });
			List<Net.Session> sessions = Sessions();
			foreach (Net.Session session in sessions)
			{
				Send(session, message);
			}
			return sessions.Count;
		}

		private void Send(Net.Session session, Net.Message message)
		{
			Output.Line("send " + catalog.NameOf(message.GetType()) + " " + Output.Fields(message));
			session.Send(message);
		}

		private void SendHeartbeat(object state)
		{
			KeepAlive keepAlive = new KeepAlive();
			keepAlive.time = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			foreach (Net.Session session in Sessions())
			{
				Send(session, keepAlive);
			}
		}
	}
}
