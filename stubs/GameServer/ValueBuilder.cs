// Stand-in for the game server: turns written values (ValueText) into field values of the game's
// message and bean classes, and fills a message from {name=value} fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace GameServer
{
	/// <summary>
	/// Answers a $reference: the object it names, or throws FormatException.
	/// </summary>
	public delegate object ReferenceResolver(string path);

	public static class ValueBuilder
	{
		/// <summary>
		/// The public instance fields of a message or bean, in the order they are declared.
		/// </summary>
		public static FieldInfo[] FieldsOf(Type type)
		{
			FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance);
			Array.Sort(fields, delegate(FieldInfo first, FieldInfo second) { return first.MetadataToken.CompareTo(second.MetadataToken); });
			return fields;
		}

		public static FieldInfo FieldNamed(Type type, string name)
		{
			FieldInfo field = type.GetField(name, BindingFlags.Public | BindingFlags.Instance);
			if (field == null)
			{
				List<string> names = new List<string>();
				foreach (FieldInfo known in FieldsOf(type))
				{
					names.Add(known.Name);
				}
				throw new FormatException(type.Name + " has no field " + name + " (its fields: " + (names.Count == 0 ? "none" : string.Join(", ", names)) + ")");
			}
			return field;
		}

		/// <summary>
		/// Sets the named fields of target from a {name=value} map and returns the names set.
		/// </summary>
		public static HashSet<string> Fill(object target, Value fields, ReferenceResolver resolve)
		{
			HashSet<string> names = new HashSet<string>();
			if (fields == null)
			{
				return names;
			}
			foreach (KeyValuePair<Value, Value> entry in fields.Entries)
			{
				FieldInfo field = FieldNamed(target.GetType(), entry.Key.Text);
				try
				{
					field.SetValue(target, Build(entry.Value, field.FieldType, resolve));
				}
				catch (FormatException exception)
				{
					throw new FormatException(target.GetType().Name + "." + field.Name + ": " + exception.Message);
				}
				names.Add(field.Name);
			}
			return names;
		}

		/// <summary>
		/// The value as an object of the wanted type.
		/// </summary>
		public static object Build(Value value, Type wanted, ReferenceResolver resolve)
		{
			if (value.Kind == ValueKind.Reference)
			{
				return Adapt(resolve(value.Text), wanted);
			}
			if (value.Kind == ValueKind.Word && value.Text == "null" && !wanted.IsValueType)
			{
				return null;
			}
			if (wanted == typeof(string))
			{
				if (value.Kind == ValueKind.List || value.Kind == ValueKind.Map)
				{
					throw new FormatException("a string is wanted, not " + value);
				}
				return value.Text;
			}
			if (wanted == typeof(bool))
			{
				if (value.Text == "true" || value.Text == "1")
				{
					return true;
				}
				if (value.Text == "false" || value.Text == "0")
				{
					return false;
				}
				throw new FormatException("true or false is wanted, not " + value);
			}
			if (wanted.IsPrimitive || wanted == typeof(decimal))
			{
				if (value.Kind == ValueKind.List || value.Kind == ValueKind.Map)
				{
					throw new FormatException("a number is wanted, not " + value);
				}
				try
				{
					return Convert.ChangeType(value.Text, wanted, CultureInfo.InvariantCulture);
				}
				catch (Exception exception)
				{
					throw new FormatException("'" + value.Text + "' is no " + wanted.Name + " (" + exception.Message + ")");
				}
			}
			if (wanted.IsEnum)
			{
				return Enum.Parse(wanted, value.Text);
			}
			if (wanted == typeof(Share.Octets))
			{
				return BuildOctets(value, resolve);
			}
			if (wanted.IsArray)
			{
				List<Value> items = ItemsOf(value);
				Array array = Array.CreateInstance(wanted.GetElementType(), items.Count);
				for (int index = 0; index < items.Count; index++)
				{
					array.SetValue(Build(items[index], wanted.GetElementType(), resolve), index);
				}
				return array;
			}
			if (typeof(IDictionary).IsAssignableFrom(wanted) && wanted.IsGenericType)
			{
				if (value.Kind != ValueKind.Map)
				{
					throw new FormatException("a dictionary {key=value, ...} is wanted, not " + value);
				}
				Type[] arguments = wanted.GetGenericArguments();
				IDictionary dictionary = (IDictionary)Activator.CreateInstance(wanted);
				foreach (KeyValuePair<Value, Value> entry in value.Entries)
				{
					dictionary[Build(entry.Key, arguments[0], resolve)] = Build(entry.Value, arguments[1], resolve);
				}
				return dictionary;
			}
			if (wanted.IsGenericType && wanted.GetGenericArguments().Length == 1 && wanted.GetMethod("Add", wanted.GetGenericArguments()) != null && typeof(IEnumerable).IsAssignableFrom(wanted))
			{
				Type itemType = wanted.GetGenericArguments()[0];
				object collection = Activator.CreateInstance(wanted);
				MethodInfo add = wanted.GetMethod("Add", new Type[] { itemType });
				foreach (Value item in ItemsOf(value))
				{
					add.Invoke(collection, new object[] { Build(item, itemType, resolve) });
				}
				return collection;
			}
			if (value.Kind != ValueKind.Map)
			{
				throw new FormatException("a " + wanted.Name + " {field=value, ...} is wanted, not " + value);
			}
			if (wanted.IsAbstract || wanted.GetConstructor(Type.EmptyTypes) == null && !wanted.IsValueType)
			{
				throw new FormatException(wanted.Name + " cannot be made from text");
			}
			object bean = Activator.CreateInstance(wanted);
			Fill(bean, value, resolve);
			return bean;
		}

		private static List<Value> ItemsOf(Value value)
		{
			if (value.Kind != ValueKind.List)
			{
				throw new FormatException("a list [...] is wanted, not " + value);
			}
			return value.Items;
		}

		/// <summary>
		/// Octets are written as a list of byte values, or as a string whose UTF-8 bytes they hold.
		/// </summary>
		private static Share.Octets BuildOctets(Value value, ReferenceResolver resolve)
		{
			if (value.Kind == ValueKind.Text || value.Kind == ValueKind.Word)
			{
				byte[] bytes = System.Text.Encoding.UTF8.GetBytes(value.Text);
				return new Share.Octets(bytes, bytes.Length);
			}
			List<Value> items = ItemsOf(value);
			byte[] listed = new byte[items.Count];
			for (int index = 0; index < items.Count; index++)
			{
				listed[index] = (byte)Build(items[index], typeof(byte), resolve);
			}
			return new Share.Octets(listed, listed.Length);
		}

		/// <summary>
		/// A value taken from elsewhere (a referenced field) as the wanted type, where it fits.
		/// </summary>
		public static object Adapt(object found, Type wanted)
		{
			if (found == null)
			{
				return wanted.IsValueType ? Activator.CreateInstance(wanted) : null;
			}
			if (wanted.IsInstanceOfType(found))
			{
				return found;
			}
			if (wanted == typeof(string))
			{
				return Convert.ToString(found, CultureInfo.InvariantCulture);
			}
			if ((wanted.IsPrimitive || wanted.IsEnum) && found is IConvertible)
			{
				try
				{
					return Convert.ChangeType(found, wanted.IsEnum ? Enum.GetUnderlyingType(wanted) : wanted, CultureInfo.InvariantCulture);
				}
				catch (Exception exception)
				{
					throw new FormatException("'" + found + "' is no " + wanted.Name + " (" + exception.Message + ")");
				}
			}
			throw new FormatException("a " + found.GetType().Name + " does not fit a field of type " + wanted.Name);
		}

		/// <summary>
		/// Follows a dotted path of field names (and list positions) from an object.
		/// </summary>
		public static object Follow(object start, string[] path, int from)
		{
			object current = start;
			for (int index = from; index < path.Length; index++)
			{
				if (current == null)
				{
					throw new FormatException("nothing to take " + path[index] + " from");
				}
				int position;
				IList list = current as IList;
				if (list != null && int.TryParse(path[index], out position))
				{
					if (position < 0 || position >= list.Count)
					{
						throw new FormatException("the list has no item " + position);
					}
					current = list[position];
				}
				else
				{
					current = FieldNamed(current.GetType(), path[index]).GetValue(current);
				}
			}
			return current;
		}
	}
}
