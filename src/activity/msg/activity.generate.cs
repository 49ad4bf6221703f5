/*
 * Network messages, each pairing a fixed integer id from getType with two methods: marshal writes
 * its fields to a Share.Octets buffer, and unmarshal reads them back in exactly the same sequence.
 * handle passes the instance to a static Handler delegate of its own class when one is assigned,
 * so the handler sees whatever unmarshal has filled in. Lists and sets are written as an int count
 * followed by the elements. The one dictionary is written as a count followed by key then value
 * for each entry. Nested objects such as DropDetail, MineInfo, RobbedInfo and Formation are pushed
 * and popped as whole objects, so their inner layout belongs to their own classes.
 */
namespace activity.msg
{
using System;
using System.Collections.Generic;

public class SLuckyDrop : Net.Message
{
	/// <summary>
	/// Static, so one delegate serves every SLuckyDrop instance; assigning it replaces the previous
	/// one, and the same holds for the handler field of each class below.
	/// </summary>
	public static SLuckyDrop.Handler handler;
	public int index;

	public delegate void Handler(SLuckyDrop msg);

	public SLuckyDrop()
	{
	}

	public override void handle()
	{
		// While no handler is assigned the message is simply dropped, with no error; every handle
		// in this namespace block follows this pattern.
		if (handler != null)
		{
			handler(this);
		}
	}

	public override int getType()
	{
		// Constant for the class and distinct from the ids of the other classes in this block, so
		// a new message here needs an id not yet used.
		return 22020108;
	}

	/// <summary>
	/// marshal and unmarshal return the buffer they were given, so a caller can go on pushing or
	/// popping on the same object.
	/// </summary>
	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(index);
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		index = oc.pop_int();
		return oc;
	}
}

public class SLuckyInfo : Net.Message
{
	public static SLuckyInfo.Handler handler;
	public int num;
	/// <summary>
	/// Starts empty, never null, so marshal can read Count at once; unmarshal appends to it rather
	/// than replacing it, so a reused instance keeps its earlier drops.
	/// </summary>
	public List<packages.msg.DropDetail> drops = new List<packages.msg.DropDetail>();

	public delegate void Handler(SLuckyInfo msg);

	public SLuckyInfo()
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
		return 22020110;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(num);
		// The count precedes the elements so unmarshal knows how many DropDetail objects to pop;
		// num 7 with two drops writes 7, 2, drop, drop.
		oc.push(drops.Count);
		foreach (packages.msg.DropDetail msg in drops)
		{
			oc.push(msg);
		}
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		num = oc.pop_int();
		int count = oc.pop_int();
		// A count of zero or below skips the loop, leaving drops unchanged.
		for (int i = 0; i < count; i++)
		{
			// oc.pop is handed an object to fill, so each entry needs its own instance; reusing
			// one would add the same reference repeatedly.
			packages.msg.DropDetail msg = new packages.msg.DropDetail();
			oc.pop(msg);
			drops.Add(msg);
		}
		return oc;
	}
}

public class SMineExploitFinished : Net.Message
{
	public static SMineExploitFinished.Handler handler;
	public long mineId;
	/// <summary>
	/// Created up front so unmarshal can pop straight into it and a fresh message never marshals a
	/// null.
	/// </summary>
	public packages.msg.DropDetail dropDetail = new packages.msg.DropDetail();

	public delegate void Handler(SMineExploitFinished msg);

	public SMineExploitFinished()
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
		return 22020141;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(mineId);
		oc.push(dropDetail);
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		// mineId is a long and comes before dropDetail, mirroring marshal.
		mineId = oc.pop_long();
		oc.pop(dropDetail);
		return oc;
	}
}

public class SMyMinesInfo : Net.Message
{
	public static SMyMinesInfo.Handler handler;
	/// <summary>
	/// Same count-then-elements layout as drops in SLuckyInfo, without a leading scalar field.
	/// </summary>
	public List<MineInfo> myMines = new List<MineInfo>();

	public delegate void Handler(SMyMinesInfo msg);

	public SMyMinesInfo()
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
		return 22020132;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(myMines.Count);
		foreach (MineInfo msg in myMines)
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
			MineInfo msg = new MineInfo();
			oc.pop(msg);
			myMines.Add(msg);
		}
		return oc;
	}
}

/// <summary>
/// Carries no fields: marshal and unmarshal leave the buffer untouched, so the id alone is the
/// content; SRobMineDisappear has the same shape.
/// </summary>
public class SOpenSupply : Net.Message
{
	public static SOpenSupply.Handler handler;

