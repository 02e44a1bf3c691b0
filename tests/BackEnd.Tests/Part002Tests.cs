/*
 * Exercises the connector's factory and value types (SPUtils, SPVersion, SPListAttribute,
 * SPListAttributes) and SPLocalDependencyReader. The reader reads a dependency XML file, hands out
 * its file names one at a time, edits the list, and writes it either to a local .spmeta file or
 * into a document's metadata on a server. Each test instance gets its own temp folder, created in
 * the constructor and removed in Dispose. Reader writes deps.xml into that folder, and Cached
 * writes the metadata file beside it. The server tests start a SharePointServer on a free loopback
 * port and pass its Host to SPRepository.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Adobe.FM.SharePoint.Connector;
using Stubs.SharePoint;
using Xunit;

public class Part002Tests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test has its own folder and deps.xml.
    /// </summary>
    readonly string m_dir = Path.Combine(Path.GetTempPath(), "p002-" + Guid.NewGuid().ToString("N"));

    public Part002Tests() { Directory.CreateDirectory(m_dir); }

    public void Dispose() { Directory.Delete(m_dir, true); }

    /// <summary>
    /// Writes one File/Path element per name, duplicates included. A null attr leaves out the
    /// checkoutWithDependents attribute entirely, which differs from passing an empty value.
    /// </summary>
    SPLocalDependencyReader Reader(string attr, params string[] files)
    {
        string path = Path.Combine(m_dir, "deps.xml");
        File.WriteAllText(path, "<root" + (attr == null ? "" : " checkoutWithDependents=\"" + attr + "\"") + ">"
            + string.Concat(files.Select(f => "<File><Path>" + f + "</Path></File>")) + "</root>");
        return new SPLocalDependencyReader(path);
    }

    static List<string> Names(SPLocalDependencyReader reader)
    {
        List<string> names = new List<string>();
        // GetNextFileName signals the end with an empty string, so the loop stops on "" rather
        // than on null.
        for (string n = reader.GetNextFileName(); n != ""; n = reader.GetNextFileName()) names.Add(n);
        return names;
    }

    string Cached(SPLocalDependencyReader reader)
    {
        string local = Path.Combine(m_dir, "book.fm");
        // UpdateLocalDependencyFile writes beside the given path with .spmeta appended, and its
        // single line has the form FMDependencyFile=entries.
        reader.UpdateLocalDependencyFile(local);
        return File.ReadAllText(local + ".spmeta");
    }

    static SharePointServer StartServer()
    {
        // Port 0 lets the OS choose a free port; the listener is stopped so that SharePointServer
        // can bind the same number.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        SharePointServer server = new SharePointServer(port, "/sites/fm", "user", "secret");
        server.Start();
        return server;
    }

    [Fact]
    public void SPUtilsCreatesWhatAHostFillsIn()
    {
        ISPUtils utils = new SPUtils();
        Assert.All(new object[] { utils.CreateSearchParam(), utils.CreateObjectParam(SP_OBJECT_TYPE.DOCUMENT), utils.CreateCheckInParam(),
            utils.CreateCheckOutParam(), utils.CreateDeleteParam(), utils.CreateDownloadParam(), utils.CreateSPCollection(),
            utils.CreateAttributeValuePairs(), utils.CreateRepositoryPreference() }, Assert.NotNull);
        ISPListAttribute attr = new SPListAttribute { Name = "Title" };
        // Get returns object, so the condition is cast; the test only needs some condition to pass
        // through CreatePropertySearchExpression unchanged.
        ISPSearchCondition cond = (ISPSearchCondition)attr.SearchConditions.Get(1);
        ISPPropertySearchExpression prop = utils.CreatePropertySearchExpression(attr, cond, utils.CreateSimpleExpressionValue("fm"));
        ISPSearchExpressions exprs = utils.CreateSearchExpressions();
        exprs.Add(prop);
        ISPSearchExpressionSet set = utils.CreateSearchExpressionSet(exprs);
        Assert.Same(prop, set.Expressions.Get(0));
        // The expression keeps the very attribute and condition objects it was given, and the text
        // of the simple value.
        Assert.Equal(new object[] { attr, cond, "fm" }, new object[] { prop.Attribute, prop.SearchCondition, prop.AttributeValue.Value });
        Assert.Equal("text", utils.CreateFullTextSearchExpression("text").Value);
        ISPAttributeValuePair pair = utils.CreateAttributeValuePair(attr, "v");
        Assert.Equal(new object[] { attr, "v" }, new object[] { pair.Attribute, pair.Value });
        ISPUploadParam upload = utils.CreateUploadParam();
        // A fresh upload parameter starts with an empty path, not null, and with dependents
        // switched off.
        Assert.Equal("", upload.FilePath);
        Assert.False(upload.UploadDependents);
    }

    /// <summary>
    /// Next major raises the first number and resets the rest to ".0": 3.7 gives 4.0, 12 gives 13.0
    /// and 1.2.9 gives 2.0. Next minor raises only the last number: 3.8, 13 and 1.2.10, not 1.3.0.
    /// </summary>
    [Theory]
    [InlineData("3.7", "4.0", "3.8")]
    [InlineData("12", "13.0", "13")]
    [InlineData("1.2.9", "2.0", "1.2.10")]
    public void SPVersionGivesNextVersions(string current, string major, string minor)
    {
        ISPVersion version = new SPVersion { CurrentVersion = current };
        Assert.Equal(major, version.NextMajorVersion);
        Assert.Equal(minor, version.NextMinorVersion);
    }

    [Fact]
    public void SPVersionOfEmptyVersionThrows()
    {
        ISPVersion version = new SPVersion();
        // An unset CurrentVersion makes both properties throw FormatException instead of returning
        // a default.
        Assert.Throws<FormatException>(() => version.NextMajorVersion);
        Assert.Throws<FormatException>(() => version.NextMinorVersion);
    }

    /// <summary>
    /// Each expected string lists Condition:Operator pairs in order. TEXT has four pairs, with
    /// BEGINS_WITH carrying an empty operator. A NOTE field whose Title is FMDEPENDENCY offers only
    /// CONTAINS. An undefined type value (99) gives an empty list rather than an exception.
    /// </summary>
    [Theory]
    [InlineData(SP_LIST_FIELD_TYPE.TEXT, SP_OBJECT_ATTRIBUTE.CUSTOM_ATTR, "BEGINS_WITH:,CONTAINS:Contains,EQUALS:Eq,DOES_NOT_EQUAL:Neq")]
    [InlineData(SP_LIST_FIELD_TYPE.NOTE, SP_OBJECT_ATTRIBUTE.FMDEPENDENCY, "CONTAINS:Contains")]
    [InlineData(SP_LIST_FIELD_TYPE.DATETIME, SP_OBJECT_ATTRIBUTE.CUSTOM_ATTR, "EARLIER_THAN:Lt,LATER_THAN:Gt,EQUALS:Eq")]
    [InlineData(SP_LIST_FIELD_TYPE.CURRENCY, SP_OBJECT_ATTRIBUTE.CUSTOM_ATTR, "EQUALS:Eq,DOES_NOT_EQUAL:Neq,GREATER_THAN:Gt,LESS_THAN:Lt")]
    [InlineData(SP_LIST_FIELD_TYPE.BOOLEAN, SP_OBJECT_ATTRIBUTE.CUSTOM_ATTR, "EQUALS:Eq,DOES_NOT_EQUAL:Neq")]
    [InlineData((SP_LIST_FIELD_TYPE)99, SP_OBJECT_ATTRIBUTE.CUSTOM_ATTR, "")]
    public void ListAttributeOffersOperatorsByType(SP_LIST_FIELD_TYPE type, SP_OBJECT_ATTRIBUTE title, string expected)
    {
        ISPListAttribute attr = new SPListAttribute { Type = type, Title = title };
        ISPSearchConditions conds = attr.SearchConditions;
        // The collection is walked by index through Count and Get, and each item is cast to
        // ISPSearchCondition.
        string got = string.Join(",", Enumerable.Range(0, conds.Count).Select(i => (ISPSearchCondition)conds.Get(i)).Select(c => c.Condition + ":" + c.Operator));
        Assert.Equal(expected, got);
    }

    [Fact]
    public void ListAttributeKeepsFirstOperators()
    {
        ISPListAttribute attr = new SPListAttribute { Type = SP_LIST_FIELD_TYPE.BOOLEAN };
        // The list is built on the first read and then kept: after Type and Title change, the same
        // object comes back with BOOLEAN's two pairs. Set both before the first read of
        // SearchConditions.
        ISPSearchConditions first = attr.SearchConditions;
        attr.Type = SP_LIST_FIELD_TYPE.TEXT;
        attr.Title = SP_OBJECT_ATTRIBUTE.FMDEPENDENCY;
        Assert.Same(first, attr.SearchConditions);
        Assert.Equal(2, attr.SearchConditions.Count);
    }

    [Fact]
    public void ListAttributesUntypedAccess()
    {
        ISPCollection attrs = new SPListAttributes();
        attrs.Add(new SPListAttribute());
        // The untyped Add casts its argument, so anything that is not an attribute throws
        // InvalidCastException.
        Assert.Throws<InvalidCastException>(() => attrs.Add("not an attribute"));
        Assert.IsType<SPListAttribute>(attrs.Get(0));
        // The two out-of-range cases differ: Get past the end of a non-empty list gives null, but
        // Get(0) on an empty list throws ArgumentOutOfRangeException.
        Assert.Null(attrs.Get(1));
        Assert.Throws<ArgumentOutOfRangeException>(() => new SPListAttributes().Get(0));
    }

    /// <summary>
    /// The duplicate a\x.fm appears once in every result. With "true", the names come back and are
    /// cached with forward slashes, each followed by |. With no attribute, neither names nor cache
    /// entries appear. With "True", no names are returned, yet the cache still holds both files.
    /// </summary>
    [Theory]
    [InlineData("true", "a\\x.fm,b.fm", "a/x.fm|b.fm|")]
    [InlineData(null, "", "")]
    [InlineData("True", "", "a/x.fm|b.fm|")]
    public void DependencyReaderReadsFile(string attr, string names, string cached)
    {
        SPLocalDependencyReader reader = Reader(attr, "a\\x.fm", "b.fm", "a\\x.fm");
        // The names are sorted before comparing, so the test does not depend on the order the
        // reader hands them out.
        Assert.Equal(names, string.Join(",", Names(reader).OrderBy(n => n)));
        Assert.Equal("FMDependencyFile=" + cached, Cached(reader));
    }

    [Fact]
    public void DependencyReaderDropsCurrentFile()
    {
        SPLocalDependencyReader reader = Reader("true", "a\\x.fm", "b.fm");
        string first = reader.GetNextFileName();
        reader.DeleteCurrentFileFromDepList();
        // Which name comes first is not fixed, so the expected remainder is chosen from whichever
        // file was dropped.
        Assert.Equal("FMDependencyFile=" + (first == "b.fm" ? "a/x.fm|" : "b.fm|"), Cached(reader));
    }

    /// <summary>
    /// A matching folder segment is removed together with the segment before it: a\b\ro\c.fm gives
    /// a/c.fm and a\ro\c.fm gives /c.fm. A leading ro with nothing before it (ro\x.fm), and a path
    /// without ro, are written unchanged.
    /// </summary>
    [Theory]
    [InlineData("ro\\x.fm", "ro/x.fm|")]
    [InlineData("a\\b\\ro\\c.fm", "a/c.fm|")]
    [InlineData("a\\ro\\c.fm", "/c.fm|")]
    [InlineData("a\\b\\c.fm", "a/b/c.fm|")]
    public void DependencyReaderRemovesReadOnlyFolder(string path, string cached)
    {
        SPLocalDependencyReader reader = Reader("true", path);
        reader.GetNextFileName();
        reader.DeleteReadOnlyFolderPathFromCurrentPath("ro");
        Assert.Equal("FMDependencyFile=" + cached, Cached(reader));
    }

    [Fact]
    public void WriteDepFileToServerAddsFieldAndWritesList()
    {
        using (SharePointServer server = StartServer())
        {
            SharePointServer.DocList library = server.AddList("Shared Documents");
            string url = server.AddDocument(library, "book.fm");
            SPLocalDependencyReader reader = Reader("true", "ch\\one.fm", "two.fm");
            // On success the call returns true, the library gains a Note field named
            // FMDependencyFile, and the document's value is the slash-separated, |-terminated
            // list.
            Assert.True(reader.WriteDepFileToServer(new SPRepository(server.Host, "user", "secret", "DOM"), url, false));
            Assert.Contains(library.Fields, f => f.Name == "FMDependencyFile" && f.Type == "Note");
            SharePointServer.DocList owner;
            SharePointServer.Document doc = server.FindDocument(url, out owner);
            Assert.Equal("ch/one.fm|two.fm|", doc.MetaInfo["FMDependencyFile"]);
            // The modified-by value is the Windows identity of the test process, not the
            // repository user passed to SPRepository.
            Assert.Equal(System.Security.Principal.WindowsIdentity.GetCurrent().Name, doc.MetaInfo["vti_modifiedby"]);
        }
    }

    /// <summary>
    /// After its only entry is deleted the list is empty. With writeEmpty false nothing is written
    /// and the call returns false; with true, an empty string is stored and the call returns true.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void WriteDepFileToServerWritesEmptiedListOnlyWhenAsked(bool writeEmpty)
    {
        using (SharePointServer server = StartServer())
        {
            SharePointServer.DocList library = server.AddList("Shared Documents");
            string url = server.AddDocument(library, "book.fm");
            SPLocalDependencyReader reader = Reader("true", "one.fm");
            reader.GetNextFileName();
            reader.DeleteCurrentFileFromDepList();
            Assert.Equal(writeEmpty, reader.WriteDepFileToServer(new SPRepository(server.Host, "user", "secret", ""), url, writeEmpty));
            SharePointServer.DocList owner;
            Dictionary<string, string> meta = server.FindDocument(url, out owner).MetaInfo;
            Assert.Equal(writeEmpty ? "" : null, meta.ContainsKey("FMDependencyFile") ? meta["FMDependencyFile"] : null);
        }
    }

    [Fact]
    public void WriteDepFileToServerGivesFalseOnFault()
    {
        using (SharePointServer server = StartServer())
        {
            server.AddDocument(server.AddList("Shared Documents"), "book.fm");
            SPLocalDependencyReader reader = Reader("true", "one.fm");
            // A URL under a site the server does not have makes the write fail, and the failure
            // comes back as false rather than as an exception.
            Assert.False(reader.WriteDepFileToServer(new SPRepository(server.Host, "user", "secret", ""), server.Host + "/other/Shared Documents/book.fm", false));
        }
    }
}
