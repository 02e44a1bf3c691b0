// Stand-in for slf4j: org.slf4j.LoggerFactory hands out a logger named after the class.
namespace org.slf4j
{
	public static class LoggerFactory
	{
		public static Logger getLogger(java.lang.Class clazz)
		{
			return new NamedLogger(clazz.getName());
		}

		private sealed class NamedLogger : java.lang.Object, Logger
		{
			private readonly string name;

			internal NamedLogger(string name)
			{
				this.name = name;
			}

			public override string toString()
			{
				return name;
			}
		}
	}
}
