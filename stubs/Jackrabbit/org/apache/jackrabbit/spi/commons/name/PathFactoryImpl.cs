// Stand-in for Apache Jackrabbit (SPI and core types that part 006 names), with the members called.
namespace org.apache.jackrabbit.spi.commons.name
{
	public sealed class PathFactoryImpl : java.lang.Object, PathFactory
	{
		private static readonly PathFactoryImpl instance = new PathFactoryImpl();

		private PathFactoryImpl()
		{
		}

		public static PathFactory getInstance()
		{
			return instance;
		}

		public Path create(Name name)
		{
			return new PathImpl(new[] { name });
		}

		/// <summary>The parent's elements followed by name. Normalizing removes "." and ".." elements;
		/// the names built here hold none, so the path is the same either way.</summary>
		public Path create(Path parent, Name name, bool normalize)
		{
			Name[] parentElements = ((PathImpl)parent).elements;
			Name[] elements = new Name[parentElements.Length + 1];
			parentElements.CopyTo(elements, 0);
			elements[parentElements.Length] = name;
			return new PathImpl(elements);
		}
	}
}
