/*
 * Tests for SearchIndex's static setup, its class-lookup helpers and DatabaseInputStream's close
 * order. The first test checks the reserved-name set and two paths built from the path factory.
 * The helper tests call members of the small Term, Document and Field.Store classes declared
 * below, and expect NoClassDefFoundError for classes that are not declared. The close test uses
 * two fakes that log into one shared list.
 */
using System.Collections.Generic;
using org.apache.jackrabbit.core.fs.db;
using org.apache.jackrabbit.core.query.lucene;
using org.apache.jackrabbit.spi.commons.name;
using Xunit;

namespace BackEnd.Tests
{
    public class Part006Tests
    {
        [Fact]
        public void SetUpBuildsReservedNamesAndPaths()
        {
            // The set has exactly 13 names, and add throws UnsupportedOperationException, so the
            // set is read-only.
            Assert.Equal(13, SearchIndex.ReservedNames.size());
            Assert.True(SearchIndex.ReservedNames.contains(NameConstants.__n8655a460e93f12c1a98a00f8));
            Assert.Throws<java.lang.UnsupportedOperationException>(() => SearchIndex.ReservedNames.add(NameConstants.__n113805aff816688664fcc305));
            Assert.Equal(PathFactoryImpl.getInstance().create(NameConstants.__n113805aff816688664fcc305), SearchIndex.RootPath);
            // ChildPath is RootPath extended by one more name, with the false flag passed through.
            Assert.Equal(PathFactoryImpl.getInstance().create(SearchIndex.RootPath, NameConstants.__n61d034c34765d9683a7438b4, false), SearchIndex.ChildPath);
            Assert.NotNull(SearchIndex.DEFAULT_QUERY_NODE_FACTORY);
        }

        [Fact]
        public void HelpersResolveAndCallMembersOfPresentClasses()
        {
            Assert.Equal("org.apache.lucene.index.Term", SearchIndex.GetTermClass().getName());
            var term = (org.apache.lucene.index.Term)SearchIndex.CreateTerm("path", "/a");
            // The tuple compares field and text in a single assertion.
            Assert.Equal(("path", "/a"), (term.Field, term.Text));
            Assert.Equal("/a", SearchIndex.GetDocumentField(new org.apache.lucene.document.Document("path", "/a"), "path"));
            // Assert.Same needs the very NO instance, not an equal copy.
            Assert.Same(org.apache.lucene.document.Field.Store.NO, SearchIndex.GetFieldStoreNo());
        }

        [Fact]
        public void HelperForMissingClassFailsWithNoClassDefFoundError()
        {
            // Neither the Tika config class nor the parser class is declared here, so both helpers
            // must throw NoClassDefFoundError, even with a null argument.
            Assert.Throws<java.lang.NoClassDefFoundError>(() => SearchIndex.GetTikaConfigClass());
            Assert.Throws<java.lang.NoClassDefFoundError>(() => SearchIndex.CreateAutoDetectParser(null));
        }

        [Fact]
        public void CloseClosesStreamThenResultSet()
        {
            var closed = new List<string>();
            // Both fakes append to the same list, so its order shows which close ran first.
            new DatabaseInputStream(new DatabaseFileSystem(), new ClosingStream(closed), new ClosingRows(closed)).close();
            Assert.Equal(new[] { "stream", "rows" }, closed);
        }

        private sealed class ClosingStream : java.io.InputStream
        {
            private readonly List<string> closed;
            public ClosingStream(List<string> closed) { this.closed = closed; }
            /// <summary>
            /// Returning -1 signals end of stream, so this fake is always empty.
            /// </summary>
            public override int read() { return -1; }
            public override void close() { closed.Add("stream"); }
        }

        private sealed class ClosingRows : java.sql.ResultSet
        {
            private readonly List<string> closed;
            public ClosingRows(List<string> closed) { this.closed = closed; }
            public void close() { closed.Add("rows"); }
        }
    }
}

// Classes under Lucene's Java names, standing in for the host's library that the helpers bind to.
namespace org.apache.lucene.index
{
    public class Term
    {
        public readonly string Field, Text;
        public Term(string field, string text) { Field = field; Text = text; }
    }
}

namespace org.apache.lucene.document
{
    public class Document
    {
        private readonly string name, value;
        public Document(string name, string value) { this.name = name; this.value = value; }
        /// <summary>
        /// Returns the value only for the name given at construction, and null for any other name.
        /// </summary>
        public virtual string get(string name) { return name == this.name ? value : null; }
    }

    public class Field
    {
        public sealed class Store
        {
            /// <summary>
            /// NO is one shared instance, which the Assert.Same check relies on.
            /// </summary>
            public static readonly Store NO = new Store();
        }
    }
}
