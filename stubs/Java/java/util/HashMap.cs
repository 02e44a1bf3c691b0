// Stand-in for the Java class library: java.util.HashMap (see AbstractMap for the storage).
namespace java.util
{
	public partial class HashMap : AbstractMap
	{
		public HashMap()
		{
		}
	}
}
