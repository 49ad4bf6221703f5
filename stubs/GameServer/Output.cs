// Stand-in for the game server: what it prints. Lines come from several threads, so each is
// written whole; a message is printed as `Name {field=value, ...}` in the syntax the reply file
// and the send command read back (strings quoted, lists [..], beans and dictionaries {..}).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace GameServer
{
	public static class Output
	{
		private static readonly object writing = new object();

		public static void Line(string line)
		{
			lock (writing)
			{
				Console.Out.WriteLine(line);
				Console.Out.Flush();
			}
		}

		/// <summary>
		/// The fields of a message or bean as {name=value, ...}.
		/// </summary>
		public static string Fields(object target)
		{
			return Print(target, 0);
		}

		private static string Print(object value, int depth)
		{
			if (value == null)
			{
				return "null";
			}
			if (depth > 20)
			{
				return "...";
			}
			string text = value as string;
			if (text != null)
			{
				return ValueText.Quote(text);
			}
			if (value is bool)
			{
				return (bool)value ? "true" : "false";
			}
			if (value is float)
			{
				return ((float)value).ToString("R", CultureInfo.InvariantCulture);
			}
			if (value is double)
			{
				return ((double)value).ToString("R", CultureInfo.InvariantCulture);
			}
			if (value.GetType().IsPrimitive || value is decimal || value is Enum)
			{
				return Convert.ToString(value, CultureInfo.InvariantCulture);
			}
			Share.Octets octets = value as Share.Octets;
			if (octets != null)
			{
				List<string> bytes = new List<string>();
				for (int index = 0; index < octets.Size; index++)
				{
					bytes.Add(octets.getBytes()[index].ToString(CultureInfo.InvariantCulture));
				}
				return "[" + string.Join(", ", bytes) + "]";
			}
			List<string> parts = new List<string>();
			IDictionary dictionary = value as IDictionary;
			if (dictionary != null)
			{
				foreach (DictionaryEntry entry in dictionary)
				{
					parts.Add(Print(entry.Key, depth + 1) + "=" + Print(entry.Value, depth + 1));
				}
				return "{" + string.Join(", ", parts) + "}";
			}
			IEnumerable items = value as IEnumerable;
			if (items != null)
			{
				foreach (object item in items)
				{
					parts.Add(Print(item, depth + 1));
				}
				return "[" + string.Join(", ", parts) + "]";
			}
			foreach (FieldInfo field in ValueBuilder.FieldsOf(value.GetType()))
			{
				parts.Add(field.Name + "=" + Print(field.GetValue(value), depth + 1));
			}
			return "{" + string.Join(", ", parts) + "}";
		}
	}
}
