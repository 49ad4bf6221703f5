// Part of the player stand-in: the data that a prefab itself held and a job needs. The art and
// layout assets are not in the repository and the engine stand-in serves each prefab as a blank
// placeholder; where the game's code expects one of its own components already on a node of the
// prefab (a scroll panel and its cell template, say), the file Resources/<prefab path>.txt names it,
// one node a line:
//   node/path: ComponentType, OtherComponentType
// The path is relative to the prefab's root ("." is the root); missing nodes come into being blank.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;

public static class Prefabs
{
	static readonly Assembly[] assemblies = { Assembly.Load("Assembly-CSharp"), typeof(UIWidget).Assembly, typeof(GameObject).Assembly };

	static string folder;

	// The repository's Resources folder, found above the player's own folder.
	public static void Install()
	{
		for (DirectoryInfo directory = new DirectoryInfo(AppContext.BaseDirectory); directory != null && folder == null; directory = directory.Parent)
		{
			if (Directory.Exists(Path.Combine(directory.FullName, "Resources", "UI")))
			{
				folder = Path.Combine(directory.FullName, "Resources");
			}
		}
		Host.PrefabLoading = Fill;
	}

	static GameObject Fill(string path, GameObject prefab)
	{
		string file = Path.Combine(folder ?? "", path + ".txt");
		if (folder == null || !File.Exists(file))
		{
			return null;
		}
		foreach (string line in File.ReadAllLines(file))
		{
			int colon = line.IndexOf(':');
			if (line.TrimStart().StartsWith("#") || colon < 0)
			{
				continue;
			}
			string node = line.Substring(0, colon).Trim();
			GameObject target = node == "." ? prefab : prefab.transform.Find(node).gameObject;
			foreach (string typeName in line.Substring(colon + 1).Split(','))
			{
				target.AddComponent(Resolve(typeName.Trim()));
			}
		}
		return prefab;
	}

	static Type Resolve(string name)
	{
		foreach (Assembly assembly in assemblies)
		{
			Type type = assembly.GetType(name);
			if (type != null)
			{
				return type;
			}
		}
		throw new ArgumentException("no component type " + name);
	}
}
