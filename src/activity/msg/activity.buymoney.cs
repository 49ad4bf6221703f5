/*
 * Defines three network messages, each with a fixed type number, a static handler that handle()
 * calls when one is set, and marshal and unmarshal methods that write and read the same int fields
 * in the same order. The first carries no data, so both of its methods return the octets
 * untouched.
 */
namespace activity.msg
{
using System;
using System.Collections.Generic;

/// <summary>
/// Has an empty body.
/// </summary>
public class CBuyMoney : Net.Message
{
	/// <summary>
	/// One handler per class, shared by every instance; while it is null, handle() does nothing.
	/// </summary>
	public static CBuyMoney.Handler handler;

	public delegate void Handler(CBuyMoney msg);

	public CBuyMoney()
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
		return 22020129;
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
/// The wire layout is money, times, then timeNum, all ints.
/// </summary>
public class SBuyMoney : Net.Message
{
	public static SBuyMoney.Handler handler;
	public int money;
	public int times;
	public int timeNum;

	public delegate void Handler(SBuyMoney msg);

	public SBuyMoney()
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
		return 22020130;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(money);
		oc.push(times);
		oc.push(timeNum);
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		// Reads in the order that marshal pushes, so swapping any two lines would put values in
		// the wrong fields.
		money = oc.pop_int();
		times = oc.pop_int();
		timeNum = oc.pop_int();
		return oc;
	}
}

public class SBuyMoneyInfo : Net.Message
{
	public static SBuyMoneyInfo.Handler handler;
	public int timeNum;

	public delegate void Handler(SBuyMoneyInfo msg);

	public SBuyMoneyInfo()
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
		return 22020131;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(timeNum);
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		timeNum = oc.pop_int();
		return oc;
	}
}
}
