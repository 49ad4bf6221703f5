/*
 * Encodes and decodes the mine messages: exploiting, exploring, robbing, setting a mine's
 * formation and hero, and rob tokens. MineInfo, ExploredMineInfo and RobbedInfo are Share.Marshal
 * records. MineInfo embeds a formation.msg.Formation and is itself embedded in ExploredMineInfo,
 * SExploit and SExplore, so any change to MineInfo's layout shifts every field that follows it in
 * those messages. The Net.Message classes each return a fixed id from getType and forward to a
 * static handler on handle. Collections are sent as a count followed by their elements, and
 * decoding appends to the preallocated collections without clearing them.
 */
namespace activity.msg
{
using System;
using System.Collections.Generic;

/// <summary>
/// The embedded Formation sits after roleName and is filled in place on decode. heroHpPercent comes
/// last, as a count and int/float pairs.
/// </summary>
public class MineInfo : Share.Marshal
{
	public long mineId;
	public int mineTypeId;
	public string roleName;
	/// <summary>
	/// Preallocated so unmarshal can decode the Formation in place. It is written right after
	/// roleName, so its encoded length decides where zhanli starts.
	/// </summary>
	public formation.msg.Formation formation = new formation.msg.Formation();
	public int zhanli;
	public float output;
	public float outputEfficence;
	public float yuanbao;
	public float yuanbaoEfficience;
	/// <summary>
	/// The push overload is chosen by the field's static type, so changing leftTime to int would
	/// change what is written and put pop_long out of step on the other side.
	/// </summary>
	public long leftTime;
	/// <summary>
	/// Keyed by int, so a key appears at most once when sending. Decoding uses Dictionary.Add,
	/// which throws ArgumentException if the stream carries a key twice or the dictionary already
	/// holds it from an earlier decode.
	/// </summary>
	public Dictionary<int, float> heroHpPercent = new Dictionary<int, float>();

	public MineInfo()
	{
	}

	public Share.Octets marshal(Share.Octets oc)
	{
		oc.push(mineId);
		oc.push(mineTypeId);
		oc.push(roleName);
		oc.push(formation);
		oc.push(zhanli);
		oc.push(output);
		oc.push(outputEfficence);
		oc.push(yuanbao);
		oc.push(yuanbaoEfficience);
		oc.push(leftTime);
		oc.push(heroHpPercent.Count);
		// Dictionary enumeration order is not defined, so pairs may be written in any order; the
		// receiver rebuilds by key, so order carries no meaning.
		foreach (KeyValuePair<int, float> pair in heroHpPercent)
		{
			oc.push(pair.Key);
			oc.push(pair.Value);
		}
		return oc;
	}

	public Share.Octets unmarshal(Share.Octets oc)
	{
		mineId = oc.pop_long();
		mineTypeId = oc.pop_int();
		roleName = oc.pop_string();
		oc.pop(formation);
		zhanli = oc.pop_int();
		output = oc.pop_float();
		outputEfficence = oc.pop_float();
		yuanbao = oc.pop_float();
		yuanbaoEfficience = oc.pop_float();
		leftTime = oc.pop_long();
		// Example: count 2 followed by (5, 0.5) and (7, 1.0) gives two entries, 5 mapped to 0.5
		// and 7 mapped to 1.0.
		int num = oc.pop_int();
		for (int i = 0; i < num; i++)
		{
			// C# evaluates arguments left to right, so the int key is popped before its float
			// value, matching the write order.
			heroHpPercent.Add(oc.pop_int(), oc.pop_float());
		}
		return oc;
	}
}

/// <summary>
/// The wire layout is the embedded mineInfo, isNpc, deadHeroes as a count and longs, then hpInfo as a
/// count and int/float pairs.
/// </summary>
public class ExploredMineInfo : Share.Marshal
{
	public MineInfo mineInfo = new MineInfo();
	public bool isNpc;
	/// <summary>
	/// A HashSet, so a repeated id in the stream is added once; after decoding, Count can be
	/// smaller than the count that was on the wire.
	/// </summary>
	public HashSet<long> deadHeroes = new HashSet<long>();
	public Dictionary<int, float> hpInfo = new Dictionary<int, float>();

	public ExploredMineInfo()
	{
	}

