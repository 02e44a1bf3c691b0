// Stand-in for Apache Jackrabbit (SPI and core types that part 006 names), with the members called.
// The converted code names these constants only by hashed identifiers; the stand-in gives each a
// distinct name in the empty namespace whose local name is that identifier.
namespace org.apache.jackrabbit.spi.commons.name
{
	public static class NameConstants
	{
		public static readonly Name __n7bc8ba8df662cb805ad48bbc = new NameImpl("", "n7bc8ba8df662cb805ad48bbc");
		public static readonly Name __na3c8edfe9b07d4ba49f22ec6 = new NameImpl("", "na3c8edfe9b07d4ba49f22ec6");
		public static readonly Name __ne10c7ce239dc7d70efe18b67 = new NameImpl("", "ne10c7ce239dc7d70efe18b67");
		public static readonly Name __n7061c057d23afc9e2db36811 = new NameImpl("", "n7061c057d23afc9e2db36811");
		public static readonly Name __n6c6294ec4da0d58402e418bf = new NameImpl("", "n6c6294ec4da0d58402e418bf");
		public static readonly Name __na2bd96b7c7a7df1f2ed2526d = new NameImpl("", "na2bd96b7c7a7df1f2ed2526d");
		public static readonly Name __n0832ccff27cfe224eb258873 = new NameImpl("", "n0832ccff27cfe224eb258873");
		public static readonly Name __n84aab93844399142bf29078f = new NameImpl("", "n84aab93844399142bf29078f");
		public static readonly Name __n3f71dce11cb664a9d124be14 = new NameImpl("", "n3f71dce11cb664a9d124be14");
		public static readonly Name __n4bde49e02ce11448c6e96b8f = new NameImpl("", "n4bde49e02ce11448c6e96b8f");
		public static readonly Name __n90f1fd34e145d0321c294aff = new NameImpl("", "n90f1fd34e145d0321c294aff");
		public static readonly Name __ne6f95e48bb52bf7910bf0a09 = new NameImpl("", "ne6f95e48bb52bf7910bf0a09");
		public static readonly Name __n8655a460e93f12c1a98a00f8 = new NameImpl("", "n8655a460e93f12c1a98a00f8");
		public static readonly Name __n113805aff816688664fcc305 = new NameImpl("", "n113805aff816688664fcc305");
		public static readonly Name __n61d034c34765d9683a7438b4 = new NameImpl("", "n61d034c34765d9683a7438b4");
	}
}
