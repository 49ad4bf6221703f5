/*
 * Encodes and decodes the exchange-shop messages to and from a Share.Octets buffer. ExchangeInfo
 * and ItemInfo are plain Share.Marshal records, with ItemInfo nested inside SItemInfo and
 * ExchangeInfo entries nested inside ItemInfo. The five Net.Message classes each return a fixed id
 * from getType. On handle, each passes itself to its class's static handler if one is assigned.
 * Each unmarshal pops fields in exactly the order its marshal pushed them, so adding or reordering
 * a field must change both sides and the peer together.
 */
namespace activity.msg
{
using System;
using System.Collections.Generic;

/// <summary>
/// One offer of the exchange shop. The wire layout is type, id, num, then the exchanged flag.
/// </summary>
public class ExchangeInfo : Share.Marshal
{
	public int type;
	public int id;
	public int num;
	public bool exchanged;

	public ExchangeInfo()
	{
	}

	/// <summary>
	/// Appends the four fields and returns the same buffer it was given; unmarshal must read them
	/// back in this order.
	/// </summary>
	public Share.Octets marshal(Share.Octets oc)
	{
		oc.push(type);
		oc.push(id);
		oc.push(num);
		oc.push(exchanged);
		return oc;
	}

	public Share.Octets unmarshal(Share.Octets oc)
	{
		type = oc.pop_int();
		id = oc.pop_int();
		num = oc.pop_int();
		exchanged = oc.pop_bool();
		return oc;
	}
}

/// <summary>
/// The wire layout is a count-prefixed list of ExchangeInfo entries.
/// </summary>
public class ItemInfo : Share.Marshal
{
	/// <summary>
	/// unmarshal only appends to this list and never clears it, so decoding twice into one instance
	/// leaves both batches of entries.
	/// </summary>
	public List<ExchangeInfo> itemInfo = new List<ExchangeInfo>();

	public ItemInfo()
	{
	}

	public Share.Octets marshal(Share.Octets oc)
	{
		oc.push(itemInfo.Count);
		foreach (ExchangeInfo msg in itemInfo)
		{
			oc.push(msg);
		}
		return oc;
	}

	public Share.Octets unmarshal(Share.Octets oc)
	{
		// The count comes first. With 3 the loop decodes three ExchangeInfo blocks in sequence;
		// with 0 or a negative value it reads nothing more.
		int num = oc.pop_int();
		for (int i = 0; i < num; i++)
		{
			ExchangeInfo msg = new ExchangeInfo();
			oc.pop(msg);
			itemInfo.Add(msg);
		}
		return oc;
	}
}

public class CRefreshItemInfo : Net.Message
{
	/// <summary>
	/// One handler per message class, shared by all instances. Assigning it replaces any earlier
	/// one, and while it is null handle drops the message.
	/// </summary>
	public static CRefreshItemInfo.Handler handler;

	public delegate void Handler(CRefreshItemInfo msg);

	public CRefreshItemInfo()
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
		return 22020101;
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
/// The wire layout is refreshNum, then reviewed, then the embedded info, which is filled in place on
/// decode.
/// </summary>
public class SItemInfo : Net.Message
{
	public static SItemInfo.Handler handler;
	public int refreshNum;
	public bool reviewed;
	/// <summary>
	/// Created up front so unmarshal can decode into it in place instead of allocating; its list
	/// grows on every decode into the same instance.
	/// </summary>
	public ItemInfo info = new ItemInfo();

	public delegate void Handler(SItemInfo msg);

	public SItemInfo()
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
		return 22020102;
	}

	public override Share.Octets marshal(Share.Octets oc)
	{
		oc.push(refreshNum);
		oc.push(reviewed);
		oc.push(info);
		return oc;
	}

	public override Share.Octets unmarshal(Share.Octets oc)
	{
		refreshNum = oc.pop_int();
		reviewed = oc.pop_bool();
		oc.pop(info);
		return oc;
	}
}

/// <summary>
/// Has an empty body and no reply.
/// </summary>
public class CReviewItemInfo : Net.Message
{
	public static CReviewItemInfo.Handler handler;

	public delegate void Handler(CReviewItemInfo msg);

	public CReviewItemInfo()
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
		return 22020103;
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

public class CExchange : Net.Message
{
	public static CExchange.Handler handler;
	/// <summary>
	/// index is the whole body, one int, and SExchange carries the same single field.
	/// </summary>
	public int index;

	public delegate void Handler(CExchange msg);

	public CExchange()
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
		return 22020105;
	}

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

public class SExchange : Net.Message
{
	public static SExchange.Handler handler;
	public int index;

	public delegate void Handler(SExchange msg);

	public SExchange()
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
		return 22020106;
	}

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
}