	public Share.Octets marshal(Share.Octets oc)
	{
		oc.push(mineInfo);
		oc.push(isNpc);
		oc.push(deadHeroes.Count);
		foreach (long num in deadHeroes)
		{
			oc.push(num);
		}
		oc.push(hpInfo.Count);
		foreach (KeyValuePair<int, float> pair in hpInfo)
		{
			oc.push(pair.Key);
			oc.push(pair.Value);
		}
		return oc;
	}

	public Share.Octets unmarshal(Share.Octets oc)
	{
		oc.pop(mineInfo);
		isNpc = oc.pop_bool();
		// Two counts are read separately, first for the deadHeroes longs and then for the hpInfo
		// pairs; reading them in the other order would misread the bytes.
		int num = oc.pop_int();
		for (int i = 0; i < num; i++)
		{
			deadHeroes.Add(oc.pop_long());
		}
		int num2 = oc.pop_int();
		for (int j = 0; j < num2; j++)
		{
			hpInfo.Add(oc.pop_int(), oc.pop_float());
		}
		return oc;
	}
}

/// <summary>
/// The wire layout is robberRoleName, robberRoleLevel, mineTypeId, robbedNum, result, then time.
/// </summary>
public class RobbedInfo : Share.Marshal
{
	public string robberRoleName;
	public int robberRoleLevel;
	public int mineTypeId;
	public int robbedNum;
	public bool result;
	/// <summary>
	/// time is an int here while MineInfo.leftTime is a long, so each side must use the matching
	/// pop.
	/// </summary>
	public int time;

	public RobbedInfo()
	{
	}

	public Share.Octets marshal(Share.Octets oc)
	{
		oc.push(robberRoleName);
		oc.push(robberRoleLevel);
		oc.push(mineTypeId);
		oc.push(robbedNum);
		oc.push(result);
		oc.push(time);
		return oc;
	}

	public Share.Octets unmarshal(Share.Octets oc)
	{
		robberRoleName = oc.pop_string();
		robberRoleLevel = oc.pop_int();
		mineTypeId = oc.pop_int();
		robbedNum = oc.pop_int();
		result = oc.pop_bool();
		time = oc.pop_int();
		return oc;
	}
}

/// <summary>
/// Carries a mine type id and then the formation to use, in that order.
/// </summary>
public class CExploit : Net.Message
{
	public static CExploit.Handler handler;
	public int mineTypeId;
	public formation.msg.Formation formation = new formation.msg.Formation();

	public delegate void Handler(CExploit msg);

	public CExploit()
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
		return 22020133;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(mineTypeId);
		oc.push(formation);
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		mineTypeId = oc.pop_int();
		oc.pop(formation);
		return oc;
	}
}

public class SExploit : Net.Message
{
	public static SExploit.Handler handler;
	/// <summary>
	/// Decoded in place; SExploit has no other field, so its body is exactly one MineInfo.
	/// </summary>
	public MineInfo mineInfo = new MineInfo();

	public delegate void Handler(SExploit msg);

	public SExploit()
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
		return 22020134;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(mineInfo);
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		oc.pop(mineInfo);
		return oc;
	}
}

/// <summary>
/// mineId is a long and pos an int, read back in that order.
/// </summary>
public class CSetMineMainHero : Net.Message
{
	public static CSetMineMainHero.Handler handler;
	public long mineId;
	public int pos;

	public delegate void Handler(CSetMineMainHero msg);

	public CSetMineMainHero()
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
		return 22020135;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(mineId);
		oc.push(pos);
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		mineId = oc.pop_long();
		pos = oc.pop_int();
		return oc;
	}
}

/// <summary>
/// Same layout as SSetMineForm: mineId, formId, then a count-prefixed list of hero ids as longs.
/// </summary>
public class CSetMineForm : Net.Message
{
	public static CSetMineForm.Handler handler;
	public long mineId;
	public int formId;
	/// <summary>
	/// A List, so repeated hero ids and their order are kept as sent; unmarshal appends without
	/// clearing.
	/// </summary>
	public List<long> heroes = new List<long>();

	public delegate void Handler(CSetMineForm msg);

	public CSetMineForm()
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
		return 22020137;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(mineId);
		oc.push(formId);
		oc.push(heroes.Count);
		foreach (long num in heroes)
		{
			oc.push(num);
		}
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		mineId = oc.pop_long();
		formId = oc.pop_int();
		// Example: count 3 followed by three longs adds three ids; count 0 leaves heroes
		// unchanged.
		int num = oc.pop_int();
		for (int i = 0; i < num; i++)
		{
			heroes.Add(oc.pop_long());
		}
		return oc;
	}
}

