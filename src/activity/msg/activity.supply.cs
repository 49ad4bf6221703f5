/*
 * Declares the three supply messages: SCloseSupply and CFinishSupply have empty bodies, and
 * SFinishSupply carries one bool, succ. Each returns a fixed id from getType and passes itself to
 * its static handler on handle when one is set.
 */
namespace activity.msg
{
using System;
using System.Collections.Generic;

/// <summary>
/// Has an empty body: the supply event has ended.
/// </summary>
public class SCloseSupply : Net.Message
{
	/// <summary>
	/// Handler shared by all SCloseSupply instances; while it is null, handle does nothing.
	/// </summary>
	public static SCloseSupply.Handler handler;

	public delegate void Handler(SCloseSupply msg);

	public SCloseSupply()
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
		return 22020098;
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
/// Has an empty body: asks to take the supply.
/// </summary>
public class CFinishSupply : Net.Message
{
	public static CFinishSupply.Handler handler;

	public delegate void Handler(CFinishSupply msg);

	public CFinishSupply()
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
		return 22020099;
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

public class SFinishSupply : Net.Message
{
	public static SFinishSupply.Handler handler;
	/// <summary>
	/// succ is the whole body, one bool written by push and read back by pop_bool.
	/// </summary>
	public bool succ;

	public delegate void Handler(SFinishSupply msg);

	public SFinishSupply()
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
		return 22020100;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(succ);
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		succ = oc.pop_bool();
		return oc;
	}
}
}