	public delegate void Handler(SOpenSupply msg);

	public SOpenSupply()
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
		return 22020097;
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

public class SRefreshNumChanged : Net.Message
{
	public static SRefreshNumChanged.Handler handler;
	public int refreshNum;

	public delegate void Handler(SRefreshNumChanged msg);

	public SRefreshNumChanged()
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
		return 22020104;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(refreshNum);
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		refreshNum = oc.pop_int();
		return oc;
	}
}

public class SRob : Net.Message
{
	public static SRob.Handler handler;
	public bool result;
	/// <summary>
	/// A set, so an id that arrives twice is kept once, and a later marshal writes the smaller
	/// count.
	/// </summary>
	public HashSet<long> deadHeroes = new HashSet<long>();
	/// <summary>
	/// Keyed by int with float values; unmarshal uses Add, which throws ArgumentException if the
	/// same key arrives twice.
	/// </summary>
	public Dictionary<int, float> hpInfo = new Dictionary<int, float>();

	public delegate void Handler(SRob msg);

	public SRob()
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
		return 22020149;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(result);
		// Each collection carries its own count so unmarshal can tell where deadHeroes ends and
		// hpInfo begins; two heroes and one hp entry give result, 2, id, id, 1, key, value.
		oc.push(deadHeroes.Count);
		foreach (long num in deadHeroes)
		{
			oc.push(num);
		}
		oc.push(hpInfo.Count);
		// Dictionary enumeration order is unspecified, but each key is written directly before its
		// value, so the pairs survive any order.
		foreach (KeyValuePair<int, float> pair in hpInfo)
		{
			oc.push(pair.Key);
			oc.push(pair.Value);
		}
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		result = oc.pop_bool();
		int num = oc.pop_int();
		for (int i = 0; i < num; i++)
		{
			deadHeroes.Add(oc.pop_long());
		}
		int num2 = oc.pop_int();
		for (int j = 0; j < num2; j++)
		{
			// C# evaluates arguments left to right, so the int key is popped before the float
			// value, matching marshal.
			hpInfo.Add(oc.pop_int(), oc.pop_float());
		}
		return oc;
	}
}

public class SRobInfo : Net.Message
{
	public static SRobInfo.Handler handler;
	public bool isAvailable;
	public int exploreTimes;
	public int buyTokenNum;
	public int token;
	public long nextUpdateTokenTime;
	public ExploredMineInfo exploredMineInfo = new ExploredMineInfo();

	public delegate void Handler(SRobInfo msg);

	public SRobInfo()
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
		return 22020142;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		// exploredMineInfo goes first although it is declared last; the wire order is this
		// sequence, not field order, and unmarshal reads it the same way.
		oc.push(exploredMineInfo);
		oc.push(isAvailable);
		oc.push(exploreTimes);
		oc.push(buyTokenNum);
		oc.push(token);
		oc.push(nextUpdateTokenTime);
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		oc.pop(exploredMineInfo);
		isAvailable = oc.pop_bool();
		exploreTimes = oc.pop_int();
		buyTokenNum = oc.pop_int();
		token = oc.pop_int();
		nextUpdateTokenTime = oc.pop_long();
		return oc;
	}
}

public class SRobMineDisappear : Net.Message
{
	public static SRobMineDisappear.Handler handler;

	public delegate void Handler(SRobMineDisappear msg);

	public SRobMineDisappear()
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
		return 22020147;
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

public class SRobbed : Net.Message
{
	public static SRobbed.Handler handler;
	public long mineId;
	public int awardRobToken;
	public RobbedInfo robbedInfo = new RobbedInfo();

	public delegate void Handler(SRobbed msg);

	public SRobbed()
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
		return 22020150;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(mineId);
		oc.push(awardRobToken);
		oc.push(robbedInfo);
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		mineId = oc.pop_long();
		awardRobToken = oc.pop_int();
		oc.pop(robbedInfo);
		return oc;
	}
}

public class SRobbedLog : Net.Message
{
	public static SRobbedLog.Handler handler;
	public int awardRobToken;
	public List<RobbedInfo> listRobbedInfo = new List<RobbedInfo>();

	public delegate void Handler(SRobbedLog msg);

	public SRobbedLog()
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
		return 22020151;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		// Here the list precedes awardRobToken, the reverse of the field order, so unmarshal reads
		// the count and entries before the token.
		oc.push(listRobbedInfo.Count);
		foreach (RobbedInfo msg in listRobbedInfo)
		{
			oc.push(msg);
		}
		oc.push(awardRobToken);
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		int num = oc.pop_int();
		for (int i = 0; i < num; i++)
		{
			RobbedInfo msg = new RobbedInfo();
			oc.pop(msg);
			listRobbedInfo.Add(msg);
		}
		awardRobToken = oc.pop_int();
		return oc;
	}
}

