using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using Xunit;
using Xunit.Abstractions;

[Collection("Part003")]
public class Part003CheckoutTests : IDisposable
{
    readonly ITestOutputHelper output;
    readonly string userArea = Path.Combine(Path.GetTempPath(), "p003-" + Guid.NewGuid());
    readonly CQServer server = CQServer.Start(0, "admin:admin", "bob:pw");
    readonly CQConnectorInterface connector = new CQConnectorInterface();
    string session;

    public Part003CheckoutTests(ITestOutputHelper output)
    {
        this.output = output;
        Environment.SetEnvironmentVariable("APPDATA", userArea);
        Environment.SetEnvironmentVariable("TEMP", userArea);
        Send("POST", "/content/dam/p", "jcr:primaryType=sling:Folder");
        foreach (string name in new[] { "a.dita", "b.dita", "c.dita" })
            Send("PUT", "/content/dam/p/" + name, "<topic>" + name + "</topic>");
        Send("POST", "/content/dam/p/a.dita/jcr:content", "fmDependents=b.dita");
        session = connector.CreateCRXSession("aem", server.Url, "admin", "admin", userArea, "crx.default", true, false, false);
    }

    public void Dispose()
    {
        server.Dispose();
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

    string Local(string path) => userArea + "\\aem" + path.Replace('/', '\\');

    [Fact]
    public void Explore()
    {
        server.PackageInstalled = false;
        session = connector.CreateCRXSession("aem", server.Url, "admin", "admin", userArea, "crx.default", true, false, false);
        connector.ClearRenterantData();
        connector.CQMarkNodeForOperation(session, "/content/dam/p/a.dita", false, true);
        connector.CQMarkNodeForOperation(session, "/content/dam/p/c.dita", false, false);
        bool ok = connector.CQCheckoutAndDownloadAllNodes(session, true);
        output.WriteLine("ok " + ok + " err " + connector.GetErrorMessage() + " missing " + connector.GetMissingFileAlert() + " internal " + connector.GetNodeInternalErrorStatus());
        output.WriteLine("new " + string.Join(",", CQConnectorInterface.GetNewNodeSetAsStringList()));
        foreach (string n in new[] { "a.dita", "b.dita", "c.dita" }) { string f = connector.CQNodeGetLocalFilePath(session, "/content/dam/p/" + n); output.WriteLine(f + " " + File.Exists(f) + " " + (File.Exists(f) ? File.ReadAllText(f) + " " + new FileInfo(f).IsReadOnly : "")); }
        foreach (string n in new[] { "a.dita", "b.dita", "c.dita" }) output.WriteLine(Send("GET", "/content/dam/p/" + n + ".json", null));
        output.WriteLine(Send("GET", "/home.infinity.json", null));
        File.WriteAllText(connector.CQNodeGetLocalFilePath(session, "/content/dam/p/c.dita"), "changed");
        File.SetLastWriteTime(connector.CQNodeGetLocalFilePath(session, "/content/dam/p/c.dita"), DateTime.Now.AddMinutes(1));
        connector.ClearRenterantData();
        connector.CQMarkNodeForOperation(session, "/content/dam/p/a.dita", false, true);
        connector.CQMarkNodeForOperation(session, "/content/dam/p/c.dita", false, false);
        ok = connector.CQCancelCheckoutAllNodes(session, true, true);
        output.WriteLine("cancel ok " + ok + " err " + connector.GetErrorMessage() + " missing " + connector.GetMissingFileAlert() + " internal " + connector.GetNodeInternalErrorStatus());
        foreach (string n in new[] { "a.dita", "b.dita", "c.dita" }) { string f = connector.CQNodeGetLocalFilePath(session, "/content/dam/p/" + n); output.WriteLine(f + " " + File.Exists(f) + " " + (File.Exists(f) ? File.ReadAllText(f) + " " + new FileInfo(f).IsReadOnly : "")); }
        foreach (string n in new[] { "a.dita", "b.dita", "c.dita" }) output.WriteLine(Send("GET", "/content/dam/p/" + n + ".json", null));
        output.WriteLine(Send("GET", "/home.infinity.json", null));
        connector.ClearRenterantData();
        ok = connector.CRXNodeCancelCheckout(session, "/content/dam/p/c.dita", true, false);
        output.WriteLine("cancel1 ok " + ok + " err " + connector.GetErrorMessage() + " missing " + connector.GetMissingFileAlert() + " internal " + connector.GetNodeInternalErrorStatus());
        foreach (string n in new[] { "a.dita", "b.dita", "c.dita" }) { string f = connector.CQNodeGetLocalFilePath(session, "/content/dam/p/" + n); output.WriteLine(f + " " + File.Exists(f) + " " + (File.Exists(f) ? File.ReadAllText(f) + " " + new FileInfo(f).IsReadOnly : "")); }
        output.WriteLine(Send("GET", "/content/dam/p/c.dita.json", null));
        output.WriteLine(Send("GET", "/home.infinity.json", null));
    }
}
