// Stand-in for the Java class library: java.io.FileWriter, writing text to a file in the default charset.
namespace java.io
{
	public partial class FileWriter : OutputStreamWriter
	{
		public FileWriter(File file, bool append) : base(new FileOutputStream(file.getPath(), append))
		{
		}
	}
}
