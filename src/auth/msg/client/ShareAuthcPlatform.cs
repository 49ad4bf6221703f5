/*
 * Network messages for platform login. CPlatformLogin writes its platform id, opaque data and
 * three device strings into an Octets buffer and reads them back in the same order, so both
 * methods must change together. PlatformIds carries integer constants naming login platforms, and
 * its marshal and unmarshal neither write nor read anything.
 */
using System;
using Net;
using Share;

namespace auth.msg.client
{
public class CPlatformLogin : Marshal
{
	public int platform;
	/// <summary>
	/// Fields start as empty values rather than null, so marshal has something to push when they
	/// are left unset.
	/// </summary>
	public Octets data = new Octets();
	public String deviceUniqueID = string.Empty;
	public String deviceModel = string.Empty;
	public String mac = string.Empty;
	
	public Octets marshal(Octets oc)
	{
		oc.push(platform);
		oc.push(data);
		oc.push(deviceUniqueID);
		oc.push(deviceModel);
		oc.push(mac);
		return oc;
	}
	public Octets unmarshal(Octets oc)
	{
		// Pops must follow exactly the push order in marshal, or every later field is read from
		// the wrong bytes.
		platform = oc.pop_int();
		data = oc.pop_octets();
		deviceUniqueID = oc.pop_string();
		deviceModel = oc.pop_string();
		mac = oc.pop_string();
		return oc;
	}
}

public class PlatformIds : Marshal
{
    public const int TEST = 0;
    public const int PP = 1;
    public const int WAN_DOU_JIA = 2;
    public const int KUAI_YONG = 3;
    public const int TONG_BU_TUI = 4;
    public const int Qihoo360 = 5;
    public const int ANDROID_91 = 6;
    public const int XIAOMI = 7;
    public const int UC = 8;
    public const int BAIDU = 9;
    public const int ANZHI = 10;
    public const int DANGLE = 11;
    public const int OPPO = 12;
    public const int LENOVO = 13;
    public const int HUAWEI = 14;
    public const int MUZHIWAN = 15;
    public const int ITOOLS = 16;
    public const int IOS_91 = 17;
    public const int AISI = 18;
    public const int HAIMA = 19;
    public const int IOS_XY = 20;
	
	public const int ANDROID_FORMAL = 21;
	public const int IOS_FORMAL = 22;
	public const int IOS_JAILBREAK = 23;


	public Octets marshal(Octets oc)
	{
			// Returns the buffer unchanged, so a PlatformIds adds zero bytes to a message.
			return oc;
	}
	public Octets unmarshal(Octets oc)
	{
			return oc;
	}
}

} // auth.msg.client