public class CSetMineFormation : Net.Message
{
	public static CSetMineFormation.Handler handler;
	public long mineId;
	/// <summary>
	/// Same body shape as CExploit, but the first field is the long mineId rather than the int
	/// mineTypeId.
	/// </summary>
	public formation.msg.Formation formation = new formation.msg.Formation();

	public delegate void Handler(CSetMineFormation msg);

	public CSetMineFormation()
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
		return 22020139;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(mineId);
		oc.push(formation);
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		mineId = oc.pop_long();
		oc.pop(formation);
		return oc;
	}
}

public class SExploreNumChanged : Net.Message
{
	public static SExploreNumChanged.Handler handler;
	/// <summary>
	/// exploreTimes is the whole body, one int.
	/// </summary>
	public int exploreTimes;

	public delegate void Handler(SExploreNumChanged msg);

	public SExploreNumChanged()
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
		return 22020144;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(exploreTimes);
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		exploreTimes = oc.pop_int();
		return oc;
	}
}

/// <summary>
/// Empty body; only the getType id identifies it.
/// </summary>
public class CExplore : Net.Message
{
	public static CExplore.Handler handler;

	public delegate void Handler(CExplore msg);

	public CExplore()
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
		return 22020145;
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

public class SExplore : Net.Message
{
	public static SExplore.Handler handler;
	public MineInfo mineInfo = new MineInfo();
	/// <summary>
	/// isNpc follows the embedded MineInfo, so it can only be read after the whole MineInfo,
	/// including its Formation and hero map, has been consumed.
	/// </summary>
	public bool isNpc;

	public delegate void Handler(SExplore msg);

	public SExplore()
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
		return 22020146;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(mineInfo);
		oc.push(isNpc);
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		oc.pop(mineInfo);
		isNpc = oc.pop_bool();
		return oc;
	}
}

/// <summary>
/// The reply is SRob.
/// </summary>
public class CRob : Net.Message
{
	public static CRob.Handler handler;
	/// <summary>
	/// The formation is the only field and is decoded in place.
	/// </summary>
	public formation.msg.Formation formation = new formation.msg.Formation();

	public delegate void Handler(CRob msg);

	public CRob()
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
		return 22020148;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(formation);
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		oc.pop(formation);
		return oc;
	}
}

/// <summary>
/// CGetRobToken has an empty body; SGetRobToken below carries a single int, num.
/// </summary>
public class CGetRobToken : Net.Message
{
	public static CGetRobToken.Handler handler;

	public delegate void Handler(CGetRobToken msg);

	public CGetRobToken()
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
		return 22020152;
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

public class SGetRobToken : Net.Message
{
	public static SGetRobToken.Handler handler;
	public int num;

	public delegate void Handler(SGetRobToken msg);

	public SGetRobToken()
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
		return 22020153;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(num);
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		num = oc.pop_int();
		return oc;
	}
}

/// <summary>
/// CGiveupExploredMine and SGiveupExploredMine both have empty bodies.
/// </summary>
public class CGiveupExploredMine : Net.Message
{
	public static CGiveupExploredMine.Handler handler;

	public delegate void Handler(CGiveupExploredMine msg);

	public CGiveupExploredMine()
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
		return 22020154;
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

public class SGiveupExploredMine : Net.Message
{
	public static SGiveupExploredMine.Handler handler;

	public delegate void Handler(SGiveupExploredMine msg);

	public SGiveupExploredMine()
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
		return 22020155;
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

/// <summary>
/// CBuyToken, SBuyToken and SClearBuyTokenNum all have empty bodies and differ only in their
/// getType id and handler.
/// </summary>
public class CBuyToken : Net.Message
{
	public static CBuyToken.Handler handler;

	public delegate void Handler(CBuyToken msg);

	public CBuyToken()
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
		return 22020156;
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

public class SBuyToken : Net.Message
{
	public static SBuyToken.Handler handler;

	public delegate void Handler(SBuyToken msg);

	public SBuyToken()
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
		return 22020157;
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

public class SClearBuyTokenNum : Net.Message
{
	public static SClearBuyTokenNum.Handler handler;

	public delegate void Handler(SClearBuyTokenNum msg);

	public SClearBuyTokenNum()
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
		return 22020158;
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
}
