/*
 * Exercises CQConnectorInterface and its helpers: path and list utilities, node-name checks,
 * InMemoryCache, CQXmlParser, and, against an in-process CQServer over HTTP, sign-in, checkout,
 * download, cancel, checkin, labels, delete, queries, locks and comments. All four classes belong
 * to the Part003 collection, so xUnit runs them one after another. They share process-wide state:
 * allowed characters, the cache TTL, proxy settings, the lock-token list, and APPDATA and TEMP.
 * Each server-backed class starts its own CQServer in a field initializer, seeds content over
 * HTTP, and signs in with CreateCRXSession before marking nodes and running one operation.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Text;
using System.Xml.Linq;
using System;
using Xunit;

[Collection("Part003")]
public class Part003Tests
{
    /// <summary>
    /// A folder base from C:\a\d\ gives ..\b\c.xml, and a file base (x.dita) counts as its folder
    /// and gives the same. A target under the base gives a separator-led tail such as
    /// \content\a.xml. Different drives give null, and so does the row with ":" as separator.
    /// </summary>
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
        // Every element, the last included, is followed by a tab: two names give a, tab, b, tab,
        // and an empty list gives "".
        Assert.Equal("a\tb\t", CQConnectorUtil.ArrayListToString(names));
        Assert.Equal("a\tb\t", CQConnectorUtil.ListToString(names));
        java.util.ArrayList nodes = new java.util.ArrayList();
        nodes.add(new CQFileNode("x.dita", new java.util.ArrayList()));
        // ArrayListToStringNode writes each CQFileNode's file name in the same tab-terminated
        // form.
        Assert.Equal("x.dita\t", CQConnectorUtil.ArrayListToStringNode(nodes));
        Assert.Equal("", CQConnectorUtil.ListToString(new java.util.ArrayList()));
    }

    /// <summary>
    /// The first argument picks a rule set and the second adds allowed characters. Rule 0 accepts a
    /// name with a space, and rules 3 and 4 accept "a b" without an extension. Under rule 2 an
    /// underscore is refused until "_" is passed, and a dot inside the stem (a.b.txt) is refused.
    /// Also under rule 2, abc.t_t passes only when hasExtension is true, so the text after the last
    /// dot is then not checked.
    /// </summary>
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
        // SetAllowedChar is called on a throwaway instance, yet it changes what the static check
        // sees, so the setting is shared by all instances.
        new CQConnectorInterface().SetAllowedChar(allowedChar, allowedChars);
        // checkIfNodeNameIsValid is private and static, so it is reached by reflection; renaming
        // it breaks this test at run time, not at compile time.
        MethodInfo check = typeof(CQConnectorInterface).GetMethod("checkIfNodeNameIsValid", BindingFlags.NonPublic | BindingFlags.Static);
        Assert.Equal(expected, (bool)check.Invoke(null, new object[] { name, hasExtension }));
    }

    [Fact]
    public void InMemoryCacheHitsAndExpires()
    {
        // The TTL and the one-level flag are static, so each cache test sets them first; the TTL
        // counts milliseconds (60000 here, 20 below).
        CQConnectorUtil.SetResolveOneLevelDepOnOrOf(false);
        CQConnectorUtil.MultiLevelTTL = java.lang.Integer.valueOf(60000);
        InMemoryCache cache = new InMemoryCache(10);
        Assert.Null(cache.refer("/a", "u"));
        java.util.ArrayList values = new java.util.ArrayList();
        values.add("v");
        // Stores the flag and the list under the (path, user) key; refer returns them as a
        // CustomPair holding the same list object.
        cache.UpdateQueueObjectWithResponse("/a", "u", true, values);
        CustomPair hit = cache.refer("/a", "u");
        Assert.True(hit.key);
        Assert.Same(values, hit.value);
        // Entries are keyed by path and user together, so another user misses on the same path.
        Assert.Null(cache.refer("/a", "other"));

        // The TTL is read at lookup time: lowering it to 20 ms expires an entry stored under 60000
        // ms once 100 ms have passed.
        CQConnectorUtil.MultiLevelTTL = java.lang.Integer.valueOf(20);
        System.Threading.Thread.Sleep(100);
        Assert.Null(cache.refer("/a", "u"));
    }

    [Fact]
    public void InMemoryCacheEvictsTheOldestEntryWhenFull()
    {
        CQConnectorUtil.SetResolveOneLevelDepOnOrOf(false);
        CQConnectorUtil.MultiLevelTTL = java.lang.Integer.valueOf(60000);
        // With capacity 2, each miss for /a, /b and /c adds an entry, so the third pushes out /a,
        // the oldest, while /b and /c still hit.
        InMemoryCache cache = new InMemoryCache(2);
        cache.refer("/a", "u");
        cache.refer("/b", "u");
        cache.refer("/c", "u");
        Assert.NotNull(cache.refer("/b", "u"));
        Assert.NotNull(cache.refer("/c", "u"));
        Assert.Null(cache.refer("/a", "u"));
    }

    [Fact]
    public void ParseXmlReadsFilesAndRelativeDependents()
    {
        string manifest = Path.Combine(Path.GetTempPath(), "p003-" + System.Guid.NewGuid() + ".xml");
        // The first node has a target attribute, file text followed by three uri children
        // (relative, absolute and encoded), and the second node's text is padded with spaces.
        File.WriteAllText(manifest, "<root><node target=\"/t\">C:\\w\\a.ditamap<uri>topics\\b.dita</uri><uri>/abs/c.dita</uri>"
            + "<uri>x%20y+z.dita</uri></node><node> C:\\w\\d.xml </node></root>");
        try
        {
            java.util.ArrayList files = CQXmlParser.parseXML(manifest);
            Assert.Equal(2, files.size());
            CQFileNode first = (CQFileNode)files.get(0);
            Assert.Equal("C:\\w\\a.ditamap", first.getFile());
            // Relative uris keep their text with backslashes turned into slashes and %20 decoded,
            // while + stays as it is; the absolute /abs/c.dita is left out of the dependents.
            Assert.Equal("topics/b.dita\tx y+z.dita\t", CQConnectorUtil.ArrayListToString(first.getDependents()));
            // The spaces around the second node's text are trimmed.
            Assert.Equal("C:\\w\\d.xml", ((CQFileNode)files.get(1)).getFile());
            // parseFolderXML returns map entries whose value is a list of nodes; the decoded
            // dependent appears there in the same form.
            java.util.Map.Entry group = (java.util.Map.Entry)CQXmlParser.parseFolderXML(manifest).get(0);
            Assert.Equal("x y+z.dita", ((CQFileNode)((java.util.List)group.getValue()).get(0)).getDependents().get(1));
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
            // The returned session string is the handle for every later call;
            // MyHttpClient.GetUserID recovers the signed-in user from it.
            string session = connector.CreateCRXSession("aem", server.Url, "admin", "admin", userArea, "crx.default", false, false, false);
            Assert.NotNull(session);
            Assert.Equal("admin", MyHttpClient.GetUserID(session));
            Assert.True(connector.PathExist(session, "/"));
            // Sign-in creates a subfolder named after the connection (aem) inside the user area,
            // which the test deletes afterwards.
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
            // A refused password yields null rather than an exception, and the aem folder is still
            // created, so it is deleted here too.
            Assert.Null(new CQConnectorInterface().CreateCRXSession("aem", server.Url, "admin", "wrong", userArea, "crx.default", false, false, false));
            Directory.Delete(userArea + "\\aem");
        }
    }
}

/// <summary>Issue 9: check out, download read-only and cancel, as a host calls them after CreateCRXSession.</summary>
[Collection("Part003")]
public class Part003CheckoutTests : IDisposable
{
    /// <summary>
    /// Three assets in one folder; the constructor makes b.dita A's dependent, and C has none.
    /// Locked is the text the connector appends to a path in the alert for a node locked by another
    /// user.
    /// </summary>
    const string A = "/content/dam/p/a.dita", B = "/content/dam/p/b.dita", C = "/content/dam/p/c.dita", Locked = " is locked by someone else";
    readonly string userArea = Path.Combine(Path.GetTempPath(), "p003-" + Guid.NewGuid());
    /// <summary>
    /// Field initializers run for each test, so each test gets a fresh server with a second account
    /// that can lock nodes as someone other than admin.
    /// </summary>
    readonly CQServer server = CQServer.Start(0, "admin:admin", "bob:pw");
    readonly CQConnectorInterface connector = new CQConnectorInterface();
    string session;

    public Part003CheckoutTests()
    {
        // The variable is process-wide, so every later test in the collection sees this APPDATA.
        Environment.SetEnvironmentVariable("APPDATA", Path.Combine(Path.GetTempPath(), "p003-appdata"));
        Send("POST", "/content/dam/p", "jcr:primaryType=sling:Folder");
        foreach (string path in new[] { A, B, C })
            Send("PUT", path, "<topic>" + path + "</topic>");
        // b.dita is relative to A's folder and resolves to B when A is marked with dependents.
        Send("POST", A + "/jcr:content", "fmDependents=b.dita");
    }

    public void Dispose()
    {
        server.Dispose();
        string prefix = (userArea + "\\aem").Replace('/', '\\');
        foreach (string f in Directory.GetFiles(Environment.CurrentDirectory).Where(f => Path.GetFileName(f).StartsWith(prefix)))
        {
            // Checked-in or downloaded copies are left read-only, and File.Delete needs the
            // attribute cleared first.
            File.SetAttributes(f, FileAttributes.Normal);
            File.Delete(f);
        }
        Directory.Delete(userArea + "\\aem");
    }

    /// <summary>
    /// Sends a raw request with a Basic credentials header built from user:password. POST bodies go
    /// as form data; GET ignores the body and returns the response text.
    /// </summary>
    string Send(string method, string path, string body, string user = "admin:admin")
    {
        using (WebClient web = new WebClient())
        {
            web.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user));
            if (method == "POST") web.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
            return method == "GET" ? web.DownloadString(server.Url + path) : Encoding.UTF8.GetString(web.UploadData(server.Url + path, method, Encoding.UTF8.GetBytes(body)));
        }
    }

    /// <summary>Signs in as a host does, with or without the custom package on the server, and sets up for an operation.</summary>
    void Open(bool packageInstalled)
    {
        // Chooses whether the server offers the custom package; it is set before CreateCRXSession.
        server.PackageInstalled = packageInstalled;
        session = connector.CreateCRXSession("aem", server.Url, "admin", "admin", userArea, "crx.default", false, false, false);
        // The worker count and the locked-node message are set on the connector before any
        // operation runs.
        connector.SetMaxThreads(4);
        connector.SetNodeIsLockedMsg(Locked);
    }

    /// <summary>The host protocol before each operation: clear the reentrant data, then mark the nodes.</summary>
    void Mark(bool readOnly, bool withDeps, params string[] paths)
    {
        // Clearing first drops the marks and the status of the previous operation; the locked-node
        // test relies on this for its second checkout.
        connector.ClearRenterantData();
        foreach (string path in paths)
            connector.CQMarkNodeForOperation(session, path, readOnly, withDeps);
    }

    string Local(string path) => connector.CQNodeGetLocalFilePath(session, path);

    /// <summary>
    /// Extracts jcr:lockOwner from the node's JSON; an unlocked node gives an empty string because
    /// the group does not match.
    /// </summary>
    string LockOwner(string path) => System.Text.RegularExpressions.Regex.Match(Send("GET", path + ".json", null), "\"jcr:lockOwner\":\"([^\"]*)\"").Groups[1].Value;

    string Tokens()
    {
        // Lock tokens kept by the connector appear here as path::opaquelocktoken: entries; a
        // preference node that does not exist (WebException) counts as no tokens.
        try { return Send("GET", "/home/groups/everyone/fmPreference/admin.json", null); }
        catch (WebException) { return ""; }
    }

    void AssertLocalCopy(string path, string content, bool readOnly)
    {
        // A null content means the original text the constructor uploaded.
        Assert.Equal(content ?? "<topic>" + path + "</topic>", File.ReadAllText(Local(path)));
        // A copy the user holds checked out is writable, and a read-only copy is one that is not.
        Assert.Equal(readOnly, new FileInfo(Local(path)).IsReadOnly);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void CheckOutTwoNodesWithADependent(bool packageInstalled)
    {
        Open(packageInstalled);
        Mark(false, true, A, C);
        // A is marked with dependents, so its fmDependents pulls in B: three nodes end up
        // downloaded and locked by admin.
        Assert.True(connector.CQCheckoutAndDownloadAllNodes(session, true));

        Assert.Equal("", connector.GetErrorMessage());
        Assert.True(connector.IsMissingFileListEmpty());
        Assert.Equal("", connector.GetMissingFileAlert());
        Assert.True(connector.GetNodeInternalErrorStatus());
        // The new-node set is static and has no fixed order, so it is sorted before comparing.
        Assert.Equal(new[] { A, B, C }, CQConnectorInterface.GetNewNodeSetAsStringList().OrderBy(p => p));
        foreach (string path in new[] { A, B, C })
        {
            AssertLocalCopy(path, null, false);
            Assert.Equal("admin", LockOwner(path));
            // WebDAV lock tokens are kept in the user's preference; the lock servlet needs none.
            Assert.Equal(!packageInstalled, Tokens().Contains(path + "::opaquelocktoken:"));
        }
    }

    [Fact]
    public void DownloadReadOnly()
    {
        Open(false);
        Mark(true, true, A);
        // The read-only download fetches A and its dependent B but not the unmarked C, marks both
        // copies read-only and takes no lock.
        Assert.True(connector.CQDownloadAllNodes(session));

        Assert.True(connector.IsMissingFileListEmpty());
        AssertLocalCopy(A, null, true);
        AssertLocalCopy(B, null, true);
        Assert.False(File.Exists(Local(C)));
        Assert.Equal("", LockOwner(A) + LockOwner(B));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void CancelCheckout(bool packageInstalled)
    {
        const string G = "/content/dam/q/g.dita";
        Send("POST", "/content/dam/q", "jcr:primaryType=sling:Folder");
        Send("PUT", G, "<topic>" + G + "</topic>");
        // A now also depends on ../q/g.dita, a node in another folder, so the cancel has to
        // resolve dependents outside A's folder.
        Send("POST", A + "/jcr:content", "fmDependents=b.dita&fmDependents=../q/g.dita");
        Open(packageInstalled);
        Mark(false, true, A, C);
        Assert.True(connector.CQCheckoutAndDownloadAllNodes(session, true));
        // Local edits made before the cancels, which are expected to restore the server text over
        // them.
        File.WriteAllText(Local(A), "edited");
        File.WriteAllText(Local(C), "edited");

        connector.ClearRenterantData();
        // Cancelling C alone unlocks only C, restores its server copy read-only and drops its
        // token, while A stays locked.
        Assert.True(connector.CRXNodeCancelCheckout(session, C, true, false));
        AssertLocalCopy(C, null, true);
        Assert.Equal("", LockOwner(C));
        Assert.Equal("admin", LockOwner(A));
        Assert.DoesNotContain(C, Tokens());

        Mark(false, true, A);
        // Cancelling A with dependents releases A, B and G in one call and leaves no tokens at
        // all.
        Assert.True(connector.CQCancelCheckoutAllNodes(session, true, false));
        Assert.Equal("", LockOwner(A) + LockOwner(B) + LockOwner(G));
        AssertLocalCopy(A, null, true);
        AssertLocalCopy(B, null, true);
        AssertLocalCopy(G, null, true);
        Assert.DoesNotContain("opaquelocktoken", Tokens());
    }

    [Fact]
    public void NodeLockedByAnotherUserIsRefused()
    {
        // The other account locks C through the versioncontrol servlet, so admin's checkout of C
        // is refused while A still succeeds, and the call as a whole returns false.
        Send("POST", "/bin/fmdita/versioncontrol", "operation=lockfile&filePath=" + C, "bob:pw");
        Open(false);
        Mark(false, false, A, C);
        Assert.False(connector.CQCheckoutAndDownloadAllNodes(session, false));

        // The alert holds the path followed by the message set in Open.
        Assert.Contains(C + Locked, connector.GetMissingFileAlert());
        Assert.False(File.Exists(Local(C)));
        Assert.Equal("bob", LockOwner(C));
        AssertLocalCopy(A, null, false);
        // The next operation starts with a clean status again.
        Mark(false, false, B);
        Assert.True(connector.CQCheckoutAndDownloadAllNodes(session, false));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void MissingDependentIsListed(bool readOnly)
    {
        // Replaces A's dependents with b.dita and a name that does not exist on the server.
        Send("POST", A + "/jcr:content", "fmDependents=b.dita&fmDependents=gone.dita");
        Open(false);
        Mark(readOnly, true, A);
        // A dependent that does not exist does not fail the operation: it is listed in the alert
        // under its resolved absolute path, and B is still fetched.
        Assert.True(readOnly ? connector.CQDownloadAllNodes(session) : connector.CQCheckoutAndDownloadAllNodes(session, true));

        Assert.False(connector.IsMissingFileListEmpty());
        Assert.Contains("/content/dam/p/gone.dita", connector.GetMissingFileAlert());
        AssertLocalCopy(B, null, readOnly);
    }

    [Fact]
    public void CancelWithRevertUnchangedFileKeepsAChangedFile()
    {
        Open(false);
        Mark(false, false, A, C);
        Assert.True(connector.CQCheckoutAndDownloadAllNodes(session, false));
        File.WriteAllText(Local(C), "edited");
        // The write time is moved a minute ahead, so the copy counts as changed against the time
        // kept with its lock token.
        File.SetLastWriteTime(Local(C), DateTime.Now.AddMinutes(1));

        Mark(false, false, A, C);
        // With the revert-unchanged flag, the untouched A is unlocked and made read-only. The
        // edited C keeps its lock, its token and its writable edited copy.
        Assert.True(connector.CQCancelCheckoutAllNodes(session, false, true));
        AssertLocalCopy(A, null, true);
        Assert.Equal("", LockOwner(A));
        AssertLocalCopy(C, "edited", false);
        Assert.Equal("admin", LockOwner(C));
        Assert.Contains(C + "::opaquelocktoken:", Tokens());
        Assert.DoesNotContain(A, Tokens());
    }

    [Fact]
    public void CheckOutThroughTheProxyTheHostSets()
    {
        // The proxy is held by MyHttpClient for the whole process, so the finally block resets it
        // with SetProxyInfo.
        connector.SetupProxySettings("http", "localhost", server.Port.ToString());
        try
        {
            // A host name nothing resolves: only the proxy (the stand-in itself) can carry the requests.
            session = connector.CreateCRXSession("aem", "http://cq.invalid:" + server.Port, "admin", "admin", userArea, "crx.default", false, false, false);
            Mark(false, false, C);
            Assert.True(connector.CQCheckoutAndDownloadAllNodes(session, false));
            AssertLocalCopy(C, null, false);
            Assert.Equal("admin", LockOwner(C));
        }
        finally
        {
            MyHttpClient.SetProxyInfo("", "", "0");
        }
    }
}

// Check-in, upload and version labels of part 003 against the CQ server stand-in, the way a host calls them.
[Collection("Part003")]
public class Part003CheckinTests : IDisposable
{
    /// <summary>
    /// Each user gets area + user as user area and area + user + -manifest.xml as manifest, so
    /// everything starts with area's file name.
    /// </summary>
    readonly string area = Path.Combine(Path.GetTempPath(), "p003-" + Guid.NewGuid());
    readonly CQServer server = CQServer.Start(0, "admin:admin", "bob:pw");
    readonly CQConnectorInterface connector = new CQConnectorInterface();

    public Part003CheckinTests()
    {
        // APPDATA is set to area itself, so anything written there falls under Dispose's prefix
        // match.
        Environment.SetEnvironmentVariable("APPDATA", area);
    }

    public void Dispose()
    {
        server.Dispose();
        // Matches every temp entry that starts with area's name: user areas, manifests, the
        // outside file and APPDATA content. Files are made writable first because checked-in
        // copies are left read-only.
        foreach (string entry in Directory.GetFileSystemEntries(Path.GetTempPath(), Path.GetFileName(area) + "*"))
        {
            if (Directory.Exists(entry)) Directory.Delete(entry, true);
            else { File.SetAttributes(entry, FileAttributes.Normal); File.Delete(entry); }
        }
    }

    /// <summary>Signs in as the host does and makes /content, which a CQ server always has.</summary>
    string SignIn(string user, string password)
    {
        string session = connector.CreateCRXSession("aem", server.Url, user, password, area + user, "crx.default", false, false, true);
        MyHttpClient.CreateFolder(session, "", "content", false);
        return session;
    }

    /// <summary>
    /// Example: /content/dam/d/a.fm under admin gives area + admin\aem\content\dam\d\a.fm.
    /// </summary>
    string Local(string user, string nodePath) => area + user + "\\aem" + nodePath.Replace('/', '\\');

    /// <summary>Writes the local file and a manifest listing it, then checks the manifest in.</summary>
    void Checkin(string session, string user, string label, string nodePath, string text, string manifestBody = null)
    {
        string local = Local(user, nodePath);
        // An earlier checkin or checkout leaves the copy read-only, so the attribute is cleared
        // before overwriting.
        if (File.Exists(local)) File.SetAttributes(local, FileAttributes.Normal);
        File.WriteAllText(local, text);
        string manifest = area + user + "-manifest.xml";
        // By default the manifest lists only this file; tests pass their own body to add
        // dependents or extra entries.
        File.WriteAllText(manifest, "<root>" + (manifestBody ?? "<node>" + local + "</node>") + "</root>");
        // Cleared first so the alerts and errors read after the call belong to this checkin only.
        connector.ClearRenterantData();
        // The return value is ignored; the tests judge the checkin by server content, locks and
        // alerts.
        connector.CRXNodeCheckin(session, manifest, label, nodePath);
    }

    void Checkout(string session, string nodePath)
    {
        connector.ClearRenterantData();
        connector.CQMarkNodeForOperation(session, nodePath, false, false);
        Assert.True(connector.CQCheckoutAndDownloadAllNodes(session, false));
    }

    string Get(string path)
    {
        using (WebClient client = new WebClient())
        {
            client.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes("admin:admin"));
            // A failed request gives null, letting tests assert that a node was never created.
            try { return client.DownloadString(server.Url + path); }
            catch (WebException) { return null; }
        }
    }

    /// <summary>
    /// CRXNodeShowVersion writes an XML file and returns its path.
    /// </summary>
    string Versions(string session, string nodePath) => File.ReadAllText(connector.CRXNodeShowVersion(session, nodePath));

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void CheckinOfAManifestUpdatesTheFileAndUploadsItsNewDependent(bool packageInstalled)
    {
        server.PackageInstalled = packageInstalled;
        string s = SignIn("admin", "admin");
        // The first checkin creates the asset with label v1; the checkout then locks it for admin
        // before the second checkin.
        Checkin(s, "admin", "v1", "/content/dam/d/a.fm", "one");
        Checkout(s, "/content/dam/d/a.fm");
        string a = Local("admin", "/content/dam/d/a.fm"), b = Local("admin", "/content/dam/d/img/b.png");
        File.WriteAllText(b, "png");

        // The manifest gives a.fm the relative uri img/b.png and then lists b itself, so b is
        // uploaded under img and recorded in a's fmDependents. The label carries a non-ASCII
        // character.
        Checkin(s, "admin", "v2é", "/content/dam/d/a.fm", "two", "<node>" + a + "<uri>img/b.png</uri></node><node>" + b + "</node>");

        Assert.Equal("", connector.GetMissingFileAlert() + connector.GetErrorMessage());
        Assert.Equal("two", Get("/content/dam/d/a.fm"));
        Assert.Contains("\"fmDependents\":", Get("/content/dam/d/a.fm/jcr:content.json"));
        Assert.Contains("img/b.png", Get("/content/dam/d/a.fm/jcr:content.json"));
        Assert.DoesNotContain("jcr:lockOwner", Get("/content/dam/d/a.fm.json"));
        // Checkin releases the lock and leaves the local copy read-only.
        Assert.True(File.GetAttributes(a).HasFlag(FileAttributes.ReadOnly));
        Assert.Equal("png", Get("/content/dam/d/img/b.png"));
        Assert.Contains("versionlabel=\"v2é\"", Versions(s, "/content/dam/d/a.fm"));
    }

    [Fact]
    public void EnsureExistMakesTheFoldersAndUploadSingleNodeStoresTheFile()
    {
        string s = SignIn("admin", "admin");
        string local = Local("admin", "/x.txt");
        File.WriteAllText(local, "x");
        connector.ClearRenterantData();
        // initExecutor and exitExecutor bracket the upload: uploadSingleNode queues the work, and
        // the file is expected on the server once exitExecutor returns.
        connector.initExecutor();

        // Each missing folder on the way (new, then sub) is created as a sling:OrderedFolder, and
        // the full path is returned.
        string parent = CQConnectorInterface.EnsureExist(s, true, "/content/dam/new/sub");
        bool queued = CQConnectorInterface.uploadSingleNode(s, new CQNode(s, null, parent, "admin"), local, "x.txt", null, "admin", false, null);
        connector.exitExecutor();

        Assert.Equal("/content/dam/new/sub", parent);
        Assert.Contains("sling:OrderedFolder", Get("/content/dam/new/sub.json"));
        Assert.True(queued);
        Assert.Equal("x", Get("/content/dam/new/sub/x.txt"));
    }

    [Fact]
    public void AddVersionLabelLabelsTheBaseVersion()
    {
        server.PackageInstalled = false;
        string s = SignIn("admin", "admin");
        Checkin(s, "admin", "v1", "/content/dam/d/a.fm", "one");

        // The < and & in the label reach the version list as XML entities, appended after v1 with
        // a comma.
        connector.addVersionLabel(s, "/content/dam/d/a.fm", "r<1&2", false);

        Assert.Contains("versionlabel=\"v1,r&lt;1&amp;2\"", Versions(s, "/content/dam/d/a.fm"));
    }

    [Fact]
    public void ANewFileWithAnInvalidNameIsRefusedWithTheMessage()
    {
        string s = SignIn("admin", "admin");
        // Under rule 2 a space is invalid; the static setting is reset in finally, so later tests
        // see rule 0 again.
        connector.SetAllowedChar(2, "_");
        connector.SetNodeNameHasInvalidCharsMsg("invalid characters");
        try
        {
            Checkin(s, "admin", "v1", "/content/dam/d/my file.fm", "one");
        }
        finally
        {
            connector.SetAllowedChar(0, null);
        }

        // The refused file is reported as path followed by the message in parentheses, and it is
        // never created on the server.
        Assert.Contains("/content/dam/d/my file.fm (invalid characters)", connector.GetMissingFileAlert());
        Assert.Null(Get("/content/dam/d/my%20file.fm"));
    }

    [Fact]
    public void AnEntryOutsideTheWorkingFolderIsListedAndTheNextFileStored()
    {
        string s = SignIn("admin", "admin");
        string outside = area + "-outside.fm";
        File.WriteAllText(outside, "x");

        // An entry outside the user area is listed in the alert, not reported as an error, and the
        // next entry still checks in and becomes versionable.
        Checkin(s, "admin", "v1", "/content/dam/d/a.fm", "one", "<node>" + outside + "</node><node>" + Local("admin", "/content/dam/d/a.fm") + "</node>");

        Assert.Contains(outside, connector.GetMissingFileAlert());
        Assert.Equal("", connector.GetErrorMessage());
        Assert.Equal("one", Get("/content/dam/d/a.fm"));
        Assert.Contains("mix:versionable", Get("/content/dam/d/a.fm.json"));
    }

    [Fact]
    public void AFileCheckedOutByAnotherUserIsReportedNotCheckedIn()
    {
        string admin = SignIn("admin", "admin");
        Checkin(admin, "admin", "v1", "/content/dam/d/a.fm", "one");
        string bob = SignIn("bob", "pw");
        // The other account's checkout locks the node, so admin's checkin is reported by local
        // path, and the server keeps the old content and the other account's lock.
        Checkout(bob, "/content/dam/d/a.fm");

        Checkin(admin, "admin", "v2", "/content/dam/d/a.fm", "two");

        Assert.Contains(Local("admin", "/content/dam/d/a.fm"), connector.GetMissingFileAlert());
        Assert.Equal("one", Get("/content/dam/d/a.fm"));
        Assert.Contains("\"jcr:lockOwner\":\"bob\"", Get("/content/dam/d/a.fm.json"));
    }
}

// Issue 11: delete, versions, dependents, checked-out list, search, node queries, local paths,
// lock/unlock and review comments of part 003, run against the CQ server stand-in in-process.
[Collection("Part003")]
public class Part003QueryTests : IDisposable
{
    const string T = "/content/dam/t";
    readonly CQServer server = CQServer.Start(0, "admin:admin", "bob:pw");
    readonly string area = Path.Combine(Path.GetTempPath(), "p003q-" + Guid.NewGuid());
    readonly CQConnectorInterface cq = new CQConnectorInterface();
    /// <summary>
    /// TEMP is saved before the constructor changes it and is restored in Dispose.
    /// </summary>
    readonly string temp = Environment.GetEnvironmentVariable("TEMP");

    public Part003QueryTests()
    {
        // TEMP changes for the whole process until Dispose restores it.
        Environment.SetEnvironmentVariable("TEMP", area);
        Folder(T);
        Put(T + "/a.ditamap", "<map>hello</map>");
        Put(T + "/b.dita", "<topic>world</topic>");
        Put(T + "/d.dita", "<topic>deep</topic>");
        // a.ditamap depends on b.dita and on c.dita, which does not exist; b.dita depends on
        // d.dita, giving a two-level chain.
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

    /// <summary>
    /// A null body means GET. Otherwise the body goes out with the given method and content type,
    /// so WebDAV verbs such as LOCK and LABEL pass through too.
    /// </summary>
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
    /// <summary>
    /// jcr:content/fmDependents is repeated once per dependent, so the node gets a multi-valued
    /// property.
    /// </summary>
    void Deps(string path, params string[] deps) =>
        Send("POST", path, "_charset_=utf-8" + string.Concat(deps.Select(d => "&jcr:content/fmDependents=" + d)));
    /// <summary>
    /// An exclusive WebDAV write lock taken as the second account, so the node is checked out by
    /// someone other than admin.
    /// </summary>
    void LockAsBob(string path) => Send("LOCK", "/crx/server/crx.default/jcr:root" + path,
        "<D:lockinfo xmlns:D=\"DAV:\"><D:lockscope><D:exclusive/></D:lockscope><D:locktype><D:write/></D:locktype></D:lockinfo>", "text/xml", "bob:pw");
    void Versions(string path) // 1.0 on becoming versionable, 1.1 on the next content
    {
        Send("POST", path, "jcr:mixinTypes=mix:versionable");
        Put(path, "<topic>world2</topic>");
    }

    static XElement[] Nodes(string xmlFile) => XDocument.Parse(File.ReadAllText(xmlFile)).Root.Elements("node").ToArray();
    /// <summary>
    /// The values are sorted, so comparisons do not depend on the order the connector writes nodes.
    /// </summary>
    static string[] Attr(string xmlFile, string name) => Nodes(xmlFile).Select(n => (string)n.Attribute(name)).OrderBy(v => v).ToArray();
    string Local(string nodePath) => (area + "\\aem" + nodePath).Replace('/', '\\');

    [Fact]
    public void DeleteRemovesTheNodeWithItsDependentsThenTheFolder()
    {
        string s = SignIn(false);
        // CutIsNotAllowedOnNode is false while nothing under T is locked; deleting a.ditamap with
        // dependents removes b.dita too.
        Assert.False(cq.CutIsNotAllowedOnNode(s, T));
        Assert.True(cq.CRXNodeDelete(s, T + "/a.ditamap", true));
        Assert.False(cq.PathExist(s, T + "/a.ditamap"));
        Assert.False(cq.PathExist(s, T + "/b.dita"));
        Assert.True(cq.CRXNodeDelete(s, T, false));
        Assert.False(cq.PathExist(s, T));

        string local = Path.Combine(area + "\\aem", "gone.dita");
        File.WriteAllText(local, "x");
        // DeleteLocalFile removes a file inside the session's working folder.
        CQConnectorInterface.DeleteLocalFile(local, s);
        Assert.False(File.Exists(local));
    }

    [Fact]
    public void DeleteIsRefusedUnderACheckedOutNode()
    {
        string s = SignIn(false);
        LockAsBob(T + "/b.dita");
        // A lock by the other account under T blocks deleting the folder, and deleting a.ditamap
        // with its dependents; nothing is removed in either case.
        Assert.True(cq.CutIsNotAllowedOnNode(s, T));
        Assert.False(cq.CRXNodeDelete(s, T, false));
        Assert.Contains("Check permissions, and lock status.", cq.GetErrorMessage());
        Assert.False(cq.CRXNodeDelete(s, T + "/a.ditamap", true));
        Assert.True(cq.PathExist(s, T + "/a.ditamap"));
        Assert.True(cq.PathExist(s, T + "/b.dita"));
    }

    [Fact]
    public void ShowChildrenListsTheFolderWithStateSortedAndFiltered()
    {
        const string L = T + "/l";
        Folder(L);
        Put(L + "/z.dita", "<topic>z</topic>");
        Put(L + "/b.dita", "<topic>b</topic>");
        Folder(L + "/m");
        string s = SignIn(false);
        Assert.True(cq.LockNode(s, L + "/z.dita"));
        Func<string[]> list = () => Nodes(cq.CRXNodeShowChildren(s, L)).Select(n => n.Attribute("name").Value + ":" + n.Attribute("type").Value
            + ":" + n.Attribute("ischeckedout").Value + ":" + n.Attribute("isCheckedOutByCurrentUser").Value).ToArray();
        try
        {
            // Unsorted, the children come in creation order (z, b, m); SetSortChildren(true)
            // orders them by name.
            Assert.Equal(new[] { "z.dita:File:True:True", "b.dita:File:False:False", "m:Folder:False:False" }, list());
            cq.SetSortChildren(true);
            Assert.Equal(new[] { "b.dita:File:False:False", "m:Folder:False:False", "z.dita:File:True:True" }, list());
            // With the DAM-only filter and the m path given, only m is listed.
            cq.SetShowDamFilesOnly(true, L + "/m");
            Assert.Equal(new[] { "m:Folder:False:False" }, list());
        }
        finally
        {
            // Both settings stay on the connector, so they are reset in finally.
            cq.SetSortChildren(false);
            cq.SetShowDamFilesOnly(false, null);
        }
        // A folder that does not exist yields null instead of a file path.
        Assert.Null(cq.CRXNodeShowChildren(s, L + "/gone"));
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
        // latest comes first, then 1.0 from becoming versionable and 1.1 from the new content; the
        // package upload adds 1.2. The last entry carries the LABEL name without the package and
        // the checkin comment with it.
        Assert.Equal(new[] { "latest", "1.0", "1.1" }.Concat(package ? new[] { "1.2" } : new string[0]), nodes.Select(n => (string)n.Attribute("version")));
        Assert.Equal("True", (string)nodes[0].Attribute("isLatestVersion"));
        Assert.Equal(note, (string)nodes.Last().Attribute("versionlabel"));
        Assert.Equal("", (string)nodes[1].Attribute("versionlabel"));
    }

    [Fact]
    public void CQNodeReadsTheItemOnceAndAgainOnForceInit()
    {
        string s = SignIn(true);
        // A JavaScript-style date string with a GMT offset; the culture is switched to de-DE to
        // show that parsing does not follow the current culture.
        Send("POST", T + "/a.ditamap", "fmPreference=p1&jcr:content/jcr:lastModified=Tue Mar 05 2019 10:15:00 GMT%2B0000");
        System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try
        {
            CQNode file = new CQNode(s, null, T + "/a.ditamap", "admin"), folder = new CQNode(s, null, T, "admin");
            // The values are read on first use and again after forceInit, and must match both
            // times.
            Assert.Equal(new object[] { "p1" }, file.getFmPreference().toArray());
            // Exactly one dependent resolves from the relative b.dita to its absolute path in T.
            Assert.Single(file.getFmDependents().toArray(), d => (string)d == T + "/b.dita");
            Assert.Equal(new DateTimeOffset(2019, 3, 5, 10, 15, 0, TimeSpan.Zero).ToUnixTimeMilliseconds(), file.getLastModified().getTime());
            // T holds three children: a.ditamap, b.dita and d.dita.
            Assert.Equal(3, folder.getChildren().size());
            file.forceInit();
            folder.forceInit();
            Assert.Equal(new object[] { "p1" }, file.getFmPreference().toArray());
            Assert.Single(file.getFmDependents().toArray(), d => (string)d == T + "/b.dita");
            Assert.Equal(3, folder.getChildren().size());
        }
        finally
        {
            System.Globalization.CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void SortedChildrenAreInsertedAmongTheirSiblingsOnly()
    {
        string s = SignIn(false);
        // a holds a list whose item g is a folder, and b is a folder; with sorting on, g must
        // follow its parent a rather than be sorted among the top-level names.
        var json = (org.json.simple.JSONObject)new org.json.simple.parser.JSONParser().parse(
            "{\"a\":{\"list\":[{\"g\":{\"jcr:primaryType\":\"nt:folder\"}}]},\"b\":{\"jcr:primaryType\":\"nt:folder\"}}");
        org.w3c.dom.Document doc = javax.xml.parsers.DocumentBuilderFactory.newInstance().newDocumentBuilder().newDocument();
        org.w3c.dom.Element root = doc.createElement("root");
        doc.appendChild(root);
        cq.SetSortChildren(true);
        try
        {
            // parseJson is private, so it is called by reflection with its arguments in parameter
            // order.
            typeof(CQConnectorInterface).GetMethod("parseJson", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(cq, new object[] { s, json, root, doc, T, "admin", null, false, false });
        }
        finally
        {
            cq.SetSortChildren(false);
        }
        org.w3c.dom.NodeList nodes = root.getElementsByTagName("node");
        Assert.Equal("a g b", string.Join(" ", Enumerable.Range(0, nodes.getLength()).Select(i => ((org.w3c.dom.Element)nodes.item(i)).getAttribute("name"))));
    }

    [Fact]
    public void DownloadVersionFetchesTheLatestOrANamedVersion()
    {
        string s = SignIn(true);
        Versions(T + "/b.dita");
        // A named version is saved beside the local path with _version appended, as in b.dita_1.0;
        // latest gives the current content.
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
        // The message replaces the server path of each dependent that does not exist.
        cq.SetMissingFileMessage("(missing)");
        // One level gives b.dita and c.dita (shown as the message); all levels add d.dita through
        // b.dita.
        Assert.Equal(new[] { "(missing)", T + "/b.dita" }, Attr(cq.CRXNodeShowDependents(s, T + "/a.ditamap", false), "serverpath"));
        // Cleared between the two calls, so the second list starts empty.
        cq.ClearRenterantData();
        Assert.Equal(new[] { "(missing)", T + "/b.dita", T + "/d.dita" }, Attr(cq.CRXNodeShowDependents(s, T + "/a.ditamap", true), "serverpath"));
        // The relative name is resolved against the parent's folder and returned only when that
        // node does not exist; an existing dependent gives null.
        Assert.Equal(T + "/c.dita", cq.CQGetMissingNodePath(s, T + "/a.ditamap", "c.dita"));
        Assert.Null(cq.CQGetMissingNodePath(s, T + "/a.ditamap", "b.dita"));
    }

    [Fact]
    public void DependentsThroughTheServerApi()
    {
        string s = SignIn(true);
        // With the package, dependents come from the server API as absolute paths, key true;
        // d.dita has none, so its key is false.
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
        // Only the other account's lock exists, so exactly one node is listed, and it is not
        // checked out by the current user.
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
        // A search without hits gives null for the XML and an empty list.
        if (hit == null) Assert.Null(xml);
        else Assert.Equal(new[] { hit }, Attr(xml, "serverpath"));
    }

    [Fact]
    public void NodeQueries()
    {
        string s = SignIn(true);
        // An nt:unstructured node outside the DAM, used as the case where DAM checks answer false.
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
        // View-only copies go to a sibling folder named aem_viewOnly.
        Assert.Equal((area + "\\aem_viewOnly" + T + "/a.ditamap").Replace('/', '\\'), cq.CQNodeGetLocalFilePathViewOnly(s, T + "/a.ditamap"));
        // The .. segment is resolved before the lookup, and a node the server lacks gives null.
        Assert.Equal(local, cq.CMSNodeCheckinGetNode(s, T + "/x/../a.ditamap"));
        Assert.Null(cq.CMSNodeCheckinGetNode(s, T + "/c.dita"));
        Assert.Equal(T + "/a.ditamap", cq.CQNodeGetServerPathFromLocalPath(s, area + "\\aem" + "\\content\\dam\\t\\a.ditamap"));
        Assert.EndsWith("\\Adobe\\FrameMaker\\CQ", cq.GetCQApplicationDataDir());
    }

    [Fact]
    public void LockNodeKeepsTheTokenAndUnlockNodeDropsIt()
    {
        string s = SignIn(false);
        // The token list is static, so it is cleared first and the single-token assertion sees
        // only this lock.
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
            // UnlockNode leaves the local copy read-only and removes the kept token.
            Assert.True(new FileInfo(local).IsReadOnly);
            Assert.Equal(0, CQConnectorInterface.getLockTokenInfo(s, "admin").size());
        }
        finally
        {
            // Cleared so that File.Delete can remove the copy.
            new FileInfo(local).IsReadOnly = false;
            File.Delete(local);
        }
    }

    [Fact]
    public void ReviewCommentsByLocalFilePath()
    {
        string s = SignIn(true);
        // These comment calls take the local path and map it to the server node under the working
        // folder.
        string local = area + "\\aem" + "\\content\\dam\\t\\b.dita";
        Assert.Equal(0, cq.CQIsUnderReview(s, local));
        Assert.True(cq.CQStartReviewComments(s, local));
        Assert.Equal(1, cq.CQIsUnderReview(s, local));
        Assert.True(cq.CQAddReviewComment(s, local, "nice"));
        // The id is read from the returned JSON so that the reply and the status change target
        // this comment.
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
        // A local path outside the user area gives false, 0 and an empty string, and the server
        // shows no comments for the node.
        Assert.False(cq.CQStartReviewComments(s, outside));
        Assert.False(cq.CQAddReviewComment(s, outside, "nice"));
        Assert.Equal(0, cq.CQIsUnderReview(s, outside));
        Assert.Equal("", cq.CQGetReviewComments(s, outside));
        Assert.Contains("\"underReview\":false,\"comments\":[]", Send("GET", "/bin/publishlistener?operation=COMMENTS&source=" + T + "/b.dita", null));
    }
}
