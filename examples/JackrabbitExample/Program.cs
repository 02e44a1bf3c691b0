// Example for part 006, doing the host's part: runs SearchIndex's set-up, prints the reserved names and
// the root path, then reads a DatabaseInputStream to its end and closes it.
using System;
using System.Text;
using org.apache.jackrabbit.core.fs.db;
using org.apache.jackrabbit.core.query.lucene;

internal static class Program
{
    private static void Main()
    {
        Console.WriteLine("Reserved names:");
        foreach (object name in SearchIndex.ReservedNames)
        {
            Console.WriteLine("  " + name);
        }
        Console.WriteLine("Root path: " + SearchIndex.RootPath);

        byte[] content = Encoding.UTF8.GetBytes("content of a file stored in the database");
        var stream = new DatabaseInputStream(new DatabaseFileSystem(), new java.io.ByteArrayInputStream(content), new Rows());
        var text = new StringBuilder();
        for (int b; (b = stream.read()) != -1;)
        {
            text.Append((char)b);
        }
        Console.WriteLine("Read: " + text);
        stream.close();
    }

    // The rows the stream's content came from; the host's database driver supplies them.
    private sealed class Rows : java.sql.ResultSet
    {
        public void close()
        {
            Console.WriteLine("Result set closed");
        }
    }
}
