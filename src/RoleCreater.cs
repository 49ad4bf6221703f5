/*
 * Maps a Role.Type to a new instance of its unit class. Type.None or any unlisted value yields
 * null, so callers must handle that case.
 */
using System;
using UnityEngine;

public class RoleCreater
{
	public static Role Create(Role.Type type)
	{
		switch (type)
		{
		case Role.Type.Daodun:
			return new Daodun();
		case Role.Type.Gong:
			return new Gong();
		case Role.Type.Qiang:
			return new Qiang();
		case Role.Type.Qingqi:
			return new Qingqi();
		case Role.Type.Wenjiang:
			return new Wenjiang();
		case Role.Type.Wujiang:
			return new Wujiang();
		default:
			return null;
		}
	}
}
