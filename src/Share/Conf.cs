using System.Collections.Generic;
using System.IO;

namespace Share
{
	/// <summary>
	/// Settings read from config.txt: "[group]" lines open a group, "key=value" lines belong to the
	/// last group opened; blank lines and lines starting with '#' or ';' are skipped.
	/// </summary>
	public class Conf
	{
		private readonly Dictionary<string, Dictionary<string, string>> groups = new Dictionary<string, Dictionary<string, string>>();

		public Conf(TextReader reader)
		{
			Dictionary<string, string> group = null;
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line[0] == '#' || line[0] == ';')
				{
					continue;
				}
				if (line[0] == '[' && line[line.Length - 1] == ']')
				{
					group = new Dictionary<string, string>();
					groups[line.Substring(1, line.Length - 2).Trim()] = group;
					continue;
				}
				int equals = line.IndexOf('=');
				if (equals > 0 && group != null)
				{
					group[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
				}
			}
		}

		/// <summary>
		/// The value of key in group, or null when either is missing.
		/// </summary>
		public string getProperty(string group, string key)
		{
			Dictionary<string, string> values;
			string value = null;
			if (groups.TryGetValue(group, out values))
			{
				values.TryGetValue(key, out value);
			}
			return value;
		}
	}
}
