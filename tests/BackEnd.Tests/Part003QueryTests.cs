using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

// Issue 11: delete, versions, dependents, checked-out list, search, node queries, local paths,
// lock/unlock and review comments of part 003, run against the CQ server stand-in in-process.
[Collection("Part003")]
public class Part003QueryTests : IDisposable
{
    const string T = "/content/dam/t";
    readonly CQServer server = CQServer.Start(0, "admin:admin", "bob:pw");
    readonly string area = Path.Combine(Path.GetTempPath(), "p003q-" + Guid.NewGuid());
    readonly CQConnectorInterface cq = new CQConnectorInterface();
    readonly string temp = Environment.GetEnvironmentVariable("TEMP");

    public Part003QueryTests()
    {
        Environment.SetEnvironmentVariable("TEMP", area);
        Folder(T);
        Put(T + "/a.ditamap", "<map>hello</map>");
        Put(T + "/b.dita", "<topic>world</topic>");
        Put(T + "/d.dita", "<topic>deep</topic>");
        Deps(T + "/a.ditamap", "b.dita", "c.dita");
        Deps(T + "/b.dita", "d.dita");
    }

    public void Dispose()
    {
        server.Dispose();
        Environment.SetEnvironmentVariable("TEMP", temp);
        foreach (string f in Directory.GetFileSystemEntries(Path.GetTempPath(), Path.GetFileName(area) + "*"))
            if (Directory.Exists(f)) Directory.Delete(f, true); else File.Delete(f);
    }

    string SignIn(bool package)
    {
        server.PackageInstalled = package;
        cq.ClearRenterantData();
        return cq.CreateCRXSession("aem", server.Url, "admin", "admin", area, "crx.default", false, false, false);
    }

