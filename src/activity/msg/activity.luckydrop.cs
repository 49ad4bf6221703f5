/*
 * Declares two lucky-drop messages: CLuckyDrop has no body and SFreeLuckyDrop carries one int,
 * num. Both return a fixed getType id and hand themselves to a static handler when one is set.
 */
namespace activity.msg
{
using System;
using System.Collections.Generic;

/// <summary>
/// Has an empty body. The reply is SLuckyDrop.
/// </summary>
public class CLuckyDrop : Net.Message
{
	public static CLuckyDrop.Handler handler;

	public delegate void Handler(CLuckyDrop msg);

	public CLuckyDrop()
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
		return 22020107;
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

public class SFreeLuckyDrop : Net.Message
{
	public static SFreeLuckyDrop.Handler handler;
	/// <summary>
	/// The only field on the wire, written and read as one int.
	/// </summary>
	public int num;

	public delegate void Handler(SFreeLuckyDrop msg);

	public SFreeLuckyDrop()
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
		return 22020109;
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
}
