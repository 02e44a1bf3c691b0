// Stand-in for a SharePoint server, for part 002's connector: an HTTP server (HttpListener) that keeps
// one site in memory (document libraries with fields, documents with meta-info) and answers, with
// Basic authentication, the Webs service's WebUrlFromPageUrl, the SiteData service's GetURLSegments,
// the Lists service's GetList and UpdateList (SOAP), and FrontPage RPC "set document meta-info".
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml;

namespace Stubs.SharePoint
{
    public class SharePointServer : IDisposable
    {
        const string SoapNs = "http://schemas.microsoft.com/sharepoint/soap/";

        public class Field
        {
            public string Name, DisplayName, Type;
        }

        public class Document
        {
            public string Url;
            public int ItemId;
            public Dictionary<string, string> MetaInfo = new Dictionary<string, string>();
        }

        public class DocList
        {
            public Guid Id = Guid.NewGuid();
            public string Title;
            public int Version = 1;
            public List<Field> Fields = new List<Field>();
            public List<Document> Documents = new List<Document>();
        }

        readonly HttpListener m_listener = new HttpListener();
        readonly Guid m_webId = Guid.NewGuid();
        readonly string m_sitePath, m_user, m_password;
        public readonly string Host;
        public readonly List<DocList> Lists = new List<DocList>();

        /// <summary>The site lives at sitePath (e.g. "/sites/fm") of http://localhost:port.</summary>
        public SharePointServer(int port, string sitePath, string user, string password)
        {
            Host = "http://localhost:" + port;
            m_sitePath = "/" + sitePath.Trim('/');
            m_user = user;
            m_password = password;
            m_listener.Prefixes.Add(Host + "/");
        }

        public string SiteUrl { get { return Host + m_sitePath.TrimEnd('/'); } }

        public DocList AddList(string title)
        {
            DocList list = new DocList { Title = title };
            foreach (string[] f in new[] { new[] { "Title", "Text" }, new[] { "FileLeafRef", "File" }, new[] { "Modified", "DateTime" }, new[] { "Editor", "User" } })
            {
                list.Fields.Add(new Field { Name = f[0], DisplayName = f[0], Type = f[1] });
            }
            lock (Lists) Lists.Add(list);
            return list;
        }

        /// <summary>Adds a document to the library; returns its absolute URL.</summary>
        public string AddDocument(DocList list, string fileName)
        {
            Document doc = new Document { Url = m_sitePath.TrimEnd('/') + "/" + list.Title + "/" + fileName, ItemId = list.Documents.Count + 1 };
            lock (Lists) list.Documents.Add(doc);
            return Host + doc.Url;
        }

        /// <summary>The document at an absolute URL or server-relative path, or null.</summary>
        public Document FindDocument(string url, out DocList owner)
        {
            Uri uri;
            string path = Uri.TryCreate(url, UriKind.Absolute, out uri) ? Uri.UnescapeDataString(uri.AbsolutePath) : "/" + url.TrimStart('/');
            lock (Lists)
            {
                foreach (DocList list in Lists)
                {
                    foreach (Document doc in list.Documents)
                    {
                        if (string.Equals(doc.Url, path, StringComparison.OrdinalIgnoreCase))
                        {
                            owner = list;
                            return doc;
                        }
                    }
                }
            }
            owner = null;
            return null;
        }

        public void Start()
        {
            m_listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            m_listener.Close();
        }

