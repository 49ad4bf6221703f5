/*
 * Message and data classes that travel through Share.Octets buffers. The Net.Message subclasses
 * add a fixed getType id and a handle that forwards the instance to a static per-class Handler
 * when one is assigned. The Share.Marshal classes (BiwuInfo, ChallengeInfo, Equip, ExchangeInfo,
 * JJCInfo, Player) only write and read fields, with no id or handle of their own. Nesting works
 * through whole-object push and pop: SBiwuInfo holds a BiwuInfo, whose enemies are Player entries,
 * each holding formation.msg.Troop entries. Every unmarshal reads in the sequence its marshal
 * writes, with lists and dictionaries prefixed by an int count, and many messages here carry no
 * fields at all.
 */
namespace arena.msg
{
using System;
using System.Collections.Generic;

/// <summary>
/// Implements Share.Marshal directly, so marshal and unmarshal here are plain methods, not
/// overrides, and there is no id or handler.
/// </summary>
public class BiwuInfo : Share.Marshal
{
	public int rank;
	public int score;
	public int timeleft;
	public bool isOpen;
	public List<Player> enemies = new List<Player>();

	public BiwuInfo()
	{
	}

	public Share.Octets marshal(Share.Octets oc)
	{
		oc.push(rank);
		oc.push(score);
		oc.push(timeleft);
		oc.push(isOpen);
		// enemies is written as a count after the four scalars; rank 3, score 40, timeleft 10,
		// isOpen true with two enemies gives 3, 40, 10, true, 2, player, player.
		oc.push(enemies.Count);
		foreach (Player msg in enemies)
		{
			oc.push(msg);
		}
		return oc;
	}

	public Share.Octets unmarshal(Share.Octets oc)
	{
		rank = oc.pop_int();
		score = oc.pop_int();
		timeleft = oc.pop_int();
		isOpen = oc.pop_bool();
		int num = oc.pop_int();
		for (int i = 0; i < num; i++)
		{
			// A new Player for each entry, since oc.pop fills the object it is given and each list
			// slot needs its own.
			Player msg = new Player();
			oc.pop(msg);
			enemies.Add(msg);
		}
		return oc;
	}
}

public class CBiwuTopRank : Net.Message
{
	public static CBiwuTopRank.Handler handler;

	public delegate void Handler(CBiwuTopRank msg);

	public CBiwuTopRank()
	{
	}

	public override void handle()
	{
		// The message is passed on only when a handler is assigned; otherwise it is dropped, as in
		// every message class here.
		if (handler != null)
		{
			handler(this);
		}
	}

	public override int getType()
	{
		// Ids in this block are constants distinct from each other; a new message needs one not
		// yet used.
		return 20971541;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		// No payload: the buffer is returned untouched, so the id is the whole message;
		// CGetBiWuOpponent, CGetJJOpponent, CReviewBattleRecord, CUpdateFriendTianTiRank,
		// CWorldJJCRank, SChallenge and SCloseBiwu are the same.
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		return oc;
	}
}

public class CChallenge : Net.Message
{
	public static CChallenge.Handler handler;
	public int rank;

	public delegate void Handler(CChallenge msg);

	public CChallenge()
	{
	}

	public override void handle()
	{
		if (handler != null)
		{
			handler(this);
		}
	}

	public override int getType()
	{
		return 20971525;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(rank);
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		rank = oc.pop_int();
		return oc;
	}
}

public class CGetBiWuOpponent : Net.Message
{
	public static CGetBiWuOpponent.Handler handler;

	public delegate void Handler(CGetBiWuOpponent msg);

	public CGetBiWuOpponent()
	{
	}

	public override void handle()
	{
		if (handler != null)
		{
			handler(this);
		}
	}

	public override int getType()
	{
		return 20971532;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		return oc;
	}
}

public class CGetJJOpponent : Net.Message
{
	public static CGetJJOpponent.Handler handler;

	public delegate void Handler(CGetJJOpponent msg);

	public CGetJJOpponent()
	{
	}

	public override void handle()
	{
		if (handler != null)
		{
			handler(this);
		}
	}

	public override int getType()
	{
		return 20971521;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		return oc;
	}
}

public class CJJCExchange : Net.Message
{
	public static CJJCExchange.Handler handler;
	public int exchangeId;

	public delegate void Handler(CJJCExchange msg);

	public CJJCExchange()
	{
	}

	public override void handle()
	{
		if (handler != null)
		{
			handler(this);
		}
	}

