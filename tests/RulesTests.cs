using System.IO;
using Share;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// Rules of the project's own classes that the jobs rest on.
/// </summary>
public class RulesTests
{
	[Fact]
	public void GetStringFillsArgumentsAndShowsAMissingId()
	{
		Octets oc = new Octets();
		oc.push(7001).push("{0} of {1} heroes");
		cfg.Strings.Load(oc.getBytes()[..oc.Size]);
		Assert.Equal("3 of 5 heroes", Utils.GetString(7001, 3, 5));
		Assert.Equal("[7002]", Utils.GetString(7002));
	}

	[Fact]
	public void SensitiveWordIsFoundWhereverItStands()
	{
		SensitiveWordMgr words = Singleton<SensitiveWordMgr>.Instance;
		words.Init(new StreamReader(new MemoryStream(System.Text.Encoding.UTF8.GetBytes("cheat\nscam\n"))));
		// After characters that match nothing.
		Assert.True(words.ContainsSensitiveWord("Lord scam"));
		// Right after a partial match of another word.
		Assert.True(words.ContainsSensitiveWord("chescam"));
		Assert.False(words.ContainsSensitiveWord("Lord sca"));
	}

	[Fact]
	public void ServerListKeepsTheChosenServerForTheNextStart()
	{
		Host.PersistentDataPath = Directory.CreateTempSubdirectory("device").FullName;
		XMLNode root = new XMLParser().Parse("<root><server id=\"1\" name=\"A\" host=\"127.0.0.1\" port=\"7000\" status=\"1\"/><server id=\"2\" name=\"B\" host=\"127.0.0.1\" port=\"7000\" status=\"0\"/></root>");
		ServerMgr servers = new ServerMgr();
		foreach (XMLNode node in root.GetNodeList("root>0>server"))
		{
			ServerCfg server = new ServerCfg();
			server.id = int.Parse(node.GetValue("@id"));
			server.status = int.Parse(node.GetValue("@status"));
			servers.Add(server);
		}
		// Status 0 is the recommended server, chosen while nothing is saved.
		Assert.Equal(2, servers.GetCurrentServerId());
		servers.SaveServerId(1);

		ServerMgr next = new ServerMgr();
		next.Init();
		Assert.Equal(1, next.GetCurrentServerId());
	}
}
