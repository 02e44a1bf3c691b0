// Stand-in for the IKVM runtime: ikvm.internal.Serialization, .NET serialization of a converted
// Java object by its instance fields, declared class by declared class.
using System.Reflection;
using System.Runtime.Serialization;

namespace ikvm.@internal
{
	public static partial class Serialization
	{
		private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static void writeObject(object obj, SerializationInfo info)
		{
			for (global::System.Type t = obj.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (!f.IsNotSerialized)
					{
						info.AddValue(t.FullName + "." + f.Name, f.GetValue(obj));
					}
				}
			}
		}

		public static void readObject(object obj, SerializationInfo info)
		{
			for (global::System.Type t = obj.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (!f.IsNotSerialized)
					{
						f.SetValue(obj, info.GetValue(t.FullName + "." + f.Name, f.FieldType));
					}
				}
			}
		}
	}
}
