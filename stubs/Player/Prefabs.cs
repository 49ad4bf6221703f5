// Part of the player stand-in: the data that a prefab itself held and a job needs. The art and
// layout assets are not in the repository and the engine stand-in serves each prefab as a blank
// placeholder; where the game's code expects one of its own components already on a node of the
// prefab (a scroll panel and its cell template, say), the file Resources/<prefab path>.txt names it
// (Resources/Bundles/<name>.txt for an asset bundle's main asset, such as a battle model), one node a line:
//   node/path: ComponentType, OtherComponentType; field=value value ...
// The path is relative to the prefab's root ("." is the root); missing nodes come into being blank.
// After the ';', fields of the last component named: a value "@path" is that node's GameObject (or,
// for a field of a component type, that component of the node, such as a UIInput's label), several
// values fill an array; other values are converted to the field's type.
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
			GameObject target = Node(prefab, node);
			string[] typesAndFields = line.Substring(colon + 1).Split(';');
			Component component = null;
			foreach (string typeName in typesAndFields[0].Split(','))
			{
				component = target.AddComponent(Resolve(typeName.Trim()));
			}
			for (int i = 1; i < typesAndFields.Length; i++)
			{
				string[] nameAndValues = typesAndFields[i].Split('=');
				FieldInfo field = component.GetType().GetField(nameAndValues[0].Trim());
				string[] values = nameAndValues[1].Split(' ', StringSplitOptions.RemoveEmptyEntries);
				field.SetValue(component, Value(prefab, field.FieldType, values));
			}
		}
		return prefab;
	}

	static GameObject Node(GameObject prefab, string path)
	{
		return path == "." ? prefab : prefab.transform.Find(path).gameObject;
	}

	static object Value(GameObject prefab, Type type, string[] values)
	{
		if (type.IsArray)
		{
			Array array = Array.CreateInstance(type.GetElementType(), values.Length);
			for (int i = 0; i < values.Length; i++)
			{
				array.SetValue(Value(prefab, type.GetElementType(), new[] { values[i] }), i);
			}
			return array;
		}
		if (values[0].StartsWith("@"))
		{
			GameObject node = Node(prefab, values[0].Substring(1));
			return typeof(Component).IsAssignableFrom(type) ? node.GetComponent(type) : node;
		}
		return Convert.ChangeType(values[0], type, System.Globalization.CultureInfo.InvariantCulture);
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
