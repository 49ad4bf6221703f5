/*
 * Declares the ZhengZhan award messages CGetZhengZhanAward and SGetZhengZhanAward, whose bodies
 * are the same single int, id. Each returns a fixed id from getType and passes itself to its
 * static handler on handle when one is set.
 */
namespace activity.msg
{
using System;
using System.Collections.Generic;

public class CGetZhengZhanAward : Net.Message
{
	public static CGetZhengZhanAward.Handler handler;
	/// <summary>
	/// id is written with push and read with pop_int; it is the only field on the wire.
	/// </summary>
	public int id;

	public delegate void Handler(CGetZhengZhanAward msg);

	public CGetZhengZhanAward()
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
		return 22020112;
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

public class SGetZhengZhanAward : Net.Message
{
	public static SGetZhengZhanAward.Handler handler;
	public int id;

	public delegate void Handler(SGetZhengZhanAward msg);

	public SGetZhengZhanAward()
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
		return 22020113;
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
}
