using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Xunit;

/// <summary>Issue 9: check out, download read-only and cancel, as a host calls them after CreateCRXSession.</summary>
[Collection("Part003")]
public class Part003CheckoutTests : IDisposable
{
    const string A = "/content/dam/p/a.dita", B = "/content/dam/p/b.dita", C = "/content/dam/p/c.dita", Locked = " is locked by someone else";
    readonly string userArea = Path.Combine(Path.GetTempPath(), "p003-" + Guid.NewGuid());
    readonly CQServer server = CQServer.Start(0, "admin:admin", "bob:pw");
    readonly CQConnectorInterface connector = new CQConnectorInterface();
    string session;

    public Part003CheckoutTests()
    {
        Environment.SetEnvironmentVariable("APPDATA", Path.Combine(Path.GetTempPath(), "p003-appdata"));
        Send("POST", "/content/dam/p", "jcr:primaryType=sling:Folder");
        foreach (string path in new[] { A, B, C })
            Send("PUT", path, "<topic>" + path + "</topic>");
        Send("POST", A + "/jcr:content", "fmDependents=b.dita");
    }

    public void Dispose()
    {
        server.Dispose();
        string prefix = (userArea + "\\aem").Replace('/', '\\');
        foreach (string f in Directory.GetFiles(Environment.CurrentDirectory).Where(f => Path.GetFileName(f).StartsWith(prefix)))
        {
            File.SetAttributes(f, FileAttributes.Normal);
            File.Delete(f);
        }
        Directory.Delete(userArea + "\\aem");
    }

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
        server.PackageInstalled = packageInstalled;
        session = connector.CreateCRXSession("aem", server.Url, "admin", "admin", userArea, "crx.default", false, false, false);
        connector.SetMaxThreads(4);
        connector.SetNodeIsLockedMsg(Locked);
    }

    /// <summary>The host protocol before each operation: clear the reentrant data, then mark the nodes.</summary>
    void Mark(bool readOnly, bool withDeps, params string[] paths)
    {
        connector.ClearRenterantData();
        foreach (string path in paths)
            connector.CQMarkNodeForOperation(session, path, readOnly, withDeps);
    }

    string Local(string path) => connector.CQNodeGetLocalFilePath(session, path);

    string LockOwner(string path) => System.Text.RegularExpressions.Regex.Match(Send("GET", path + ".json", null), "\"jcr:lockOwner\":\"([^\"]*)\"").Groups[1].Value;

    string Tokens()
    {
        try { return Send("GET", "/home/groups/everyone/fmPreference/admin.json", null); }
        catch (WebException) { return ""; }
    }

    void AssertLocalCopy(string path, string content, bool readOnly)
    {
        Assert.Equal(content ?? "<topic>" + path + "</topic>", File.ReadAllText(Local(path)));
        Assert.Equal(readOnly, new FileInfo(Local(path)).IsReadOnly);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void CheckOutTwoNodesWithADependent(bool packageInstalled)
    {
        Open(packageInstalled);
        Mark(false, true, A, C);
        Assert.True(connector.CQCheckoutAndDownloadAllNodes(session, true));

        Assert.Equal("", connector.GetErrorMessage());
        Assert.True(connector.IsMissingFileListEmpty());
        Assert.Equal("", connector.GetMissingFileAlert());
        Assert.True(connector.GetNodeInternalErrorStatus());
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
        Open(packageInstalled);
        Mark(false, true, A, C);
        Assert.True(connector.CQCheckoutAndDownloadAllNodes(session, true));
        File.WriteAllText(Local(A), "edited");
        File.WriteAllText(Local(C), "edited");

        connector.ClearRenterantData();
        Assert.True(connector.CRXNodeCancelCheckout(session, C, true, false));
        AssertLocalCopy(C, null, true);
        Assert.Equal("", LockOwner(C));
        Assert.Equal("admin", LockOwner(A));
        Assert.DoesNotContain(C, Tokens());

        Mark(false, true, A);
        Assert.True(connector.CQCancelCheckoutAllNodes(session, true, false));
        Assert.Equal("", LockOwner(A) + LockOwner(B));
        AssertLocalCopy(A, null, true);
        AssertLocalCopy(B, null, true);
        Assert.DoesNotContain("opaquelocktoken", Tokens());
    }

    [Fact]
    public void NodeLockedByAnotherUserIsRefused()
    {
        Send("POST", "/bin/fmdita/versioncontrol", "operation=lockfile&filePath=" + C, "bob:pw");
        Open(false);
        Mark(false, false, A, C);
        Assert.False(connector.CQCheckoutAndDownloadAllNodes(session, false));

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
        Send("POST", A + "/jcr:content", "fmDependents=b.dita&fmDependents=gone.dita");
        Open(false);
        Mark(readOnly, true, A);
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
        File.SetLastWriteTime(Local(C), DateTime.Now.AddMinutes(1));

        Mark(false, false, A, C);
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
