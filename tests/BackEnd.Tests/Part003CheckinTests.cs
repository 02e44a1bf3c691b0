using System;
using System.IO;
using System.Net;
using System.Text;
using Xunit;

// Check-in, upload and version labels of part 003 against the CQ server stand-in, the way a host calls them.
[Collection("Part003")]
public class Part003CheckinTests : IDisposable
{
    readonly string area = Path.Combine(Path.GetTempPath(), "p003-" + Guid.NewGuid());
    readonly CQServer server = CQServer.Start(0, "admin:admin", "bob:pw");
    readonly CQConnectorInterface connector = new CQConnectorInterface();

    public Part003CheckinTests()
    {
        Environment.SetEnvironmentVariable("APPDATA", area);
    }

    public void Dispose()
    {
        server.Dispose();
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

    string Local(string user, string nodePath) => area + user + "\\aem" + nodePath.Replace('/', '\\');

    /// <summary>Writes the local file and a manifest listing it, then checks the manifest in.</summary>
    void Checkin(string session, string user, string label, string nodePath, string text, string manifestBody = null)
    {
        string local = Local(user, nodePath);
        if (File.Exists(local)) File.SetAttributes(local, FileAttributes.Normal);
        File.WriteAllText(local, text);
        string manifest = area + user + "-manifest.xml";
        File.WriteAllText(manifest, "<root>" + (manifestBody ?? "<node>" + local + "</node>") + "</root>");
        connector.ClearRenterantData();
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
            try { return client.DownloadString(server.Url + path); }
            catch (WebException) { return null; }
        }
    }

    string Versions(string session, string nodePath) => File.ReadAllText(connector.CRXNodeShowVersion(session, nodePath));

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void CheckinOfAManifestUpdatesTheFileAndUploadsItsNewDependent(bool packageInstalled)
    {
        server.PackageInstalled = packageInstalled;
        string s = SignIn("admin", "admin");
        Checkin(s, "admin", "v1", "/content/dam/d/a.fm", "one");
        Checkout(s, "/content/dam/d/a.fm");
        string a = Local("admin", "/content/dam/d/a.fm"), b = Local("admin", "/content/dam/d/img/b.png");
        File.WriteAllText(b, "png");

        Checkin(s, "admin", "v2", "/content/dam/d/a.fm", "two", "<node>" + a + "<uri>img/b.png</uri></node><node>" + b + "</node>");

        Assert.Equal("", connector.GetMissingFileAlert() + connector.GetErrorMessage());
        Assert.Equal("two", Get("/content/dam/d/a.fm"));
        Assert.Contains("\"fmDependents\":", Get("/content/dam/d/a.fm/jcr:content.json"));
        Assert.Contains("img/b.png", Get("/content/dam/d/a.fm/jcr:content.json"));
        Assert.DoesNotContain("jcr:lockOwner", Get("/content/dam/d/a.fm.json"));
        Assert.True(File.GetAttributes(a).HasFlag(FileAttributes.ReadOnly));
        Assert.Equal("png", Get("/content/dam/d/img/b.png"));
        Assert.Contains("versionlabel=\"v2\"", Versions(s, "/content/dam/d/a.fm"));
    }

    [Fact]
    public void EnsureExistMakesTheFoldersAndUploadSingleNodeStoresTheFile()
    {
        string s = SignIn("admin", "admin");
        string local = Local("admin", "/x.txt");
        File.WriteAllText(local, "x");
        connector.ClearRenterantData();
        connector.initExecutor();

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

        connector.addVersionLabel(s, "/content/dam/d/a.fm", "released", false);

        Assert.Contains("versionlabel=\"v1,released\"", Versions(s, "/content/dam/d/a.fm"));
    }

    [Fact]
    public void ANewFileWithAnInvalidNameIsRefusedWithTheMessage()
    {
        string s = SignIn("admin", "admin");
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

        Assert.Contains("/content/dam/d/my file.fm (invalid characters)", connector.GetMissingFileAlert());
        Assert.Null(Get("/content/dam/d/my%20file.fm"));
    }

    [Fact]
    public void AFileCheckedOutByAnotherUserIsReportedNotCheckedIn()
    {
        string admin = SignIn("admin", "admin");
        Checkin(admin, "admin", "v1", "/content/dam/d/a.fm", "one");
        string bob = SignIn("bob", "pw");
        Checkout(bob, "/content/dam/d/a.fm");

        Checkin(admin, "admin", "v2", "/content/dam/d/a.fm", "two");

        Assert.Contains(Local("admin", "/content/dam/d/a.fm"), connector.GetMissingFileAlert());
        Assert.Equal("one", Get("/content/dam/d/a.fm"));
        Assert.Contains("\"jcr:lockOwner\":\"bob\"", Get("/content/dam/d/a.fm.json"));
    }
}
