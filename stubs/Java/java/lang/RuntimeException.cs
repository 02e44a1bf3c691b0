// Stand-in for the Java class library: java.lang.RuntimeException.
namespace java.lang
{
	public partial class RuntimeException : Exception
	{
		public RuntimeException()
		{
		}

		public RuntimeException(string message) : base(message)
		{
		}

		public RuntimeException(string message, global::System.Exception cause) : base(message, cause)
		{
		}

		public RuntimeException(global::System.Exception cause) : base(cause)
		{
		}

		protected RuntimeException(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}
	}
}
