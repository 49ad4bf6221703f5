// Stand-in for the game server: the list of the game's messages, found by reflection in the game
// assembly (every concrete Net.Message with a constructor taking nothing), by name and by number.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace GameServer
{
	public class MessageCatalog
	{
		private readonly Dictionary<string, List<Type>> typesByName = new Dictionary<string, List<Type>>();
		private readonly List<Net.Message> prototypes = new List<Net.Message>();

		public MessageCatalog()
		{
			Assembly gameAssembly = typeof(Net.Message).Assembly;
			Type[] types;
			try
			{
				types = gameAssembly.GetTypes();
			}
			catch (ReflectionTypeLoadException exception)
			{
				types = Array.FindAll(exception.Types, delegate(Type type) { return type != null; });
			}
			Dictionary<int, Type> typesByNumber = new Dictionary<int, Type>();
			foreach (Type type in types)
			{
				if (type.IsAbstract || !typeof(Net.Message).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null)
				{
					continue;
				}
				Net.Message prototype;
				try
				{
					prototype = (Net.Message)Activator.CreateInstance(type);
				}
				catch (Exception exception)
				{
					Output.Line("warning: cannot make a " + type.FullName + ": " + exception.Message);
					continue;
				}
				Type earlier;
				if (typesByNumber.TryGetValue(prototype.getType(), out earlier))
				{
					Output.Line("warning: " + type.FullName + " and " + earlier.FullName + " share the type number " + prototype.getType());
				}
				typesByNumber[prototype.getType()] = type;
				prototypes.Add(prototype);
				Add(type.Name, type);
				Add(type.FullName, type);
			}
		}

		private void Add(string name, Type type)
		{
			List<Type> named;
			if (!typesByName.TryGetValue(name, out named))
			{
				named = new List<Type>();
				typesByName[name] = named;
			}
			if (!named.Contains(type))
			{
				named.Add(type);
			}
		}

		/// <summary>
		/// One new message of each type, for Net.Manager.addMessageType.
		/// </summary>
		public List<Net.Message> Prototypes
		{
			get { return prototypes; }
		}

		public bool IsMessageName(string name)
		{
			return typesByName.ContainsKey(name);
		}

		/// <summary>
		/// The message type of a plain class name (SLogin) or a full one (online.msg.SLogin).
		/// Throws when the name is unknown or several namespaces hold a class of that name.
		/// </summary>
		public Type Find(string name)
		{
			List<Type> named;
			if (!typesByName.TryGetValue(name, out named))
			{
				throw new FormatException("no message named " + name + " in the game assembly");
			}
			if (named.Count > 1)
			{
				throw new FormatException("several messages are named " + name + ", write the full name: " + string.Join(" or ", named.ConvertAll(delegate(Type type) { return type.FullName; })));
			}
			return named[0];
		}

		/// <summary>
		/// The plain class name, or the full name where the plain one is shared.
		/// </summary>
		public string NameOf(Type type)
		{
			List<Type> named;
			if (typesByName.TryGetValue(type.Name, out named) && named.Count > 1)
			{
				return type.FullName;
			}
			return type.Name;
		}
	}
}
