// Stand-in for Commons IO (org.apache.commons.io.FileUtils): the deletion part 003 calls.
namespace org.apache.commons.io
{
	public class FileUtils : java.lang.Object
	{
		/// <summary>Deletes a file, or a directory with all it holds; a missing one throws FileNotFoundException.</summary>
		public static void forceDelete(java.io.File file)
		{
			string path = file.getPath();
			try
			{
				if (global::System.IO.Directory.Exists(path))
				{
					global::System.IO.Directory.Delete(path, true);
				}
				else if (global::System.IO.File.Exists(path))
				{
					global::System.IO.File.Delete(path);
				}
				else
				{
					throw new java.io.FileNotFoundException("File does not exist: " + path);
				}
			}
			catch (global::System.Exception ex) when (ex is global::System.IO.IOException || ex is global::System.UnauthorizedAccessException)
			{
				throw new java.io.IOException("Unable to delete file: " + path, ex);
			}
		}
	}
}
