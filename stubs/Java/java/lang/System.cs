// Stand-in for the Java class library: java.lang.System (standard output, time, system
// properties and the environment) over the .NET Console and Environment.
using System.Collections.Concurrent;

namespace java.lang
{
	public static partial class System
	{
		public static readonly java.io.PrintStream @out = new java.io.PrintStream(() => global::System.Console.Out);

		/// <summary>
		/// Only these three keys exist at start, so others Java always sets, such as
		/// "line.separator", read as null.
		/// </summary>
		private static readonly ConcurrentDictionary<string, string> properties = new ConcurrentDictionary<string, string>
		{
			["java.io.tmpdir"] = global::System.IO.Path.GetTempPath(),
			["path.separator"] = global::System.IO.Path.PathSeparator.ToString(),
			["java.class.path"] = global::System.Environment.GetEnvironmentVariable("CLASSPATH") ?? ".",
		};

		public static long currentTimeMillis()
		{
			return global::System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		}

		public static string getProperty(string key)
		{
			return properties.TryGetValue(key, out string value) ? value : null;
		}

		public static string setProperty(string key, string value)
		{
			string old = getProperty(key);
			properties[key] = value;
			return old;
		}

		public static string getenv(string name)
		{
			return global::System.Environment.GetEnvironmentVariable(name);
		}
	}
}