        void Serve()
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = m_listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Handle(ctx);
                }
                catch (Exception e)
                {
                    Reply(ctx, 500, "text/plain", e.Message);
                }
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            if (!Authorized(ctx.Request.Headers["Authorization"]))
            {
                ctx.Response.AddHeader("WWW-Authenticate", "Basic realm=\"SharePoint\"");
                Reply(ctx, 401, "text/plain", "401 UNAUTHORIZED");
                return;
            }
            string path = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath);
            string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
            int vtiBin = path.IndexOf("/_vti_bin/", StringComparison.OrdinalIgnoreCase);
            string web = vtiBin < 0 ? null : "/" + path.Substring(0, vtiBin).Trim('/');
            string service = vtiBin < 0 ? null : path.Substring(vtiBin + 10).ToLowerInvariant();
            if (ctx.Request.HttpMethod != "POST" || web == null)
            {
                Reply(ctx, 404, "text/plain", "404 NOT FOUND");
            }
            else if (service == "_vti_aut/author.dll")
            {
                Reply(ctx, 200, "application/x-vermeer-rpc", Fprpc(HttpUtility.ParseQueryString(body)));
            }
            else if (service == "webs.asmx" || (web == m_sitePath && (service == "sitedata.asmx" || service == "lists.asmx")))
            {
                XmlDocument envelope = new XmlDocument();
                envelope.LoadXml(body);
                XmlElement call = (XmlElement)envelope.SelectSingleNode("/*[local-name()='Envelope']/*[local-name()='Body']/*");
                string result;
                try
                {
                    result = Soap(call);
                }
                catch (InvalidOperationException e)
                {
                    Reply(ctx, 500, "text/xml; charset=utf-8", Envelope("<soap:Fault><faultcode>soap:Server</faultcode><faultstring>" + SecurityElement.Escape(e.Message) + "</faultstring></soap:Fault>"));
                    return;
                }
                Reply(ctx, 200, "text/xml; charset=utf-8", Envelope("<" + call.LocalName + "Response xmlns=\"" + SoapNs + "\">" + result + "</" + call.LocalName + "Response>"));
            }
            else
            {
                Reply(ctx, 404, "text/plain", "404 NOT FOUND");
            }
        }

        bool Authorized(string header)
        {
            if (header == null || !header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            string pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim()));
            int colon = pair.IndexOf(':');
            string user = colon < 0 ? pair : pair.Substring(0, colon);
            user = user.Substring(user.LastIndexOf('\\') + 1);
            return colon >= 0 && user == m_user && pair.Substring(colon + 1) == m_password;
        }

        // Answers one SOAP call with the inner XML of its response element; a fault is thrown as
        // InvalidOperationException.
        string Soap(XmlElement call)
        {
            switch (call.LocalName)
            {
                case "WebUrlFromPageUrl":
                {
                    Uri page;
                    if (!Uri.TryCreate(Arg(call, "pageUrl"), UriKind.Absolute, out page))
                    {
                        throw new InvalidOperationException("The page URL is not valid.");
                    }
                    string path = Uri.UnescapeDataString(page.AbsolutePath);
                    if (m_sitePath != "/" && path != m_sitePath && !path.StartsWith(m_sitePath + "/", StringComparison.OrdinalIgnoreCase))
                    {
                        throw new InvalidOperationException("The page is not in a web of this server.");
                    }
                    return Elem("WebUrlFromPageUrlResult", SecurityElement.Escape(SiteUrl));
                }
                case "GetURLSegments":
                {
                    DocList list;
                    Document doc = FindDocument(Arg(call, "strURL"), out list);
                    return Elem("GetURLSegmentsResult", doc == null ? "false" : "true")
                        + (doc == null ? "" : Elem("strWebID", Braced(m_webId)) + Elem("strListID", Braced(list.Id)) + Elem("strItemID", doc.ItemId.ToString()));
                }
                case "GetList":
                    return Elem("GetListResult", ListXml(FindList(Arg(call, "listName"))));
                case "UpdateList":
                {
                    DocList list = FindList(Arg(call, "listName"));
                    string version = Arg(call, "listVersion");
                    StringBuilder results = new StringBuilder("<Results><NewFields>");
                    lock (Lists)
                    {
                        if (!string.IsNullOrEmpty(version) && version != list.Version.ToString())
                        {
                            throw new InvalidOperationException("Save conflict: the list was changed by another user.");
                        }
                        foreach (XmlElement method in call.SelectNodes("*[local-name()='newFields']//*[local-name()='Method']"))
                        {
                            XmlElement f = (XmlElement)method.SelectSingleNode("*[local-name()='Field']");
                            string display = f.GetAttribute("DisplayName");
                            Field field = new Field { Name = XmlConvert.EncodeLocalName(display), DisplayName = display, Type = f.GetAttribute("Type") };
                            bool taken = list.Fields.Exists(x => x.Name == field.Name);
                            if (!taken)
                            {
                                list.Fields.Add(field);
                                list.Version++;
                            }
                            results.Append("<Method ID=\"" + SecurityElement.Escape(method.GetAttribute("ID")) + "\"><ErrorCode>" + (taken ? "0x8107058a" : "0x00000000") + "</ErrorCode>"
                                + (taken ? "<ErrorText>A duplicate field name was found.</ErrorText>" : FieldXml(field)) + "</Method>");
                        }
                        results.Append("</NewFields><ListProperties ID=\"" + Braced(list.Id) + "\" Version=\"" + list.Version + "\" /></Results>");
                    }
                    return Elem("UpdateListResult", results.ToString());
                }
                default:
                    throw new InvalidOperationException("Unknown operation " + call.LocalName + ".");
            }
        }

        // FrontPage RPC: "set document meta-info" on a document given by its server-relative path.
        string Fprpc(System.Collections.Specialized.NameValueCollection form)
        {
            string method = form["method"] ?? "";
            DocList list;
            Document doc = FindDocument(form["document_name"] ?? "", out list);
            if (!method.StartsWith("set document meta-info"))
            {
                return RpcError(method, "Method not supported by this server.");
            }
            if (doc == null)
            {
                return RpcError(method, "The file \"" + form["document_name"] + "\" does not exist.");
            }
            string meta = (form["meta_info"] ?? "").Trim();
            List<string> parts = new List<string>();
            StringBuilder cur = new StringBuilder();
            for (int i = 1; i < meta.Length - 1; i++)
            {
                if (meta[i] == '\\' && i + 1 < meta.Length - 1)
                {
                    cur.Append(meta[++i]);
                }
                else if (meta[i] == ';')
                {
                    parts.Add(cur.ToString());
                    cur.Length = 0;
                }
                else
                {
                    cur.Append(meta[i]);
                }
            }
            parts.Add(cur.ToString());
            lock (Lists)
            {
                for (int i = 0; i + 1 < parts.Count; i += 2)
                {
                    int bar = parts[i + 1].IndexOf('|');
                    doc.MetaInfo[parts[i]] = parts[i + 1].Substring(bar + 1);
                }
            }
            return "<html><head><title>vermeer RPC packet</title></head>\n<body>\n<p>method=" + method + "\n<p>message=successfully set document meta-info\n</body>\n</html>\n";
        }

        static string RpcError(string method, string msg)
        {
            return "<html><head><title>vermeer RPC packet</title></head>\n<body>\n<p>method=" + method + "\n<p>status=\n<ul>\n<li>status=589826\n<li>osstatus=0\n<li>msg="
                + msg + "\n<li>osmsg=\n</ul>\n</body>\n</html>\n";
        }

        DocList FindList(string name)
        {
            lock (Lists)
            {
                foreach (DocList list in Lists)
                {
                    if (string.Equals(Braced(list.Id), "{" + (name ?? "").Trim('{', '}') + "}", StringComparison.OrdinalIgnoreCase)
                        || string.Equals(list.Title, name, StringComparison.OrdinalIgnoreCase))
                    {
                        return list;
                    }
                }
            }
            throw new InvalidOperationException("List does not exist.");
        }

        string ListXml(DocList list)
        {
            StringBuilder sb = new StringBuilder("<List ID=\"" + Braced(list.Id) + "\" Title=\"" + SecurityElement.Escape(list.Title) + "\" Version=\"" + list.Version
                + "\" RootFolder=\"" + SecurityElement.Escape(m_sitePath.TrimEnd('/') + "/" + list.Title) + "\"><Fields>");
            lock (Lists) list.Fields.ForEach(f => sb.Append(FieldXml(f)));
            return sb.Append("</Fields></List>").ToString();
        }

        static string FieldXml(Field f)
        {
            return "<Field Name=\"" + SecurityElement.Escape(f.Name) + "\" StaticName=\"" + SecurityElement.Escape(f.Name) + "\" DisplayName=\""
                + SecurityElement.Escape(f.DisplayName) + "\" Type=\"" + SecurityElement.Escape(f.Type) + "\" />";
        }

        static string Arg(XmlElement call, string name)
        {
            XmlNode n = call.SelectSingleNode("*[local-name()='" + name + "']");
            return n == null ? null : n.InnerText;
        }

        static string Elem(string name, string content)
        {
            return "<" + name + ">" + content + "</" + name + ">";
        }

        static string Braced(Guid id)
        {
            return id.ToString("B").ToUpperInvariant();
        }

        static string Envelope(string body)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" + body + "</soap:Body></soap:Envelope>";
        }

        static void Reply(HttpListenerContext ctx, int status, string type, string text)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = type;
            ctx.Response.ContentLength64 = data.Length;
            ctx.Response.OutputStream.Write(data, 0, data.Length);
            ctx.Response.Close();
        }

        /// <summary>
        /// SharePointServer port [sitePath user password [document ...]]: serves a site with one
        /// library, "Shared Documents", holding the named documents.
        /// </summary>
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            SharePointServer server = new SharePointServer(port, args.Length > 1 ? args[1] : "/sites/fm", args.Length > 2 ? args[2] : "user", args.Length > 3 ? args[3] : "secret");
            DocList library = server.AddList("Shared Documents");
            for (int i = 4; i < args.Length; i++)
            {
                Console.WriteLine(server.AddDocument(library, args[i]));
            }
            server.Start();
            Console.WriteLine("SharePoint stand-in serving " + server.SiteUrl);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
