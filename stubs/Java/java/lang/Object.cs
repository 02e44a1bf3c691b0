// Stand-in for the Java class library: java.lang.Object as the converted parts call it.
// toString/equals/hashCode back the .NET ToString/Equals/GetHashCode and the other way round.
using System.Runtime.CompilerServices;

namespace java.lang
{
	public partial class Object
	{
		public virtual string toString()
		{
			return getClass().getName() + "@" + global::System.Convert.ToString(hashCode(), 16);
		}

		public virtual bool equals(object obj)
		{
			return ReferenceEquals(this, obj);
		}

		public virtual int hashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		public Class getClass()
		{
			return Class.of(GetType());
		}

		public override string ToString()
		{
			return toString();
		}

		public override bool Equals(object obj)
		{
			return equals(obj);
		}

		public override int GetHashCode()
		{
			return hashCode();
		}

		public static string instancehelper_toString(object obj)
		{
			if (obj == null)
			{
				throw new NullPointerException();
			}
			return obj.ToString();
		}
	}
}