	public override int getType()
	{
		return 20971529;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(exchangeId);
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		exchangeId = oc.pop_int();
		return oc;
	}
}

public class CReviewBattleRecord : Net.Message
{
	public static CReviewBattleRecord.Handler handler;

	public delegate void Handler(CReviewBattleRecord msg);

	public CReviewBattleRecord()
	{
	}

	public override void handle()
	{
		if (handler != null)
		{
			handler(this);
		}
	}

	public override int getType()
	{
		return 20971548;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		return oc;
	}
}

public class CReviewOpponentHero : Net.Message
{
	public static CReviewOpponentHero.Handler handler;
	public long opponentId;
	public long heroId;

	public delegate void Handler(CReviewOpponentHero msg);

	public CReviewOpponentHero()
	{
	}

	public override void handle()
	{
		if (handler != null)
		{
			handler(this);
		}
	}

	public override int getType()
	{
		return 20971549;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		// Both fields are longs, so reading them in the other order would not fail but would
		// silently swap opponentId and heroId.
		oc.push(opponentId);
		oc.push(heroId);
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		opponentId = oc.pop_long();
		heroId = oc.pop_long();
		return oc;
	}
}

public class CStartBiwuBattle : Net.Message
{
	public static CStartBiwuBattle.Handler handler;
	public long roleId;
	public bool isRevenge;

	public delegate void Handler(CStartBiwuBattle msg);

	public CStartBiwuBattle()
	{
	}

	public override void handle()
	{
		if (handler != null)
		{
			handler(this);
		}
	}

	public override int getType()
	{
		return 20971540;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(roleId);
		// roleId goes as a long, then isRevenge as a bool, and unmarshal mirrors this.
		oc.push(isRevenge);
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		roleId = oc.pop_long();
		isRevenge = oc.pop_bool();
		return oc;
	}
}

public class CUpdateFriendTianTiRank : Net.Message
{
	public static CUpdateFriendTianTiRank.Handler handler;

	public delegate void Handler(CUpdateFriendTianTiRank msg);

	public CUpdateFriendTianTiRank()
	{
	}

	public override void handle()
	{
		if (handler != null)
		{
			handler(this);
		}
	}

	public override int getType()
	{
		return 20971546;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		return oc;
	}
}

public class CWorldJJCRank : Net.Message
{
	public static CWorldJJCRank.Handler handler;

	public delegate void Handler(CWorldJJCRank msg);

	public CWorldJJCRank()
	{
	}

	public override void handle()
	{
		if (handler != null)
		{
			handler(this);
		}
	}

	public override int getType()
	{
		return 20971523;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		return oc;
	}
}

public class ChallengeInfo : Share.Marshal
{
	/// <summary>
	/// Starts as String.Empty so a new ChallengeInfo never pushes a null name.
	/// </summary>
	public string name = String.Empty;
	public bool win;
	public int time;
	public int rank;
	public bool rankChanged;

	public ChallengeInfo()
	{
	}

	public Share.Octets marshal(Share.Octets oc)
	{
		oc.push(name);
		oc.push(win);
		oc.push(time);
		oc.push(rank);
		oc.push(rankChanged);
		return oc;
	}

	public Share.Octets unmarshal(Share.Octets oc)
	{
		// name is read first, as marshal wrote it, then the bool, the two ints and the final bool.
		name = oc.pop_string();
		win = oc.pop_bool();
		time = oc.pop_int();
		rank = oc.pop_int();
		rankChanged = oc.pop_bool();
		return oc;
	}
}

public class Equip : Share.Marshal
{
	public int typeId;
	public int level;

	public Equip()
	{
	}

	public Share.Octets marshal(Share.Octets oc)
	{
		// typeId then level, both ints; unmarshal reads them in the same order.
		oc.push(typeId);
		oc.push(level);
		return oc;
	}

	public Share.Octets unmarshal(Share.Octets oc)
	{
		typeId = oc.pop_int();
		level = oc.pop_int();
		return oc;
	}
}

/// <summary>
/// Two ints; used as dictionary values in JJCInfo and SExchangeNumChanged, where each is preceded
/// on the wire by its int key.
/// </summary>
public class ExchangeInfo : Share.Marshal
{
	public int dailyChange;
	public int totalChange;

	public ExchangeInfo()
	{
	}

	public Share.Octets marshal(Share.Octets oc)
	{
		oc.push(dailyChange);
		oc.push(totalChange);
		return oc;
	}

