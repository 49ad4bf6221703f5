/*
 * Encodes and decodes the period-activity messages. They cover an activity's open state and times,
 * consumption and charge totals with their claimed rewards, reward claims that return a
 * packages.msg.DropDetail, a charge bonus and XiuLian rewards. Every class is a Net.Message that
 * returns a fixed id from getType and, on handle, passes itself to its static handler when one is
 * set. Sets are sent as a count followed by ints and decoded by adding to the preallocated
 * HashSet, which is not cleared first. The claim requests carry only an int id, and the matching S
 * classes carry that id followed by a DropDetail decoded in place.
 */
namespace activity.msg
{
using System;
using System.Collections.Generic;

/// <summary>
/// The wire layout is id, open, then time, startTime and endTime as longs.
/// </summary>
public class SActivityInfo : Net.Message
{
	public static SActivityInfo.Handler handler;
	public int id;
	/// <summary>
	/// Because open is a bool between two differently typed fields, a mismatched pop here would
	/// shift where time, startTime and endTime are read from.
	/// </summary>
	public bool open;
	public long time;
	public long startTime;
	public long endTime;

	public delegate void Handler(SActivityInfo msg);

	public SActivityInfo()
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
		return 22020114;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(id);
		oc.push(open);
		oc.push(time);
		oc.push(startTime);
		oc.push(endTime);
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		id = oc.pop_int();
		open = oc.pop_bool();
		time = oc.pop_long();
		startTime = oc.pop_long();
		endTime = oc.pop_long();
		return oc;
	}
}

public class SConsumeInfo : Net.Message
{
	public static SConsumeInfo.Handler handler;
	public int total;
	/// <summary>
	/// A HashSet, so a repeated id on the wire is stored once, and enumeration order when sending
	/// is not defined.
	/// </summary>
	public HashSet<int> rewarded = new HashSet<int>();

	public delegate void Handler(SConsumeInfo msg);

	public SConsumeInfo()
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
		return 22020115;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(total);
		// Writes the set's Count and then one int per element, giving the count that unmarshal's
		// loop reads.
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
		// Example: count 2 followed by 4 and 9 leaves rewarded holding 4 and 9, along with
		// anything already there.
		int num = oc.pop_int();
		for (int i = 0; i < num; i++)
		{
			rewarded.Add(oc.pop_int());
		}
		return oc;
	}
}

public class CGetConsumeReward : Net.Message
{
	public static CGetConsumeReward.Handler handler;
	/// <summary>
	/// id is the whole body, one int; SGetConsumeReward starts with the same int field.
	/// </summary>
	public int id;

	public delegate void Handler(CGetConsumeReward msg);

	public CGetConsumeReward()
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
		return 22020116;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(id);
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		id = oc.pop_int();
		return oc;
	}
}

/// <summary>
/// The wire layout is id, then the embedded DropDetail, which is filled in place on decode.
/// </summary>
public class SGetConsumeReward : Net.Message
{
	public static SGetConsumeReward.Handler handler;
	public int id;
	/// <summary>
	/// Preallocated so unmarshal can decode into it in place; it follows id on the wire.
	/// </summary>
	public packages.msg.DropDetail dropDetail = new packages.msg.DropDetail();

	public delegate void Handler(SGetConsumeReward msg);

	public SGetConsumeReward()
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
		return 22020117;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(id);
		oc.push(dropDetail);
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		id = oc.pop_int();
		oc.pop(dropDetail);
		return oc;
	}
}

public class SConsumeTotalChanged : Net.Message
{
	public static SConsumeTotalChanged.Handler handler;
	/// <summary>
	/// The only field, one int; SConsumeInfo carries the same total together with the rewarded set.
	/// </summary>
	public int total;

	public delegate void Handler(SConsumeTotalChanged msg);

