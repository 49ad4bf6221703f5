using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Share;

namespace Net
{
	/// <summary>
	/// One TCP connection. Every message travels as a frame: its type as an int, its body's length
	/// as an int, then the body that marshal wrote. A thread reads frames and hands each decoded
	/// message to the manager's dispatchMessage; when the connection ends the manager's
	/// OnDelSession is called once.
	/// </summary>
	public class Session
	{
		private readonly Manager manager;
		private readonly TcpClient client;
		private readonly NetworkStream stream;
		private int closed;

		public Session(Manager manager, TcpClient client)
		{
			this.manager = manager;
			this.client = client;
			stream = client.GetStream();
		}

		/// <summary>
		/// Starts the thread that reads frames.
		/// </summary>
		public void Start()
		{
			Thread thread = new Thread(ReceiveLoop);
			thread.IsBackground = true;
			thread.Start();
		}

		public void Send(Message msg)
		{
			Octets body = msg.marshal(new Octets());
			Octets frame = new Octets();
			frame.push(msg.getType());
			frame.push(body);
			try
			{
				lock (stream)
				{
					stream.Write(frame.getBytes(), 0, frame.Size);
				}
			}
			catch (Exception)
			{
				Close();
			}
		}

		public void Close()
		{
			if (Interlocked.Exchange(ref closed, 1) == 0)
			{
				client.Close();
				manager.RemoveSession(this);
			}
		}

		private void ReceiveLoop()
		{
			try
			{
				byte[] header = new byte[8];
				while (true)
				{
					stream.ReadExactly(header, 0, header.Length);
					Octets head = new Octets(header, header.Length);
					int type = head.pop_int();
					int length = head.pop_int();
					byte[] body = new byte[length];
					stream.ReadExactly(body, 0, length);
					Message msg = manager.CreateMessage(type);
					if (msg != null)
					{
						msg.unmarshal(new Octets(body, length));
						manager.dispatchMessage(this, msg);
					}
				}
			}
			catch (Exception)
			{
				// The peer closed the connection, it broke, or a frame could not be decoded.
			}
			Close();
		}
	}
}