	public Share.Octets unmarshal(Share.Octets oc)
	{
		dailyChange = oc.pop_int();
		totalChange = oc.pop_int();
		return oc;
	}
}

public class JJCInfo : Share.Marshal
{
	/// <summary>
	/// JJCInfo writes four scalars, then challengeInfos, then exchangeMap, and unmarshal reads them
	/// in that order.
	/// </summary>
	public int rank;
	public bool recordReviewed;
	public int reputation;
	public int timeleft;
	/// <summary>
	/// Both collections start empty, never null, and unmarshal appends to them rather than
	/// replacing them.
	/// </summary>
	public List<ChallengeInfo> challengeInfos = new List<ChallengeInfo>();
	public Dictionary<int, ExchangeInfo> exchangeMap = new Dictionary<int, ExchangeInfo>();

	public JJCInfo()
	{
	}

	public Share.Octets marshal(Share.Octets oc)
	{
		oc.push(rank);
		oc.push(recordReviewed);
		oc.push(reputation);
		oc.push(timeleft);
		oc.push(challengeInfos.Count);
		foreach (ChallengeInfo msg in challengeInfos)
		{
			oc.push(msg);
		}
		// The map follows the list, each with its own count; one entry with key 5 writes 1, 5,
		// then that ExchangeInfo.
		oc.push(exchangeMap.Count);
		foreach (KeyValuePair<int, ExchangeInfo> pair in exchangeMap)
		{
			oc.push(pair.Key);
			oc.push(pair.Value);
		}
		return oc;
	}

	public Share.Octets unmarshal(Share.Octets oc)
	{
		rank = oc.pop_int();
		recordReviewed = oc.pop_bool();
		reputation = oc.pop_int();
		timeleft = oc.pop_int();
		int num = oc.pop_int();
		// Counts of zero or below skip the loops, leaving the collections as they were.
		for (int i = 0; i < num; i++)
		{
			ChallengeInfo msg = new ChallengeInfo();
			oc.pop(msg);
			challengeInfos.Add(msg);
		}
		int num2 = oc.pop_int();
		for (int j = 0; j < num2; j++)
		{
			// The key is popped into a local before the value object because it comes first on the
			// wire; Dictionary.Add throws ArgumentException on a repeated key.
			int num3 = oc.pop_int();
			ExchangeInfo msg2 = new ExchangeInfo();
			oc.pop(msg2);
			exchangeMap.Add(num3, msg2);
		}
		return oc;
	}
}

public class Player : Share.Marshal
{
	/// <summary>
	/// Defaults to String.Empty so a fresh Player marshals without a null name.
	/// </summary>
	public string name = String.Empty;
	public int rank;
	public int score;
	public long roleId;
	public int formId;
	public int level;
	public int zhanli;
	public List<formation.msg.Troop> troops = new List<formation.msg.Troop>();

	public Player()
	{
	}

	public Share.Octets marshal(Share.Octets oc)
	{
		// Wire order differs from declaration order: name is written fifth, after formId, and
		// unmarshal pops it at the same point.
		oc.push(rank);
		oc.push(score);
		oc.push(roleId);
		oc.push(formId);
		oc.push(name);
		oc.push(level);
		oc.push(zhanli);
		// troops come last as a count plus Troop objects, so all the scalars precede the troop
		// entries.
		oc.push(troops.Count);
		foreach (formation.msg.Troop msg in troops)
		{
			oc.push(msg);
		}
		return oc;
	}

	public Share.Octets unmarshal(Share.Octets oc)
	{
		rank = oc.pop_int();
		score = oc.pop_int();
		// roleId is the only long in Player; the other scalars are ints, apart from name.
		roleId = oc.pop_long();
		formId = oc.pop_int();
		name = oc.pop_string();
		level = oc.pop_int();
		zhanli = oc.pop_int();
		int num = oc.pop_int();
		for (int i = 0; i < num; i++)
		{
			formation.msg.Troop msg = new formation.msg.Troop();
			oc.pop(msg);
			troops.Add(msg);
		}
		return oc;
	}
}

public class SAddEnemy : Net.Message
{
	public static SAddEnemy.Handler handler;
	/// <summary>
	/// Created up front so unmarshal pops straight into it; the payload is a single Player with the
	/// layout above.
	/// </summary>
	public Player enemy = new Player();

	public delegate void Handler(SAddEnemy msg);

	public SAddEnemy()
	{
	}

	public override void handle()
	{
		if (handler != null)
		{
			handler(this);
		}
	}

