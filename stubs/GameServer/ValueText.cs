// Stand-in for the game server: the text form of field values, shared by the reply file, the send
// command and what is printed. A value is a number (12, -3, 1.5), a string ("two words", or one
// word without quotes), true or false, a list [1, 2], a bean or dictionary {name=value, key=value}
// (commas between entries may be left out), or a reference $name: the field of that name in the
// request ($hero.level reaches into it, $heroes.0 takes a list item), or $Message.field: that
// field of the last message of that type received from any client.
using System;
using System.Collections.Generic;
using System.Text;

namespace GameServer
{
	public enum ValueKind
	{
		Word,
		Number,
		Text,
		List,
		Map,
		Reference,
	}

	public class Value
	{
		public ValueKind Kind;
		/// <summary>
		/// The word, number, string or reference path (without the $).
		/// </summary>
		public string Text;
		public List<Value> Items = new List<Value>();
		public List<KeyValuePair<Value, Value>> Entries = new List<KeyValuePair<Value, Value>>();

		public override string ToString()
		{
			switch (Kind)
			{
				case ValueKind.Text:
					return ValueText.Quote(Text);
				case ValueKind.Reference:
					return "$" + Text;
				case ValueKind.List:
					return "[" + string.Join(", ", Items) + "]";
				case ValueKind.Map:
					List<string> entries = new List<string>();
					foreach (KeyValuePair<Value, Value> entry in Entries)
					{
						entries.Add(entry.Key + "=" + entry.Value);
					}
					return "{" + string.Join(", ", entries) + "}";
				default:
					return Text;
			}
		}
	}

	/// <summary>
	/// Reads values from text, left to right; errors are FormatException naming the column.
	/// </summary>
	public class ValueText
	{
		private readonly string text;
		private int position;

		public ValueText(string text)
		{
			this.text = text;
		}

		public bool AtEnd
		{
			get
			{
				SkipSpace();
				return position >= text.Length;
			}
		}

		public char Peek()
		{
			SkipSpace();
			return position < text.Length ? text[position] : '\0';
		}

		public string Rest()
		{
			SkipSpace();
			return text.Substring(position);
		}

		private void SkipSpace()
		{
			while (position < text.Length && char.IsWhiteSpace(text[position]))
			{
				position++;
			}
		}

		private FormatException Error(string message)
		{
			return new FormatException(message + " at column " + (position + 1) + " of: " + text);
		}

		private static bool IsWordCharacter(char character)
		{
			return !char.IsWhiteSpace(character) && "{}[],=:\"$#".IndexOf(character) < 0;
		}

		/// <summary>
		/// A run of word characters (a message name, a field name, an unquoted string).
		/// </summary>
		public string ReadWord()
		{
			SkipSpace();
			int start = position;
			while (position < text.Length && IsWordCharacter(text[position]))
			{
				position++;
			}
			if (position == start)
			{
				throw Error("a name is wanted");
			}
			return text.Substring(start, position - start);
		}

		/// <summary>
		/// Reads the exact symbol (such as "->") or fails.
		/// </summary>
		public void Expect(string symbol)
		{
			SkipSpace();
			if (string.CompareOrdinal(text, position, symbol, 0, symbol.Length) != 0)
			{
				throw Error("'" + symbol + "' is wanted");
			}
			position += symbol.Length;
		}

		public Value ReadValue()
		{
			SkipSpace();
			if (position >= text.Length)
			{
				throw Error("a value is wanted");
			}
			char first = text[position];
			Value value = new Value();
			if (first == '{')
			{
				position++;
				value.Kind = ValueKind.Map;
				while (Peek() != '}')
				{
					if (AtEnd)
					{
						throw Error("'}' is missing");
					}
					Value key = ReadValue();
					if (key.Kind == ValueKind.List || key.Kind == ValueKind.Map || key.Kind == ValueKind.Reference)
					{
						throw Error("a field name or key is wanted");
					}
					SkipSpace();
					if (position < text.Length && (text[position] == '=' || text[position] == ':'))
					{
						position++;
					}
					else
					{
						throw Error("'=' is wanted after " + key);
					}
					value.Entries.Add(new KeyValuePair<Value, Value>(key, ReadValue()));
					if (Peek() == ',')
					{
						position++;
					}
				}
				position++;
			}
			else if (first == '[')
			{
				position++;
				value.Kind = ValueKind.List;
				while (Peek() != ']')
				{
					if (AtEnd)
					{
						throw Error("']' is missing");
					}
					value.Items.Add(ReadValue());
					if (Peek() == ',')
					{
						position++;
					}
				}
				position++;
			}
			else if (first == '"')
			{
				value.Kind = ValueKind.Text;
				value.Text = ReadQuoted();
			}
			else if (first == '$')
			{
				position++;
				value.Kind = ValueKind.Reference;
				value.Text = ReadWord();
			}
			else
			{
				value.Text = ReadWord();
				char start = value.Text[0];
				bool number = char.IsDigit(start) || ((start == '-' || start == '+' || start == '.') && value.Text.Length > 1 && char.IsDigit(value.Text[value.Text.Length - 1]));
				value.Kind = number ? ValueKind.Number : ValueKind.Word;
			}
			return value;
		}

		private string ReadQuoted()
		{
			position++;
			StringBuilder builder = new StringBuilder();
			while (true)
			{
				if (position >= text.Length)
				{
					throw Error("closing '\"' is missing");
				}
				char character = text[position++];
				if (character == '"')
				{
					return builder.ToString();
				}
				if (character == '\\' && position < text.Length)
				{
					char escaped = text[position++];
					builder.Append(escaped == 'n' ? '\n' : escaped == 't' ? '\t' : escaped);
				}
				else
				{
					builder.Append(character);
				}
			}
		}

		/// <summary>
		/// A string in quotes, with \", \\, \n and \t escaped, as ReadValue reads it back.
		/// </summary>
		public static string Quote(string value)
		{
			if (value == null)
			{
				return "null";
			}
			return "\"" + value.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\t", "\\t") + "\"";
		}

		/// <summary>
		/// The line without a # comment (a # inside quotes stays).
		/// </summary>
		public static string WithoutComment(string line)
		{
			bool quoted = false;
			for (int index = 0; index < line.Length; index++)
			{
				char character = line[index];
				if (quoted && character == '\\')
				{
					index++;
				}
				else if (character == '"')
				{
					quoted = !quoted;
				}
				else if (character == '#' && !quoted)
				{
					return line.Substring(0, index);
				}
			}
			return line;
		}

		/// <summary>
		/// How many more { and [ than } and ] the text has, outside quotes.
		/// </summary>
		public static int OpenBrackets(string text)
		{
			int open = 0;
			bool quoted = false;
			for (int index = 0; index < text.Length; index++)
			{
				char character = text[index];
				if (quoted && character == '\\')
				{
					index++;
				}
				else if (character == '"')
				{
					quoted = !quoted;
				}
				else if (!quoted && (character == '{' || character == '['))
				{
					open++;
				}
				else if (!quoted && (character == '}' || character == ']'))
				{
					open--;
				}
			}
			return open;
		}
	}
}