public class SSetMineForm : Net.Message
{
	public static SSetMineForm.Handler handler;
	public long mineId;
	public int formId;
	/// <summary>
	/// A List, so unlike the sets in SRob and SXiuLianInfo it keeps the wire order and any repeated
	/// ids.
	/// </summary>
	public List<long> heroes = new List<long>();

	public delegate void Handler(SSetMineForm msg);

	public SSetMineForm()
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
		return 22020138;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(mineId);
		oc.push(formId);
		// The hero count follows mineId and formId; mineId 9, formId 2 and three heroes write 9,
		// 2, 3, then three longs.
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
		int num = oc.pop_int();
		for (int i = 0; i < num; i++)
		{
			heroes.Add(oc.pop_long());
		}
		return oc;
	}
}

public class SSetMineFormation : Net.Message
{
	public static SSetMineFormation.Handler handler;
	public long mineId;
	public int zhanli;
	/// <summary>
	/// Pushed and popped as a whole after mineId and zhanli.
	/// </summary>
	public formation.msg.Formation formation = new formation.msg.Formation();

	public delegate void Handler(SSetMineFormation msg);

	public SSetMineFormation()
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
		return 22020140;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(mineId);
		oc.push(zhanli);
		oc.push(formation);
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		mineId = oc.pop_long();
		zhanli = oc.pop_int();
		oc.pop(formation);
		return oc;
	}
}

public class SSetMineMainHero : Net.Message
{
	public static SSetMineMainHero.Handler handler;
	public long mineId;
	public int pos;

	public delegate void Handler(SSetMineMainHero msg);

	public SSetMineMainHero()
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
		return 22020136;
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

public class SSupplyInfo : Net.Message
{
	public static SSupplyInfo.Handler handler;
	public bool isOpen;
	public bool finish;

	public delegate void Handler(SSupplyInfo msg);

	public SSupplyInfo()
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
		return 22020096;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(isOpen);
		oc.push(finish);
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		// Two bools read in the order isOpen, finish; swapping them would not fail, it would only
		// exchange the values.
		isOpen = oc.pop_bool();
		finish = oc.pop_bool();
		return oc;
	}
}

public class SUpdateRobToken : Net.Message
{
	public static SUpdateRobToken.Handler handler;
	public int token;
	public long nextUpdateTokenTime;

	public delegate void Handler(SUpdateRobToken msg);

	public SUpdateRobToken()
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
		return 22020143;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		// Same token and nextUpdateTokenTime pair, in the same order, as the last two fields of
		// SRobInfo.
		oc.push(token);
		oc.push(nextUpdateTokenTime);
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		token = oc.pop_int();
		nextUpdateTokenTime = oc.pop_long();
		return oc;
	}
}

public class SXiuLianInfo : Net.Message
{
	public static SXiuLianInfo.Handler handler;
	public int total;
	/// <summary>
	/// A set, so repeated ints from the wire collapse into one entry.
	/// </summary>
	public HashSet<int> rewarded = new HashSet<int>();

	public delegate void Handler(SXiuLianInfo msg);

	public SXiuLianInfo()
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
		return 22020125;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(total);
		oc.push(rewarded.Count);
		foreach (int num in rewarded)
		{
			oc.push(num);
		}
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		total = oc.pop_int();
		// The count is read after total, as marshal wrote them.
		int num = oc.pop_int();
		for (int i = 0; i < num; i++)
		{
			rewarded.Add(oc.pop_int());
		}
		return oc;
	}
}

public class SXiuLianTotalChanged : Net.Message
{
	public static SXiuLianTotalChanged.Handler handler;
	public int total;

	public delegate void Handler(SXiuLianTotalChanged msg);

	public SXiuLianTotalChanged()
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
		return 22020128;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(total);
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		total = oc.pop_int();
		return oc;
	}
}

public class SZhengZhan : Net.Message
{
	public static SZhengZhan.Handler handler;
	public int id;
	public int timeleft;

	public delegate void Handler(SZhengZhan msg);

	public SZhengZhan()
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
		return 22020111;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(id);
		oc.push(timeleft);
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		id = oc.pop_int();
		// id then timeleft, both ints, so their order is the only thing that tells them apart.
		timeleft = oc.pop_int();
		return oc;
	}
}
}
