using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Net
{
	/// <summary>
	/// Knows every message by its type number (one prototype each, added with addMessageType),
	/// opens client sessions and is told when a session comes and goes. dispatchMessage is called
	/// on the session's network thread for every message received.
	/// </summary>
	public abstract class Manager
	{
		private readonly Dictionary<int, Type> messageTypes = new Dictionary<int, Type>();

		protected Manager()
		{
		}

		public void addMessageType(Message msg)
		{
			messageTypes[msg.getType()] = msg.GetType();
		}

		/// <summary>
		/// A new, empty message of the given type number, or null for a number not added.
		/// </summary>
		public Message CreateMessage(int type)
		{
			Type messageType;
			if (!messageTypes.TryGetValue(type, out messageType))
			{
				return null;
			}
			return (Message)Activator.CreateInstance(messageType);
		}

		/// <summary>
		/// Connects in the background: OnAddSession on success, OnDelSession(null) on failure.
		/// </summary>
		public void CreateClientSession(string host, int port)
		{
			Task.Run(delegate()
			{
				TcpClient client = new TcpClient();
				try
				{
					client.Connect(host, port);
				}
				catch (Exception)
				{
					client.Close();
					OnDelSession(null);
					return;
				}
				AddSession(client);
			});
		}

		/// <summary>
		/// Takes an open connection as a session and starts reading from it.
		/// </summary>
		public Session AddSession(TcpClient client)
		{
			Session session = new Session(this, client);
			OnAddSession(session);
			session.Start();
			return session;
		}

		internal void RemoveSession(Session session)
		{
			OnDelSession(session);
		}

		protected abstract void OnAddSession(Session session);
		protected abstract void OnDelSession(Session session);
		public abstract void dispatchMessage(Session session, Message msg);
	}
}