	public override int getType()
	{
		return 20971538;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(enemy);
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		oc.pop(enemy);
		return oc;
	}
}

public class SBiwuInfo : Net.Message
{
	public static SBiwuInfo.Handler handler;
	/// <summary>
	/// The payload is one BiwuInfo, which itself carries Player entries with their troops.
	/// </summary>
	public BiwuInfo info = new BiwuInfo();

	public delegate void Handler(SBiwuInfo msg);

	public SBiwuInfo()
	{
	}

	public override void handle()
	{
		if (handler != null)
		{
			handler(this);
		}
	}

	public override int getType()
	{
		return 20971534;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(info);
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		oc.pop(info);
		return oc;
	}
}

public class SBiwuScoreChanged : Net.Message
{
	public static SBiwuScoreChanged.Handler handler;
	/// <summary>
	/// score before rank, both ints: the reverse of BiwuInfo, which writes rank first.
	/// </summary>
	public int score;
	public int rank;

	public delegate void Handler(SBiwuScoreChanged msg);

	public SBiwuScoreChanged()
	{
	}

	public override void handle()
	{
		if (handler != null)
		{
			handler(this);
		}
	}

	public override int getType()
	{
		return 20971537;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(score);
		oc.push(rank);
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		score = oc.pop_int();
		rank = oc.pop_int();
		return oc;
	}
}

public class SBiwuTopRank : Net.Message
{
	public static SBiwuTopRank.Handler handler;
	public List<Player> players = new List<Player>();

	public delegate void Handler(SBiwuTopRank msg);

	public SBiwuTopRank()
	{
	}

	public override void handle()
	{
		if (handler != null)
		{
			handler(this);
		}
	}

	public override int getType()
	{
		return 20971542;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		// Same count-then-Player layout as enemies in BiwuInfo, with no scalars before it.
		oc.push(players.Count);
		foreach (Player msg in players)
		{
			oc.push(msg);
		}
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		int num = oc.pop_int();
		for (int i = 0; i < num; i++)
		{
			Player msg = new Player();
			oc.pop(msg);
			players.Add(msg);
		}
		return oc;
	}
}

public class SChallenge : Net.Message
{
	public static SChallenge.Handler handler;

	public delegate void Handler(SChallenge msg);

	public SChallenge()
	{
	}

	public override void handle()
	{
		if (handler != null)
		{
			handler(this);
		}
	}

	public override int getType()
	{
		return 20971526;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		return oc;
	}
}

public class SChallengeInfo : Net.Message
{
	public static SChallengeInfo.Handler handler;
	/// <summary>
	/// One ChallengeInfo, the same object type listed in JJCInfo.challengeInfos.
	/// </summary>
	public ChallengeInfo info = new ChallengeInfo();

	public delegate void Handler(SChallengeInfo msg);

	public SChallengeInfo()
	{
	}

	public override void handle()
	{
		if (handler != null)
		{
			handler(this);
		}
	}

	public override int getType()
	{
		return 20971545;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(info);
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		oc.pop(info);
		return oc;
	}
}

public class SCloseBiwu : Net.Message
{
	public static SCloseBiwu.Handler handler;

	public delegate void Handler(SCloseBiwu msg);

	public SCloseBiwu()
	{
	}

	public override void handle()
	{
		if (handler != null)
		{
			handler(this);
		}
	}

	public override int getType()
	{
		return 20971536;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		return oc;
	}
}

public class SExchangeNumChanged : Net.Message
{
	public static SExchangeNumChanged.Handler handler;
	/// <summary>
	/// Same count, key, value layout as exchangeMap in JJCInfo.
	/// </summary>
	public Dictionary<int, ExchangeInfo> info = new Dictionary<int, ExchangeInfo>();

	public delegate void Handler(SExchangeNumChanged msg);

	public SExchangeNumChanged()
	{
	}

	public override void handle()
	{
		if (handler != null)
		{
			handler(this);
		}
	}

	public override int getType()
	{
		return 20971531;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(info.Count);
		foreach (KeyValuePair<int, ExchangeInfo> pair in info)
		{
			oc.push(pair.Key);
			oc.push(pair.Value);
		}
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		int num = oc.pop_int();
		for (int i = 0; i < num; i++)
		{
			// Key before value, as in JJCInfo; a repeated key makes Dictionary.Add throw.
			int num2 = oc.pop_int();
			ExchangeInfo msg = new ExchangeInfo();
			oc.pop(msg);
			info.Add(num2, msg);
		}
		return oc;
	}
}
}
