using org.apache.jackrabbit.core.util.db;

namespace org.apache.jackrabbit.core.fs.db
{
    /// <summary>
    /// Stream over the content of a file stored in the database that also
    /// closes the underlying result set when it is closed.
    /// </summary>
    internal class DatabaseInputStream : java.io.FilterInputStream
    {
        /// <summary>
        /// Owned by this stream from construction on.
        /// </summary>
        internal readonly java.sql.ResultSet Rows;

        internal readonly DatabaseFileSystem Source;

        internal DatabaseInputStream(DatabaseFileSystem source, java.io.InputStream input, java.sql.ResultSet rows) : base(input)
        {
            Source = source;
            Rows = rows;
        }

        public override void close()
        {
            // Close the content stream first, then release the result set it reads from, so the
            // stream is never left reading a closed result.
            base.close();
            DbUtility.close(Rows);
        }
    }
}
