// Stand-in for the game server: the reply file (replies.txt). Each rule is one line
//     Request -> Reply {field=value, ...}
// and says: when a Request message arrives, send a Reply with those fields. A request may have
// several rules; its replies go out in the order the lines are written. A reply field not given
// takes the request's field of the same name, if the request has one. A line whose braces are not
// closed goes on over the next lines; # starts a comment. Values are written as ValueText reads
// them. A rule that cannot be read is reported with its line number and left out.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace GameServer
{
	public class ReplyRule
	{
		public Type RequestType;
		public Type ReplyType;
		/// <summary>
		/// The {field=value} map of the reply, or null when no field is given.
		/// </summary>
		public Value Fields;
		public int LineNumber;
	}

	public class ReplyFile
	{
		private readonly Dictionary<Type, List<ReplyRule>> rules = new Dictionary<Type, List<ReplyRule>>();
		private readonly MessageCatalog catalog;

		public ReplyFile(MessageCatalog catalog)
		{
			this.catalog = catalog;
		}

		public int Count { get; private set; }

		/// <summary>
		/// The rules for a request type, in file order (empty when it has none).
		/// </summary>
		public List<ReplyRule> For(Type requestType)
		{
			List<ReplyRule> found;
			return rules.TryGetValue(requestType, out found) ? found : new List<ReplyRule>();
		}

		/// <summary>
		/// The main reply file, then each further file in order: a request type that a further file
		/// has rules for takes those rules in place of the earlier ones.
		/// </summary>
		public static ReplyFile Read(List<string> paths, MessageCatalog catalog)
		{
			ReplyFile file = Read(paths[0], catalog);
			for (int index = 1; index < paths.Count; index++)
			{
				ReplyFile further = Read(paths[index], catalog);
				foreach (KeyValuePair<Type, List<ReplyRule>> entry in further.rules)
				{
					file.Count += entry.Value.Count - file.For(entry.Key).Count;
					file.rules[entry.Key] = entry.Value;
				}
			}
			return file;
		}

		public static ReplyFile Read(string path, MessageCatalog catalog)
		{
			ReplyFile file = new ReplyFile(catalog);
			string[] lines = File.ReadAllLines(path);
			for (int index = 0; index < lines.Length; index++)
			{
				int lineNumber = index + 1;
				string text = ValueText.WithoutComment(lines[index]).Trim();
				if (text.Length == 0)
				{
					continue;
				}
				while (ValueText.OpenBrackets(text) > 0 && index + 1 < lines.Length)
				{
					index++;
					text += " " + ValueText.WithoutComment(lines[index]).Trim();
				}
				try
				{
					file.Add(text, lineNumber);
				}
				catch (Exception exception)
				{
					Output.Line(Path.GetFileName(path) + ":" + lineNumber + ": " + exception.Message + " (rule left out)");
				}
			}
			return file;
		}

		private void Add(string text, int lineNumber)
		{
			int arrow = text.IndexOf("->", StringComparison.Ordinal);
			if (arrow < 0)
			{
				throw new FormatException("'Request -> Reply {fields}' is wanted");
			}
			ReplyRule rule = new ReplyRule();
			rule.LineNumber = lineNumber;
			rule.RequestType = catalog.Find(text.Substring(0, arrow).Trim());
			ReadMessage(new ValueText(text.Substring(arrow + 2)), out rule.ReplyType, out rule.Fields);
			// Built once now, with every reference left empty, so that a wrong field name or value
			// shows at start and not when the request comes.
			Make(rule.ReplyType, rule.Fields, null, delegate(string reference)
			{
				string first = reference.Split('.')[0];
				if (rule.RequestType.GetField(first, BindingFlags.Public | BindingFlags.Instance) == null && !catalog.IsMessageName(first))
				{
					throw new FormatException("$" + reference + ": " + catalog.NameOf(rule.RequestType) + " has no field " + first + " and no message is named so");
				}
				return null;
			});
			List<ReplyRule> list;
			if (!rules.TryGetValue(rule.RequestType, out list))
			{
				list = new List<ReplyRule>();
				rules[rule.RequestType] = list;
			}
			list.Add(rule);
			Count++;
		}

		/// <summary>
		/// Reads `Name {field=value, ...}` (the fields may be left out) to its end.
		/// </summary>
		public void ReadMessage(ValueText reader, out Type type, out Value fields)
		{
			type = catalog.Find(reader.ReadWord());
			fields = null;
			if (!reader.AtEnd)
			{
				fields = reader.ReadValue();
				if (fields.Kind != ValueKind.Map)
				{
					throw new FormatException("{field=value, ...} is wanted after " + type.Name + ", not " + fields);
				}
			}
			if (!reader.AtEnd)
			{
				throw new FormatException("unexpected text: " + reader.Rest());
			}
		}

		/// <summary>
		/// A new message of the type with the given fields; every other field takes the request's
		/// field of the same name where the request has one that fits.
		/// </summary>
		public static Net.Message Make(Type type, Value fields, Net.Message request, ReferenceResolver resolve)
		{
			Net.Message message = (Net.Message)Activator.CreateInstance(type);
			HashSet<string> given = ValueBuilder.Fill(message, fields, resolve);
			if (request == null)
			{
				return message;
			}
			foreach (FieldInfo field in ValueBuilder.FieldsOf(type))
			{
				FieldInfo requestField = request.GetType().GetField(field.Name, BindingFlags.Public | BindingFlags.Instance);
				if (given.Contains(field.Name) || requestField == null)
				{
					continue;
				}
				try
				{
					field.SetValue(message, ValueBuilder.Adapt(requestField.GetValue(request), field.FieldType));
				}
				catch (FormatException)
				{
					// Same name, other kind of value: the field keeps its default.
				}
			}
			return message;
		}
	}
}
