// Stand-in for the Java class library: java.io.FileNotFoundException.
namespace java.io
{
	public partial class FileNotFoundException : IOException
	{
		public FileNotFoundException()
		{
		}

		public FileNotFoundException(string message) : base(message)
		{
		}
	}
}
