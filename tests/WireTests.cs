/*
 * The network layer is tested without the game. The tests cover Octets round trips and
 * short-buffer errors, the Conf reader, loading a table from Octets bytes, and unique type numbers
 * across all messages. A final test sends one CLogin over a real loopback TCP connection between
 * two Collecting managers, which record what arrives and set events that the test waits on with
 * timeouts.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Net;
using Share;
using Xunit;

public class WireTests
{
	[Fact]
	public void OctetsReadsBackWhatWasPushedInOrder()
	{
		Octets oc = new Octets();
		oc.push(-7).push(1L << 40).push(1.5f).push(true).push((byte)200).push((short)-3).push("名字 name");
		Octets inner = new Octets();
		inner.push(42);
		oc.push(inner);

		// Size limits the new reader to the bytes that were pushed.
		Octets read = new Octets(oc.getBytes(), oc.Size);
		Assert.Equal(-7, read.pop_int());
		Assert.Equal(1L << 40, read.pop_long());
		Assert.Equal(1.5f, read.pop_float());
		Assert.True(read.pop_bool());
		Assert.Equal(200, read.pop_byte());
		Assert.Equal(-3, read.pop_short());
		Assert.Equal("名字 name", read.pop_string());
		Assert.Equal(42, read.pop_octets().pop_int());
		// is_empty after the last pop shows that every pushed byte was consumed.
		Assert.True(read.is_empty());
	}

	[Fact]
	public void OctetsShortBufferThrows()
	{
		Octets oc = new Octets();
		oc.push(100);
		oc.push((byte)1);
		Octets read = new Octets(oc.getBytes(), oc.Size);
		// The string claims 100 bytes but only one follows.
		Assert.Throws<MarshalException>(() => read.pop_string());
	}

	[Fact]
	public void ConfReadsGroupsAndKeys()
	{
		// Spaces around = are trimmed, the # line is skipped, and a group that is absent gives
		// null.
		Conf conf = new Conf(new StringReader("# comment\n[update]\naddress = http://127.0.0.1:8080/update\n[notice]\naddress=http://x/notice\n"));
		Assert.Equal("http://127.0.0.1:8080/update", conf.getProperty("update", "address"));
		Assert.Equal("http://x/notice", conf.getProperty("notice", "address"));
		Assert.Null(conf.getProperty("auth", "address"));
	}

	[Fact]
	public void TableLoadsRowsWrittenWithOctets()
	{
		Octets oc = new Octets();
		oc.push(3).push(2).push(10).push(20).push(1).push(5).push(300);
		oc.push(4).push(0).push(0).push(400);
		// The range trims the buffer to the pushed bytes. Each row begins with its key, 3 and then
		// 4, and the 2 before 10 and 20 gives exp its length.
		cfg.HeroExpCfg.Load(oc.getBytes()[..oc.Size]);
		Assert.Equal(new[] { 10, 20 }, cfg.HeroExpCfg.Get(3).exp);
		Assert.Equal(300, cfg.HeroExpCfg.Get(3).levelUpMoneyCost);
		Assert.Equal(400, cfg.HeroExpCfg.Get(4).levelUpMoneyCost);
		Assert.Null(cfg.HeroExpCfg.Get(5));
	}

	[Fact]
	public void EveryMessageHasItsOwnTypeNumber()
	{
		var numbers = new System.Collections.Generic.Dictionary<int, string>();
		foreach (Message msg in online.AllMsgs.All)
		{
			string other;
			// The dictionary keeps the first message name for each number, so a repeat fails and
			// names both messages.
			Assert.False(numbers.TryGetValue(msg.getType(), out other), msg.GetType().Name + " shares its type number with " + other);
			numbers[msg.getType()] = msg.GetType().Name;
		}
	}

	/// <summary>
	/// Keeps the session it was given and the last message dispatched, and sets an event for each
	/// so the test can wait with a timeout.
	/// </summary>
	class Collecting : Manager
	{
		public Message received;
		public Session session;
		public readonly ManualResetEventSlim arrived = new ManualResetEventSlim();
		public readonly ManualResetEventSlim connected = new ManualResetEventSlim();
		protected override void OnAddSession(Session session) { this.session = session; connected.Set(); }
		protected override void OnDelSession(Session session) { }
		public override void dispatchMessage(Session session, Message msg) { received = msg; arrived.Set(); }
	}

	[Fact]
	public void MessageSentThroughSessionArrivesWhole()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		Collecting server = new Collecting();
		server.addMessageType(new online.msg.CLogin());
		Collecting client = new Collecting();
		// Port 0 lets the system choose a free port. The client connects first, and
		// AcceptTcpClient blocks until that connection comes in.
		client.CreateClientSession("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
		server.AddSession(listener.AcceptTcpClient());
		Assert.True(client.connected.Wait(5000));

		online.msg.CLogin login = new online.msg.CLogin();
		login.userId = "user-1";
		login.sessionKey = "key-2";
		client.session.Send(login);

		Assert.True(server.arrived.Wait(5000));
		online.msg.CLogin got = Assert.IsType<online.msg.CLogin>(server.received);
		Assert.Equal("user-1", got.userId);
		Assert.Equal("key-2", got.sessionKey);
		client.session.Close();
		listener.Stop();
	}
}
