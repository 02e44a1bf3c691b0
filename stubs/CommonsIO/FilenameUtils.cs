// Stand-in for Commons IO (org.apache.commons.io.FilenameUtils): the path helpers part 003 calls.
// Both '/' and '\' count as separators, and Unix and Windows prefixes are recognised on any system.
using System.Collections.Generic;

namespace org.apache.commons.io
{
	public class FilenameUtils : java.lang.Object
	{
		/// <summary>The text after the last '.' of the file name, "" when there is none; null for null.</summary>
		public static string getExtension(string filename)
		{
			if (filename == null)
			{
				return null;
			}
			int dot = filename.LastIndexOf('.');
			return dot > global::System.Math.Max(filename.LastIndexOf('/'), filename.LastIndexOf('\\')) ? filename.Substring(dot + 1) : "";
		}

		public static string separatorsToUnix(string path)
		{
			return path == null ? null : path.Replace('\\', '/');
		}

		public static string separatorsToWindows(string path)
		{
			return path == null ? null : path.Replace('/', '\\');
		}

		/// <summary>
		/// Removes "." and double separators and resolves "..", with the system separator; null when
		/// ".." climbs above the prefix. A trailing separator is kept.
		/// </summary>
		public static string normalize(string filename)
		{
			return Normalize(filename, true);
		}

		/// <summary>As normalize, without a trailing separator.</summary>
		public static string normalizeNoEndSeparator(string filename)
		{
			return Normalize(filename, false);
		}

		private static string Normalize(string filename, bool keepSeparator)
		{
			if (filename == null)
			{
				return null;
			}
			char separator = global::System.IO.Path.DirectorySeparatorChar;
			string path = filename.Replace('/', separator).Replace('\\', separator);
			int prefix = PrefixLength(path, separator);
			if (prefix < 0)
			{
				return null;
			}
			if (prefix > path.Length)
			{
				// "~" and "~user" get their separator added.
				return path + separator;
			}
			List<string> names = new List<string>();
			string[] parts = path.Substring(prefix).Split(separator);
			for (int i = 0; i < parts.Length; i++)
			{
				if (parts[i] == "..")
				{
					if (names.Count == 0)
					{
						return null;
					}
					names.RemoveAt(names.Count - 1);
				}
				else if (parts[i].Length != 0 && parts[i] != ".")
				{
					names.Add(parts[i]);
				}
			}
			string last = parts[parts.Length - 1];
			bool endsInSeparator = path.Length > prefix && (last.Length == 0 || last == "." || last == "..");
			string result = path.Substring(0, prefix) + string.Join(separator.ToString(), names);
			return keepSeparator && endsInSeparator && names.Count > 0 ? result + separator : result;
		}

		/// <summary>Length of "C:", "C:\", "\", "\\server\", "~\" or "~user\"; -1 when malformed.</summary>
		private static int PrefixLength(string path, char separator)
		{
			if (path.Length == 0)
			{
				return 0;
			}
			char c0 = path[0];
			if (c0 == ':')
			{
				return -1;
			}
			if (c0 == '~')
			{
				int end = path.IndexOf(separator);
				return end < 0 ? path.Length + 1 : end + 1;
			}
			if (path.Length > 1 && path[1] == ':' && char.IsLetter(c0))
			{
				return path.Length > 2 && path[2] == separator ? 3 : 2;
			}
			if (c0 == separator && path.Length > 1 && path[1] == separator)
			{
				int end = path.IndexOf(separator, 2);
				return end <= 2 ? -1 : end + 1;
			}
			return c0 == separator ? 1 : 0;
		}
	}
}
