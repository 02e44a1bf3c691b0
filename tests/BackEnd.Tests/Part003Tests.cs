using System.IO;
using System.Reflection;
using Xunit;

[Collection("Part003")]
public class Part003Tests
{
    [Theory]
    [InlineData("C:\\a\\b\\c.xml", "C:\\a\\d\\", "\\", "..\\b\\c.xml")]
    [InlineData("C:\\a\\b\\c.xml", "C:\\a\\d\\x.dita", "\\", "..\\b\\c.xml")]
    [InlineData("C:\\w\\aem\\content\\a.xml", "C:\\w\\aem", "\\", "\\content\\a.xml")]
    [InlineData("/w/a/b.xml", "/w/a", "/", "/b.xml")]
    [InlineData("D:\\x.xml", "C:\\a", "\\", null)]
    [InlineData("C:\\a\\b.xml", "C:\\a", ":", null)]
    public void GetRelativePath(string target, string basePath, string separator, string expected)
    {
        Assert.Equal(expected, CQConnectorUtil.getRelativePath(target, basePath, separator));
    }

    [Fact]
    public void ListToStringHelpers()
    {
        java.util.ArrayList names = new java.util.ArrayList();
        names.add("a");
        names.add("b");
        Assert.Equal("a\tb\t", CQConnectorUtil.ArrayListToString(names));
        Assert.Equal("a\tb\t", CQConnectorUtil.ListToString(names));
        java.util.ArrayList nodes = new java.util.ArrayList();
        nodes.add(new CQFileNode("x.dita", new java.util.ArrayList()));
        Assert.Equal("x.dita\t", CQConnectorUtil.ArrayListToStringNode(nodes));
        Assert.Equal("", CQConnectorUtil.ListToString(new java.util.ArrayList()));
    }

    [Theory]
    [InlineData(0, null, "my file.txt", true, true)]
    [InlineData(3, "", "a b", false, true)]
    [InlineData(4, "", "a b", false, true)]
    [InlineData(2, null, "ab_1.txt", true, false)]
    [InlineData(2, "_", "ab_1.txt", true, true)]
    [InlineData(2, "", "a.b.txt", true, false)]
    [InlineData(2, "", "abc.t_t", true, true)]
    [InlineData(2, "", "abc.t_t", false, false)]
    public void CheckIfNodeNameIsValid(int allowedChar, string allowedChars, string name, bool hasExtension, bool expected)
    {
        new CQConnectorInterface().SetAllowedChar(allowedChar, allowedChars);
        MethodInfo check = typeof(CQConnectorInterface).GetMethod("checkIfNodeNameIsValid", BindingFlags.NonPublic | BindingFlags.Static);
        Assert.Equal(expected, (bool)check.Invoke(null, new object[] { name, hasExtension }));
    }

    [Fact]
    public void InMemoryCacheHitsAndExpires()
    {
        CQConnectorUtil.SetResolveOneLevelDepOnOrOf(false);
        CQConnectorUtil.MultiLevelTTL = java.lang.Integer.valueOf(60000);
        InMemoryCache cache = new InMemoryCache(10);
        Assert.Null(cache.refer("/a", "u"));
        java.util.ArrayList values = new java.util.ArrayList();
        values.add("v");
        cache.UpdateQueueObjectWithResponse("/a", "u", true, values);
        CustomPair hit = cache.refer("/a", "u");
        Assert.True(hit.key);
        Assert.Same(values, hit.value);
        Assert.Null(cache.refer("/a", "other"));

        CQConnectorUtil.MultiLevelTTL = java.lang.Integer.valueOf(20);
        System.Threading.Thread.Sleep(100);
        Assert.Null(cache.refer("/a", "u"));
    }

    [Fact]
    public void InMemoryCacheEvictsTheNewestEntryWhenFull()
    {
        CQConnectorUtil.SetResolveOneLevelDepOnOrOf(false);
        CQConnectorUtil.MultiLevelTTL = java.lang.Integer.valueOf(60000);
        InMemoryCache cache = new InMemoryCache(2);
        cache.refer("/a", "u");
        cache.refer("/b", "u");
        cache.refer("/c", "u");
        Assert.NotNull(cache.refer("/a", "u"));
        Assert.NotNull(cache.refer("/c", "u"));
        Assert.Null(cache.refer("/b", "u"));
    }

    [Fact]
    public void ParseXmlReadsFilesAndRelativeDependents()
    {
        string manifest = Path.Combine(Path.GetTempPath(), "p003-" + System.Guid.NewGuid() + ".xml");
        File.WriteAllText(manifest, "<root><node>C:\\w\\a.ditamap<uri>topics\\b.dita</uri><uri>/abs/c.dita</uri>"
            + "<uri>x%20y+z.dita</uri></node><node> C:\\w\\d.xml </node></root>");
        try
        {
            java.util.ArrayList files = CQXmlParser.parseXML(manifest);
            Assert.Equal(2, files.size());
            CQFileNode first = (CQFileNode)files.get(0);
            Assert.Equal("C:\\w\\a.ditamap", first.getFile());
            Assert.Equal("topics/b.dita\tx y+z.dita\t", CQConnectorUtil.ArrayListToString(first.getDependents()));
            Assert.Equal("C:\\w\\d.xml", ((CQFileNode)files.get(1)).getFile());
        }
        finally
        {
            File.Delete(manifest);
        }
    }

    [Fact]
    public void CreateCRXSessionSignsIn()
    {
        string userArea = Path.Combine(Path.GetTempPath(), "p003-" + System.Guid.NewGuid());
        using (CQServer server = CQServer.Start(0, "admin:admin"))
        {
            CQConnectorInterface connector = new CQConnectorInterface();
            string session = connector.CreateCRXSession("aem", server.Url, "admin", "admin", userArea, "crx.default", false, false, false);
            Assert.NotNull(session);
            Assert.Equal("admin", MyHttpClient.GetUserID(session));
            Assert.True(connector.PathExist(session, "/"));
            Assert.True(Directory.Exists(userArea + "\\aem"));
            Directory.Delete(userArea + "\\aem");
        }
    }

    [Fact]
    public void CreateCRXSessionWithAWrongPasswordIsRefused()
    {
        using (CQServer server = CQServer.Start(0, "admin:admin"))
        {
            string userArea = Path.Combine(Path.GetTempPath(), "p003-" + System.Guid.NewGuid());
            Assert.Null(new CQConnectorInterface().CreateCRXSession("aem", server.Url, "admin", "wrong", userArea, "crx.default", false, false, false));
            Directory.Delete(userArea + "\\aem");
        }
    }
}
