// Stand-in for the Unity player: loads the game assembly, makes the scene root with Main on it, runs
// frames (30 a second of game time, paced to the clock) and reads typed commands on standard input in
// place of touches:
//   tree [PATH]        the active hierarchy, with each label's text and each sprite's name
//   click PATH         what a tap on the object fires (UIEventListener, UIButton, UIToggle)
//   drag PATH TARGET   a touch held on the object, moved and let go over the target: the object's
//                      press, drag and release, then the target's drop (UIEventListener)
//   type PATH TEXT     sets a UIInput's value
//   key KEY[+KEY...]   presses the keys together (KeyCode names, e.g. LeftControl+LeftShift+G) and
//                      lets go of them, the last first, a frame apart
//   wait SECONDS       lets the game run
//   quit               ends (so does the end of the input)
// A PATH is any unique tail of an object's path among the active objects, e.g. "LoginPanel/btn_login";
// where several objects share that tail (the cells of a list), "PATH#N" is the N-th of them in tree order.
// Options: --streaming-assets DIR (the game's data, default the repository's StreamingAssets) and
// --data DIR (the device's data folder, where PlayerPrefs and updates are kept) and --speed N (game
// time runs N times as fast as the clock; 1 by default).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.StandIn;

public static class Program
{
	public static int Main(string[] args)
	{
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--streaming-assets")
			{
				Host.StreamingAssetsPath = args[i + 1];
			}
			else if (args[i] == "--data")
			{
				Host.PersistentDataPath = args[i + 1];
			}
			else if (args[i] == "--speed")
			{
				Player.Speed = double.Parse(args[i + 1], System.Globalization.CultureInfo.InvariantCulture);
			}
		}
		BlockingCollection<string> commands = new BlockingCollection<string>();
		Thread reader = new Thread(delegate()
		{
			string line;
			while ((line = Console.In.ReadLine()) != null)
			{
				commands.Add(line);
			}
			commands.CompleteAdding();
		});
		reader.IsBackground = true;
		reader.Start();

		Player player = new Player();
		player.Start();
		while (!Host.QuitRequested)
		{
			string command;
			if (commands.TryTake(out command))
			{
				if (!player.Run(command.Trim()))
				{
					break;
				}
			}
			else if (commands.IsCompleted)
			{
				break;
			}
			else
			{
				player.RunFrames(1);
			}
		}
		return 0;
	}
}

public class Player
{
	const float FrameTime = 1f / 30f;
	readonly Stopwatch clock = Stopwatch.StartNew();
	double gameTime;
	public static double Speed = 1;

	// The scene the game's start scene holds: the UI root with its camera and panel, and Main.
	public GameObject Start()
	{
		Prefabs.Install();
		GameObject root = new GameObject("UI Root");
		root.AddComponent<UIRoot>();
		root.AddComponent<UIPanel>();
		GameObject camera = new GameObject("Camera");
		camera.transform.parent = root.transform;
		camera.AddComponent<Camera>();
		camera.AddComponent<UICamera>();
		Type main = Assembly.Load("Assembly-CSharp").GetType("Main");
		root.AddComponent(main);
		return root;
	}

	public void RunFrames(int count)
	{
		for (int i = 0; i < count && !Host.QuitRequested; i++)
		{
			Host.Frame(FrameTime);
			gameTime += FrameTime;
			int ahead = (int)(gameTime * 1000 / Speed - clock.Elapsed.TotalMilliseconds);
			if (ahead > 0)
			{
				Thread.Sleep(ahead);
			}
		}
	}