	public SConsumeTotalChanged()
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
		return 22020118;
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

/// <summary>
/// The wire layout is total, bonus, then a count-prefixed set of ints.
/// </summary>
public class SChargeInfo : Net.Message
{
	public static SChargeInfo.Handler handler;
	public int total;
	/// <summary>
	/// bonus sits between total and the set's count, so swapping it with total on one side only
	/// would silently exchange their values.
	/// </summary>
	public int bonus;
	public HashSet<int> rewarded = new HashSet<int>();

	public delegate void Handler(SChargeInfo msg);

	public SChargeInfo()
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
		return 22020119;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(total);
		oc.push(bonus);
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
		bonus = oc.pop_int();
		int num = oc.pop_int();
		// Same count-then-ints loop as SConsumeInfo; a count of 0 leaves rewarded unchanged.
		for (int i = 0; i < num; i++)
		{
			rewarded.Add(oc.pop_int());
		}
		return oc;
	}
}

public class CGetChargeReward : Net.Message
{
	public static CGetChargeReward.Handler handler;
	/// <summary>
	/// id is the whole body, one int.
	/// </summary>
	public int id;

	public delegate void Handler(CGetChargeReward msg);

	public CGetChargeReward()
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
		return 22020120;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(id);
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		id = oc.pop_int();
		return oc;
	}
}

/// <summary>
/// The wire layout is id, then the embedded DropDetail, which is filled in place on decode.
/// </summary>
public class SGetChargeReward : Net.Message
{
	public static SGetChargeReward.Handler handler;
	public int id;
	/// <summary>
	/// Decoded in place after id, as in SGetConsumeReward.
	/// </summary>
	public packages.msg.DropDetail dropDetail = new packages.msg.DropDetail();

	public delegate void Handler(SGetChargeReward msg);

	public SGetChargeReward()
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
		return 22020121;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(id);
		oc.push(dropDetail);
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		id = oc.pop_int();
		oc.pop(dropDetail);
		return oc;
	}
}

public class SChargeTotalChanged : Net.Message
{
	public static SChargeTotalChanged.Handler handler;
	/// <summary>
	/// total is the whole body, one int.
	/// </summary>
	public int total;

	public delegate void Handler(SChargeTotalChanged msg);

	public SChargeTotalChanged()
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
		return 22020122;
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

/// <summary>
/// Has an empty body.
/// </summary>
public class CGetChargeBonus : Net.Message
{
	public static CGetChargeBonus.Handler handler;

	public delegate void Handler(CGetChargeBonus msg);

	public CGetChargeBonus()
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
		return 22020123;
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

public class SGetChargeBonus : Net.Message
{
	public static SGetChargeBonus.Handler handler;
	/// <summary>
	/// num is the whole body, one int; CGetChargeBonus above sends nothing.
	/// </summary>
	public int num;

	public delegate void Handler(SGetChargeBonus msg);

	public SGetChargeBonus()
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
		return 22020124;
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

public class CGetXiuLianReward : Net.Message
{
	public static CGetXiuLianReward.Handler handler;
	/// <summary>
	/// id is the whole body, one int.
	/// </summary>
	public int id;

	public delegate void Handler(CGetXiuLianReward msg);

	public CGetXiuLianReward()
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
		return 22020126;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(id);
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		id = oc.pop_int();
		return oc;
	}
}

/// <summary>
/// The wire layout is id, then the embedded DropDetail, which is filled in place on decode.
/// </summary>
public class SGetXiuLianReward : Net.Message
{
	public static SGetXiuLianReward.Handler handler;
	public int id;
	/// <summary>
	/// Decoded in place after id; the layout matches SGetChargeReward and SGetConsumeReward.
	/// </summary>
	public packages.msg.DropDetail dropDetail = new packages.msg.DropDetail();

	public delegate void Handler(SGetXiuLianReward msg);

	public SGetXiuLianReward()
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
		return 22020127;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(id);
		oc.push(dropDetail);
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		id = oc.pop_int();
		oc.pop(dropDetail);
		return oc;
	}
}
}
