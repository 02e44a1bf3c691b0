// Stand-in for the Java class library: java.lang.Class, a Java view of a .NET type.
using System.Collections.Concurrent;

namespace java.lang
{
	public sealed partial class Class : Object
	{
		private static readonly ConcurrentDictionary<global::System.Type, Class> classes = new ConcurrentDictionary<global::System.Type, Class>();

		internal readonly global::System.Type type;

		private Class(global::System.Type type)
		{
			this.type = type;
		}

		internal static Class of(global::System.Type type)
		{
			return classes.GetOrAdd(type, t => new Class(t));
		}

		public string getName()
		{
			return type.FullName.Replace('+', '$');
		}
	}
}