	// Runs one command; false when the player should stop.
	public bool Run(string command)
	{
		if (command.Length == 0 || command.StartsWith("#"))
		{
			return true;
		}
		Console.WriteLine("> " + command);
		string[] parts = command.Split(new[] { ' ' }, 2);
		string rest = parts.Length > 1 ? parts[1].Trim() : "";
		try
		{
			switch (parts[0])
			{
			case "tree":
				Console.Write(Tree(rest.Length == 0 ? null : Find(rest)));
				break;
			case "click":
				Click(Find(rest));
				RunFrames(1);
				break;
			case "drag":
				string[] draggedAndTarget = rest.Split(new[] { ' ' }, 2);
				Drag(Find(draggedAndTarget[0]), Find(draggedAndTarget.Length > 1 ? draggedAndTarget[1].Trim() : ""));
				RunFrames(1);
				break;
			case "type":
				string[] pathAndText = rest.Split(new[] { ' ' }, 2);
				Find(pathAndText[0]).GetComponent<UIInput>().value = pathAndText.Length > 1 ? pathAndText[1] : "";
				break;
			case "key":
				KeyCode[] keys = Array.ConvertAll(rest.Split('+'), name => Enum.Parse<KeyCode>(name.Trim(), true));
				Array.ForEach(keys, Host.KeyDown);
				RunFrames(1);
				Array.Reverse(keys);
				Array.ForEach(keys, key => { Host.KeyUp(key); RunFrames(1); });
				break;
			case "wait":
				RunFrames((int)Math.Ceiling(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture) / FrameTime));
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine("unknown command: " + parts[0]);
				break;
			}
		}
		catch (Exception e)
		{
			Console.WriteLine("error: " + e.Message);
		}
		return true;
	}

	static void Click(GameObject target)
	{
		// A disabled button takes no touch (its collider is off).
		UIButton disabled = Peek<UIButton>(target.transform);
		if (disabled != null && !disabled.isEnabled)
		{
			Console.WriteLine("disabled: " + target.name);
			return;
		}
		// A toggle changes first, as handlers of the tap read it: one in a group turns on, one alone flips.
		UIToggle toggle = Peek<UIToggle>(target.transform);
		if (toggle != null)
		{
			toggle.value = toggle.group != 0 || !toggle.value;
		}
		UIEventListener listener = Peek<UIEventListener>(target.transform);
		if (listener != null && listener.onClick != null)
		{
			listener.onClick(target);
		}
		UIButton button = Peek<UIButton>(target.transform);
		if (button != null)
		{
			EventDelegate.Execute(button.onClick);
		}
	}

	// As a touch does: pressed on the dragged object, moved, released over the target, which gets the drop.
	static void Drag(GameObject dragged, GameObject target)
	{
		UIEventListener listener = Peek<UIEventListener>(dragged.transform);
		if (listener != null && listener.onPress != null)
		{
			listener.onPress(dragged, true);
		}
		if (listener != null && listener.onDrag != null)
		{
			listener.onDrag(dragged, Vector2.zero);
		}
		if (listener != null && listener.onPress != null)
		{
			listener.onPress(dragged, false);
		}
		UIEventListener targetListener = Peek<UIEventListener>(target.transform);
		if (targetListener != null && targetListener.onDrop != null)
		{
			targetListener.onDrop(target, dragged);
		}
	}

	// The component if the object has one; unlike GetComponent, never adds one to a placeholder.
	static T Peek<T>(Transform node) where T : Component
	{
		T[] found = node.GetComponents<T>();
		return found.Length > 0 ? found[0] : null;
	}

	static string PathOf(Transform node)
	{
		return node.parent == null ? node.name : PathOf(node.parent) + "/" + node.name;
	}

	static void Collect(Transform node, List<Transform> into)
	{
		if (!node.gameObject.activeInHierarchy)
		{
			return;
		}
		into.Add(node);
		for (int i = 0; i < node.childCount; i++)
		{
			Collect(node.GetChild(i), into);
		}
	}

	// The one active object whose path ends with the given tail, or with "tail#N" the N-th of them.
	public static GameObject Find(string tail)
	{
		int hash = tail.LastIndexOf('#');
		int index;
		if (hash > 0 && int.TryParse(tail.Substring(hash + 1), out index) && index >= 1)
		{
			List<Transform> matches = FindAll(tail.Substring(0, hash));
			if (matches.Count < index)
			{
				throw new ArgumentException(matches.Count + " objects at " + tail.Substring(0, hash) + ", no #" + index);
			}
			return matches[index - 1].gameObject;
		}
		List<Transform> found = FindAll(tail);
		if (found.Count != 1)
		{
			throw new ArgumentException(found.Count == 0 ? "no active object at " + tail : found.Count + " objects at " + tail + ": " + PathOf(found[0]) + ", " + PathOf(found[1]));
		}
		return found[0].gameObject;
	}

	static List<Transform> FindAll(string tail)
	{
		List<Transform> all = new List<Transform>();
		foreach (GameObject root in Host.RootObjects)
		{
			Collect(root.transform, all);
		}
		List<Transform> found = all.FindAll(delegate(Transform node)
		{
			string path = PathOf(node);
			return path == tail || path.EndsWith("/" + tail);
		});
		return found;
	}

	public static string Tree(GameObject from)
	{
		StringBuilder text = new StringBuilder();
		if (from != null)
		{
			Print(from.transform, 0, text);
		}
		else
		{
			foreach (GameObject root in Host.RootObjects)
			{
				Print(root.transform, 0, text);
			}
		}
		return text.ToString();
	}

	static void Print(Transform node, int depth, StringBuilder text)
	{
		if (!node.gameObject.activeInHierarchy)
		{
			return;
		}
		text.Append(' ', depth * 2).Append(node.name);
		UILabel label = Peek<UILabel>(node);
		if (label != null && !string.IsNullOrEmpty(label.text))
		{
			text.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
		}
		UISprite sprite = Peek<UISprite>(node);
		if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName))
		{
			text.Append(" [").Append(sprite.spriteName).Append(']');
		}
		text.Append('\n');
		for (int i = 0; i < node.childCount; i++)
		{
			Print(node.GetChild(i), depth + 1, text);
		}
	}
}