    string Send(string method, string path, string body, string type = "application/x-www-form-urlencoded", string user = "admin:admin")
    {
        using (var c = new WebClient())
        {
            c.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user));
            if (body == null) return c.DownloadString(server.Url + path);
            c.Headers["Content-Type"] = type;
            return c.UploadString(server.Url + path, method, body);
        }
    }

    void Folder(string path) => Send("POST", path, "jcr:primaryType=sling:Folder");
    void Put(string path, string text) => Send("PUT", path, text, "application/octet-stream");
    void Deps(string path, params string[] deps) =>
        Send("POST", path, "_charset_=utf-8" + string.Concat(deps.Select(d => "&jcr:content/fmDependents=" + d)));
    void LockAsBob(string path) => Send("LOCK", "/crx/server/crx.default/jcr:root" + path,
        "<D:lockinfo xmlns:D=\"DAV:\"><D:lockscope><D:exclusive/></D:lockscope><D:locktype><D:write/></D:locktype></D:lockinfo>", "text/xml", "bob:pw");
    void Versions(string path) // 1.0 on becoming versionable, 1.1 on the next content
    {
        Send("POST", path, "jcr:mixinTypes=mix:versionable");
        Put(path, "<topic>world2</topic>");
    }

    static XElement[] Nodes(string xmlFile) => XDocument.Parse(File.ReadAllText(xmlFile)).Root.Elements("node").ToArray();
    static string[] Attr(string xmlFile, string name) => Nodes(xmlFile).Select(n => (string)n.Attribute(name)).OrderBy(v => v).ToArray();
    string Local(string nodePath) => (area + "\\aem" + nodePath).Replace('/', '\\');

    [Fact]
    public void DeleteRemovesTheNodeWithItsDependentsThenTheFolder()
    {
        string s = SignIn(false);
        Assert.False(cq.CutIsNotAllowedOnNode(s, T));
        Assert.True(cq.CRXNodeDelete(s, T + "/a.ditamap", true));
        Assert.False(cq.PathExist(s, T + "/a.ditamap"));
        Assert.False(cq.PathExist(s, T + "/b.dita"));
        Assert.True(cq.CRXNodeDelete(s, T, false));
        Assert.False(cq.PathExist(s, T));

        string local = Path.Combine(area + "\\aem", "gone.dita");
        File.WriteAllText(local, "x");
        CQConnectorInterface.DeleteLocalFile(local, s);
        Assert.False(File.Exists(local));
    }

    [Fact]
    public void DeleteIsRefusedUnderACheckedOutNode()
    {
        string s = SignIn(false);
        LockAsBob(T + "/b.dita");
        Assert.True(cq.CutIsNotAllowedOnNode(s, T));
        Assert.False(cq.CRXNodeDelete(s, T, false));
        Assert.Contains("Check permissions, and lock status.", cq.GetErrorMessage());
        Assert.False(cq.CRXNodeDelete(s, T + "/a.ditamap", true));
        Assert.True(cq.PathExist(s, T + "/a.ditamap"));
        Assert.True(cq.PathExist(s, T + "/b.dita"));
    }

    [Theory]
    [InlineData(false, "L1")]
    [InlineData(true, "fixed")]
    public void ShowVersionListsVersionsWithLabelsOrComments(bool package, string note)
    {
        string s = SignIn(package);
        Versions(T + "/b.dita");
        if (package) // the custom upload checks in a version with a comment
            Send("POST", "/bin/referencelistener?operation=postdita&createrev=true&comment=fixed&path=" + T + "/b.dita",
                "--XyZ\r\nContent-Disposition: form-data; name=\"file\"; filename=\"b.dita\"\r\n\r\n<topic/>\r\n--XyZ--\r\n", "multipart/form-data; boundary=XyZ");
        else
            Send("LABEL", T + "/b.dita", "<D:label xmlns:D=\"DAV:\"><D:set><D:label-name>L1</D:label-name></D:set></D:label>", "text/xml");
        XElement[] nodes = Nodes(cq.CRXNodeShowVersion(s, T + "/b.dita"));
        Assert.Equal(new[] { "latest", "1.0", "1.1" }.Concat(package ? new[] { "1.2" } : new string[0]), nodes.Select(n => (string)n.Attribute("version")));
        Assert.Equal("True", (string)nodes[0].Attribute("isLatestVersion"));
        Assert.Equal(note, (string)nodes.Last().Attribute("versionlabel"));
        Assert.Equal("", (string)nodes[1].Attribute("versionlabel"));
    }

    [Fact]
    public void DownloadVersionFetchesTheLatestOrANamedVersion()
    {
        string s = SignIn(true);
        Versions(T + "/b.dita");
        string old = cq.CRXNodeDownloadVersion(s, T + "/b.dita", "1.0"), latest = cq.CRXNodeDownloadVersion(s, T + "/b.dita", "latest");
        try
        {
            Assert.Equal(Local(T + "/b.dita_1.0"), old);
            Assert.Equal("<topic>world</topic>", File.ReadAllText(old));
            Assert.Equal("<topic>world2</topic>", File.ReadAllText(latest));
            Assert.Null(cq.CRXNodeDownloadVersion(s, T + "/b.dita", "9.9"));
        }
        finally
        {
            File.Delete(old);
            File.Delete(latest);
        }
    }

    [Fact]
    public void ShowDependentsListsOneLevelOrAllAndMarksTheMissing()
    {
        string s = SignIn(false);
        cq.SetMissingFileMessage("(missing)");
        Assert.Equal(new[] { "(missing)", T + "/b.dita" }, Attr(cq.CRXNodeShowDependents(s, T + "/a.ditamap", false), "serverpath"));
        cq.ClearRenterantData();
        Assert.Equal(new[] { "(missing)", T + "/b.dita", T + "/d.dita" }, Attr(cq.CRXNodeShowDependents(s, T + "/a.ditamap", true), "serverpath"));
        Assert.Equal(T + "/c.dita", cq.CQGetMissingNodePath(s, T + "/a.ditamap", "c.dita"));
        Assert.Null(cq.CQGetMissingNodePath(s, T + "/a.ditamap", "b.dita"));
    }

    [Fact]
    public void DependentsThroughTheServerApi()
    {
        string s = SignIn(true);
        CustomPair deps = CQConnectorInterface.CheckandGetFMDependants(s, T + "/a.ditamap");
        Assert.True(deps.key);
        Assert.Contains(T + "/b.dita", deps.value.toArray().Cast<string>());
        Assert.Contains(T + "/c.dita", deps.value.toArray().Cast<string>());
        Assert.False(CQConnectorInterface.CheckandGetFMDependants(s, T + "/d.dita").key);
        Assert.Equal(T + "/c.dita", cq.CQGetMissingNodePath(s, T + "/a.ditamap", "c.dita"));
    }

    [Fact]
    public void ShowCheckoutListsTheCheckedOutFiles()
    {
        string s = SignIn(false);
        LockAsBob(T + "/b.dita");
        XElement node = Assert.Single(Nodes(cq.CRXNodeShowCheckout(s, T)));
        Assert.Equal(T + "/b.dita", (string)node.Attribute("serverpath"));
        Assert.Equal("True", (string)node.Attribute("ischeckedout"));
        Assert.Equal("False", (string)node.Attribute("isCheckedOutByCurrentUser"));
    }

    [Theory]
    [InlineData("world", T + "/b.dita")]
    [InlineData("nothingmatches", null)]
    public void SearchListsTheHits(string text, string hit)
    {
        string s = SignIn(true);
        string xml = cq.CRXNodeShowResult(s, T, text);
        Assert.Equal(hit == null ? new string[0] : new[] { hit }, cq.CQGetSearchResults(s, T, text).toArray().Cast<string>());
        if (hit == null) Assert.Null(xml);
        else Assert.Equal(new[] { hit }, Attr(xml, "serverpath"));
    }

    [Fact]
    public void NodeQueries()
    {
        string s = SignIn(true);
        Send("POST", "/content/page", "jcr:primaryType=nt:unstructured");
        Assert.True(cq.PathExist(s, T + "/a.ditamap"));
        Assert.False(cq.PathExist(s, T + "/c.dita"));
        Assert.Equal(T, cq.CQGetParentNode(s, T + "/a.ditamap"));
        Assert.True(cq.CRXIsNodeDamAsset(s, T + "/a.ditamap"));
        Assert.False(cq.CRXIsNodeDamAsset(s, "/content/page"));
        Assert.True(cq.CQNodeSupportsDamAsset(s, T));
        Assert.False(cq.CQNodeSupportsDamAsset(s, "/content/page"));
        Assert.False(cq.IsNodeIsCheckedOut(s, T + "/b.dita"));
        LockAsBob(T + "/b.dita");
        Assert.True(cq.IsNodeIsCheckedOut(s, T + "/b.dita"));
        Assert.False(cq.IsNodeIsCheckedOutByCurrentUser(s, T + "/b.dita"));
        Assert.Contains("\"dc:format\":\"application/xml\"", File.ReadAllText(cq.CRXNodeShowMetadata(s, T + "/a.ditamap")));
        Assert.Null(cq.CRXNodeShowMetadata(s, "/content/page"));
        Assert.Contains("\"jcr:primaryType\":\"dam:Asset\"", File.ReadAllText(cq.CRXNodeShowProperties(s, T + "/a.ditamap")));
        Assert.Equal(server.Url, cq.CQGetServerURL(s));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void PackageQueries(bool package)
    {
        string s = SignIn(package);
        Assert.Equal(package, CQConnectorInterface.CQIsCustomPackageInstalled(s));
        Assert.Equal(package, cq.CQShouldIgnoreLockTokens(s, T + "/b.dita"));
    }

    [Fact]
    public void LocalPathMappings()
    {
        string s = SignIn(true);
        string local = Local(T + "/a.ditamap");
        Assert.Equal(local, cq.CQNodeGetLocalFilePath(s, T + "/a.ditamap"));
        Assert.Equal(local, cq.CQNodeGetCheckedOutFilePath(s, T + "/a.ditamap"));
        Assert.Equal((area + "\\aem_viewOnly" + T + "/a.ditamap").Replace('/', '\\'), cq.CQNodeGetLocalFilePathViewOnly(s, T + "/a.ditamap"));
        Assert.Equal(local, cq.CMSNodeCheckinGetNode(s, T + "/x/../a.ditamap"));
        Assert.Null(cq.CMSNodeCheckinGetNode(s, T + "/c.dita"));
        Assert.Equal(T + "/a.ditamap", cq.CQNodeGetServerPathFromLocalPath(s, area + "\\aem" + "\\content\\dam\\t\\a.ditamap"));
        Assert.EndsWith("\\Adobe\\FrameMaker\\CQ", cq.GetCQApplicationDataDir());
    }

    [Fact]
    public void LockNodeKeepsTheTokenAndUnlockNodeDropsIt()
    {
        string s = SignIn(false);
        CQNodeToken.ClearNodeTokenList();
        string local = cq.CQNodeGetLocalFilePath(s, T + "/b.dita");
        File.WriteAllText(local, "checked out copy");
        try
        {
            Assert.True(cq.LockNode(s, T + "/b.dita"));
            Assert.True(cq.IsNodeIsCheckedOutByCurrentUser(s, T + "/b.dita"));
            string token = Assert.Single(CQConnectorInterface.getLockTokenInfo(s, "admin").toArray().Cast<string>());
            // path::token::modification time of the local copy, which a later cancel compares with
            Assert.Matches("^" + T + "/b.dita::opaquelocktoken:[-0-9a-f]+::" + new java.io.File(local).lastModified() + "$", token);
            Assert.True(cq.UnlockNode(s, T + "/b.dita"));
            Assert.False(cq.IsNodeIsCheckedOut(s, T + "/b.dita"));
            Assert.True(new FileInfo(local).IsReadOnly);
            Assert.Equal(0, CQConnectorInterface.getLockTokenInfo(s, "admin").size());
        }
        finally
        {
            new FileInfo(local).IsReadOnly = false;
            File.Delete(local);
        }
    }

    [Fact]
    public void ReviewCommentsByLocalFilePath()
    {
        string s = SignIn(true);
        string local = area + "\\aem" + "\\content\\dam\\t\\b.dita";
        Assert.Equal(0, cq.CQIsUnderReview(s, local));
        Assert.True(cq.CQStartReviewComments(s, local));
        Assert.Equal(1, cq.CQIsUnderReview(s, local));
        Assert.True(cq.CQAddReviewComment(s, local, "nice"));
        string id = Regex.Match(cq.CQGetReviewComments(s, local), "\"id\":\"([^\"]+)\",\"author\":\"admin\",\"comment\":\"nice\"").Groups[1].Value;
        Assert.True(cq.CQAddReviewReply(s, local, id, "thanks"));
        Assert.True(cq.CQCommentStatusChange(s, local, id, "closed"));
        string comments = cq.CQGetReviewComments(s, local);
        Assert.Contains("\"status\":\"closed\"", comments);
        Assert.Contains("\"reply\":\"thanks\"", comments);
    }

    [Fact]
    public void AReviewCallOnAFileOutsideTheWorkingFolderDoesNothing()
    {
        string s = SignIn(true);
        string outside = Path.Combine(area, "other", "b.dita");
        Assert.False(cq.CQStartReviewComments(s, outside));
        Assert.False(cq.CQAddReviewComment(s, outside, "nice"));
        Assert.Equal(0, cq.CQIsUnderReview(s, outside));
        Assert.Equal("", cq.CQGetReviewComments(s, outside));
        Assert.Contains("\"underReview\":false,\"comments\":[]", Send("GET", "/bin/publishlistener?operation=COMMENTS&source=" + T + "/b.dita", null));
    }
}
