// Stand-in for the CQ/CRX content server that part 003's MyHttpClient talks to (see
// shared/cq-endpoints.md): an HttpListener server over an in-memory node tree (Tree.cs) answering
// sign-in, node JSON, Sling POST, PUT, DELETE, WebDAV LOCK/UNLOCK/LABEL, versions, the query
// builder, the lock and label servlet, the upload, dependents and review servlets, users and the
// package list. No persistence; it starts with an empty tree and its root.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

public class CQServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly Dictionary<string, string> users = new Dictionary<string, string>();
    readonly Dictionary<string, string> tokens = new Dictionary<string, string>();
    readonly Dictionary<string, Review> reviews = new Dictionary<string, Review>();
    readonly Tree tree = new Tree();
    readonly object gate = new object();
    int nextId;

    public int Port { get; }
    /// <summary>False makes it a CQ without the custom package: its servlets answer 404.</summary>
    public bool PackageInstalled { get; set; } = true;
    public string Url => "http://localhost:" + Port;

    /// <summary>A server on port (0: a free one) for the "user:password" pairs (admin:admin when none).</summary>
    public CQServer(int port, params string[] users)
    {
        Port = port != 0 ? port : FreePort();
        foreach (var u in users.Length > 0 ? users : new[] { "admin:admin" })
        {
            int i = u.IndexOf(':');
            this.users[i < 0 ? u : u.Substring(0, i)] = i < 0 ? "" : u.Substring(i + 1);
        }
        listener.Prefixes.Add("http://*:" + Port + "/");
    }

    /// <summary>Starts a server in this process and returns it; Stop or Dispose ends it.</summary>
    public static CQServer Start(int port, params string[] users)
    {
        var s = new CQServer(port, users);
        s.Start();
        return s;
    }

    public void Start()
    {
        listener.Start();
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); } catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        if (listener.IsListening) listener.Stop();
        listener.Close();
    }

    public void Dispose() => Stop();

    public static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>CQServer [port] [user:password ...]: 4502 and admin:admin by default.</summary>
    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 4502;
        using (var s = Start(port, args.Skip(1).ToArray()))
        {
            Console.WriteLine("CQ server stand-in on " + s.Url + " (users: " + string.Join(", ", s.users.Keys) + "); Ctrl+C stops it");
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (o, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
        }
    }

    class Review
    {
        public bool Started;
        public readonly List<Comment> Comments = new List<Comment>();
    }

    class Comment
    {
        public string Id, Author, Text, Created, Status = "open";
        public readonly List<Comment> Replies = new List<Comment>();
    }

    /// <summary>One request: decoded path, query and form fields (a bare name has a null value).</summary>
    class Req
    {
        public HttpListenerContext Ctx;
        public string Method, Path, User;
        public List<KeyValuePair<string, string>> Query, Form = new List<KeyValuePair<string, string>>();
        public Dictionary<string, (string File, byte[] Data)> Parts = new Dictionary<string, (string, byte[])>();
        public byte[] Body;

        public string this[string name] =>
            Query.Concat(Form).Where(p => p.Key == name).Select(p => p.Value).FirstOrDefault()
            ?? (Parts.TryGetValue(name, out var part) ? Encoding.UTF8.GetString(part.Data) : null);
    }

    /// <summary>%XX decoding into bytes read in enc; '+' is a space only in queries and forms.</summary>
    static string Decode(string s, bool plus, Encoding enc)
    {
        var bytes = new List<byte>();
        for (int i = 0; i < s.Length; i++)
        {
            if (s[i] == '%' && i + 2 < s.Length && Uri.IsHexDigit(s[i + 1]) && Uri.IsHexDigit(s[i + 2]))
            {
                bytes.Add(Convert.ToByte(s.Substring(i + 1, 2), 16));
                i += 2;
            }
            else if (s[i] == '+' && plus) bytes.Add((byte)' ');
            else bytes.AddRange(enc.GetBytes(s[i].ToString()));
        }
        return enc.GetString(bytes.ToArray());
    }

    static List<KeyValuePair<string, string>> ParseForm(string s, Encoding enc)
    {
        var list = new List<KeyValuePair<string, string>>();
        foreach (var f in s.Split('&'))
        {
            if (f.Length == 0) continue;
            int i = f.IndexOf('=');
            list.Add(new KeyValuePair<string, string>(Decode(i < 0 ? f : f.Substring(0, i), true, enc),
                i < 0 ? null : Decode(f.Substring(i + 1), true, enc)));
        }
        return list;
    }

    static Encoding Charset(string name)
    {
        try { return name == null ? null : Encoding.GetEncoding(name.Trim('"', ' ')); } catch (ArgumentException) { return null; }
    }

    Req Read(HttpListenerContext ctx)
    {
        var r = new Req { Ctx = ctx, Method = ctx.Request.HttpMethod };
        string raw = ctx.Request.RawUrl;
        if (raw.StartsWith("http://") || raw.StartsWith("https://")) raw = raw.Substring(raw.IndexOf('/', raw.IndexOf("//") + 2));
        int q = raw.IndexOf('?');
        r.Path = Decode(q < 0 ? raw : raw.Substring(0, q), false, Encoding.UTF8);
        r.Query = ParseForm(q < 0 ? "" : raw.Substring(q + 1), Encoding.UTF8);
        using (var ms = new MemoryStream())
        {
            ctx.Request.InputStream.CopyTo(ms);
            r.Body = ms.ToArray();
        }
        string type = ctx.Request.ContentType ?? "";
        var cs = Regex.Match(type, "charset=([^;]+)", RegexOptions.IgnoreCase);
        if (type.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
        {
            // Sling reads the form in the charset the request names, else the _charset_ field, else Latin-1.
            string text = Encoding.ASCII.GetString(r.Body);
            var field = Regex.Match("&" + text, "&_charset_=([^&]*)");
            var enc = Charset(cs.Success ? cs.Groups[1].Value : field.Success ? field.Groups[1].Value : null) ?? Encoding.GetEncoding("ISO-8859-1");
            r.Form = ParseForm(text, enc);
        }
        else if (type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
            ReadParts(r, Regex.Match(type, "boundary=\"?([^\";]+)").Groups[1].Value);
        return r;
    }

    static int IndexOf(byte[] data, byte[] what, int from)
    {
        for (int i = from; i <= data.Length - what.Length; i++)
        {
            int j = 0;
            while (j < what.Length && data[i + j] == what[j]) j++;
            if (j == what.Length) return i;
        }
        return -1;
    }

    static void ReadParts(Req r, string boundary)
    {
        var sep = Encoding.ASCII.GetBytes("--" + boundary);
        int at = IndexOf(r.Body, sep, 0);
        while (at >= 0)
        {
            int start = at + sep.Length + 2, next = IndexOf(r.Body, sep, start);
            if (next < 0) break;
            int head = IndexOf(r.Body, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
            if (head < 0 || head > next) break;
            string headers = Encoding.UTF8.GetString(r.Body, start, head - start);
            var name = Regex.Match(headers, "(?:^|;)\\s*name=\"?([^\";\\r\\n]*)", RegexOptions.Multiline);
            var file = Regex.Match(headers, "filename=\"?([^\";\\r\\n]*)");
            int len = Math.Max(0, next - 2 - (head + 4));
            var data = new byte[len];
            Array.Copy(r.Body, head + 4, data, 0, len);
            if (name.Success) r.Parts[name.Groups[1].Value] = (file.Success ? file.Groups[1].Value : null, data);
            at = next;
        }
    }

    string SignedIn(HttpListenerRequest r)
    {
        foreach (var c in (r.Headers["Cookie"] ?? "").Split(';'))
        {
            var kv = c.Trim().Split(new[] { '=' }, 2);
            if (kv.Length == 2 && kv[0] == "login-token" && tokens.TryGetValue(kv[1].Trim('"'), out var user)) return user;
        }
        string auth = r.Headers["Authorization"];
        if (auth != null && auth.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
        {
            var up = Encoding.UTF8.GetString(Convert.FromBase64String(auth.Substring(6).Trim())).Split(new[] { ':' }, 2);
            if (up.Length == 2 && users.TryGetValue(up[0], out var pw) && pw == up[1]) return up[0];
        }
        return null;
    }

    void Handle(HttpListenerContext ctx)
    {
        try
        {
            var r = Read(ctx);
            lock (gate)
            {
                if (r.Path == "/crx/de/j_security_check" && r.Method == "POST") { Login(r); return; }
                r.User = SignedIn(ctx.Request);
                if (r.User == null)
                {
                    ctx.Response.AddHeader("WWW-Authenticate", "Basic realm=\"Sling (Development)\"");
                    Send(r, 401, "Unauthorized");
                    return;
                }
                Route(r);
            }
        }
        catch (Exception e)
        {
            try { Send(new Req { Ctx = ctx, Method = "GET" }, 500, e.ToString(), "text/plain"); } catch (Exception) { }
        }
    }

    void Route(Req r)
    {
        // Under the WebDAV root only LOCK and UNLOCK are served here. Every other method,
        // PROPFIND, GET and PUT among them, answers 405, while the repository's WebDAV server
        // handles them.
        var dav = Regex.Match(r.Path, "^/crx/server/[^/]+/jcr:root(/.*)?$");
        if (dav.Success)
        {
            string path = dav.Groups[1].Success ? dav.Groups[1].Value : "/";
            if (r.Method == "LOCK") Lock(r, path);
            else if (r.Method == "UNLOCK") Unlock(r, path);
            else Send(r, 405, "Method not allowed");
            return;
        }
        if (!PackageInstalled && Regex.IsMatch(r.Path, "^/bin/(publishlistener|fmdita/versioncontrol|referencelistener)$"))
        {
            Send(r, 404, Status("error", "Not found: " + r.Path));
            return;
        }
        switch (r.Path)
        {
            case "/bin/publishlistener": Publish(r); return;
            case "/bin/fmdita/versioncontrol": VersionControl(r); return;
            case "/bin/querybuilder.json": Send(r, 200, JO.Write(Query(r))); return;
            case "/bin/security/authorizables.json": Authorizables(r); return;
            case "/crx/packmgr/service.jsp": Packages(r); return;
            case "/bin/referencelistener" when r.Method == "POST": Upload(r); return;
        }
        switch (r.Method)
        {
            case "GET": case "HEAD": Get(r); break;
            case "POST": Post(r); break;
            case "PUT": Put(r); break;
            case "DELETE": Delete(r); break;
            case "LABEL": Label(r); break;
            default: Send(r, 405, "Method not allowed", "text/plain"); break;
        }
    }

    static void Send(Req r, int status, string body, string type = "application/json;charset=utf-8") =>
        Send(r, status, body == null ? null : Encoding.UTF8.GetBytes(body), type);

    static void Send(Req r, int status, byte[] body, string type)
    {
        var res = r.Ctx.Response;
        res.StatusCode = status;
        if (body != null && status != 204)
        {
            res.ContentType = type;
            res.ContentLength64 = body.Length;
            if (r.Method != "HEAD") res.OutputStream.Write(body, 0, body.Length);
        }
        res.Close();
    }

    static string Status(string status, string message) => JO.Write(new JO { { "status", status }, { "message", message } });

    void Login(Req r)
    {
        string user = r["j_username"] ?? "", pw = r["j_password"] ?? "";
        if (!users.TryGetValue(user, out var known) || known != pw)
        {
            Send(r, 403, "Forbidden", "text/plain");
            return;
        }
        // Tokens here are random hex strings kept until the process ends and never expire, while
        // the server's login tokens expire after a set time.
        string token = Guid.NewGuid().ToString("N");
        tokens[token] = user;
        r.Ctx.Response.AddHeader("Set-Cookie", "login-token=" + token + "; Path=/; HttpOnly");
        Send(r, 200, "Authenticated", "text/plain");
    }

    /// <summary>Splits a Sling request path into the longest existing node and its selectors and extension.</summary>
    Node Resolve(string path, out string selectors, out string ext)
    {
        selectors = ext = "";
        var n = tree.Find(path);
        if (n != null) return n;
        int slash = path.LastIndexOf('/');
        // Dots are tried from the right and never left of the last slash, so the longest existing
        // node wins. A Sling suffix after the extension, as in "/a.html/x", is not recognized
        // here, and such a request finds no node and gets 404.
        for (int dot = path.LastIndexOf('.'); dot > slash; dot = path.LastIndexOf('.', dot - 1))
        {
            n = tree.Find(dot == slash + 1 && slash == 0 ? "/" : path.Substring(0, dot));
            if (n == null) continue;
            string rest = path.Substring(dot + 1);
            int last = rest.LastIndexOf('.');
            ext = last < 0 ? rest : rest.Substring(last + 1);
            selectors = last < 0 ? "" : rest.Substring(0, last);
            return n;
        }
        return null;
    }

    void Get(Req r)
    {
        var n = Resolve(r.Path, out var sel, out var ext);
        if (n == null) { Send(r, 404, Status("error", "Not found: " + r.Path)); return; }
        if (ext == "" && n.DataNode()?.Data is byte[] data)
            Send(r, 200, data, n.DataNode().Str("jcr:mimeType") ?? "application/octet-stream");
        else if (ext == "" || ext == "json" && sel == "")
            Send(r, 200, JO.Write(n.Json(0)));
        else if (ext == "json" && sel == "version")
            Send(r, 200, JO.Write(new JO { { "versions", VersionList(n) } }));
        else if (ext == "json" && Regex.IsMatch(sel, "^(tidy\\.)?(-?\\d+|infinity)$"))
        {
            string d = sel.Substring(sel.LastIndexOf('.') + 1);
            // Sling answers an .infinity.json that would exceed its result limit with 300 and a
            // list of shallower URLs. Here the whole subtree is always written.
            Send(r, 200, JO.Write(n.Json(d == "infinity" ? -1 : int.Parse(d))));
        }
        else Send(r, 404, Status("error", "No renderer for " + r.Path));
    }

    List<JO> VersionList(Node n)
    {
        var list = new List<JO>();
        var h = tree.History(n);
        if (h == null) return list;
        foreach (var v in Tree.Versions(h))
        {
            var o = new JO { { "version", v.Name }, { "id", v.Str("jcr:uuid") }, { "created", v.Str("jcr:created") } };
            if (v.Comment != null) o.Add("comment", v.Comment);
            o.Add("labels", Tree.Labels(h, v));
            var rend = v.Kid("jcr:frozenNode")?.Kid("jcr:content")?.Kid("renditions");
            if (rend != null) o.Add("renditionsPath", rend.Path);
            list.Add(o);
        }
        return list;
    }

    static readonly string[] Protected = { "jcr:uuid", "jcr:created", "jcr:createdBy", "jcr:baseVersion", "jcr:versionHistory",
        "jcr:predecessors", "jcr:isCheckedOut", "jcr:lockOwner", "jcr:lockIsDeep", "jcr:data", ":jcr:data" };

    /// <summary>Sling POST: creates the node if needed and sets the fields as properties; names may
    /// be relative ("./a", "a/b") or absolute; a field with no value removes the property.</summary>
    void Post(Req r)
    {
        string target = r.Path.Length > 1 ? r.Path.TrimEnd('/') : r.Path;
        var fields = new Dictionary<string, List<string>>();
        foreach (var f in r.Form)
        {
            // Every field starting with ':' is dropped, so Sling operations such as
            // :operation=delete, move, copy or import are not carried out here, and a POST only
            // creates or modifies. Fields with an '@' suffix, such as @TypeHint or @Delete, are
            // likewise ignored, whereas Sling applies them.
            if (f.Key.StartsWith(":") || f.Key.StartsWith("_charset_") || f.Key.Contains("@")) continue;
            string name = f.Key.StartsWith("/") ? f.Key : Tree.Resolve(target, f.Key);
            if (name == null || name == "/") continue;
            if (!fields.TryGetValue(name, out var vals)) fields[name] = vals = new List<string>();
            vals.Add(f.Value);
        }
        string TypeFor(string path) =>
            fields.TryGetValue(path.TrimEnd('/') + "/jcr:primaryType", out var t) ? t.FirstOrDefault(v => !string.IsNullOrEmpty(v)) : null;
        var all = new[] { target }.Concat(fields.Keys.Select(Tree.ParentPath));
        foreach (var p in all)
        {
            var locked = Tree.LockedByOther(Nearest(p), r.User);
            if (locked != null) { Send(r, 423, Status("error", locked.Path + " is locked by " + locked.LockOwner)); return; }
        }
        bool created = tree.Find(target) == null;
        var n = tree.Make(target, TypeFor(target) ?? "nt:unstructured");
        foreach (var f in fields)
        {
            string path = Tree.ParentPath(f.Key), prop = f.Key.Substring(f.Key.LastIndexOf('/') + 1);
            var node = tree.Find(path) ?? tree.Make(path, TypeFor(path) ?? "nt:unstructured");
            var vals = f.Value.Where(v => !string.IsNullOrEmpty(v)).ToList();
            if (Protected.Contains(prop)) continue;
            if (prop == "jcr:mixinTypes") Mixins(node, vals);
            else if (vals.Count == 0) { if (prop != "jcr:primaryType") node.Props.Remove(prop); }
            else if (vals.Count > 1 || f.Value.Count > 1 || node.Props.TryGetValue(prop, out var old) && old is List<string>)
                node.Props[prop] = vals;
            else node.Props[prop] = vals[0];
        }
        // Sling answers a POST with an HTML status page unless JSON is asked for, and its JSON
        // carries other fields. Here the answer is always this two-field JSON.
        Send(r, created ? 201 : 200, JO.Write(new JO { { "status", created ? "created" : "modified" }, { "path", n.Path } }));
    }

    Node Nearest(string path)
    {
        Node n;
        while ((n = tree.Find(path)) == null) path = Tree.ParentPath(path);
        return n;
    }

    /// <summary>Sets the mixins; becoming versionable starts a version history, and a node that already
    /// holds content gets its first version of it.</summary>
    void Mixins(Node n, List<string> mixins)
    {
        bool was = n.Has("mix:versionable");
        n.Props["jcr:mixinTypes"] = mixins.Concat(was ? new[] { "mix:versionable" } : new string[0]).Distinct().ToList();
        // In plain JCR, a node that has just become versionable has only its root version until a
        // checkin. Here a node that already holds content gets a real version at once.
        if (!was && n.Has("mix:versionable"))
        {
            tree.EnsureVersionable(n);
            if (n.DataNode()?.Data != null) tree.MakeVersion(n, null);
        }
    }

    /// <summary>Creates (as a DAM asset) or refreshes a file node; the parent must exist.</summary>
    Node StoreFile(Req r, string path, byte[] data, out bool created)
    {
        created = false;
        var n = tree.Find(path);
        var parent = n == null ? tree.Find(Tree.ParentPath(path)) : n;
        if (parent == null || path == "/") { Send(r, 409, Status("error", "No parent folder for " + path)); return null; }
        var locked = Tree.LockedByOther(parent, r.User);
        if (locked != null) { Send(r, 423, Status("error", locked.Path + " is locked by " + locked.LockOwner)); return null; }
        if (n == null)
        {
            n = Tree.NewAsset(parent, path.Substring(path.LastIndexOf('/') + 1), r.User);
            created = true;
        }
        if (!Tree.SetContent(n, data, r.User)) { Send(r, 409, Status("error", path + " is not a file")); return null; }
        return n;
    }

    void Put(Req r)
    {
        var n = StoreFile(r, r.Path, r.Body, out bool created);
        if (n == null) return;
        if (n.Has("mix:versionable")) tree.MakeVersion(n, null);
        Send(r, created ? 201 : 200, JO.Write(new JO { { "status", created ? "created" : "modified" }, { "path", n.Path } }));
    }

    /// <summary>The custom upload: multipart comment, operation=postdita, createrev, path, file.</summary>
    void Upload(Req r)
    {
        string path = r["path"];
        if (r["operation"] != "postdita" || string.IsNullOrEmpty(path) || !r.Parts.TryGetValue("file", out var file))
        {
            Send(r, 400, Status("error", "Expected operation=postdita with a path and a file"));
            return;
        }
        var n = StoreFile(r, path, file.Data, out _);
        if (n == null) return;
        Node v = null;
        if (r["createrev"] == "true" || n.Has("mix:versionable")) v = tree.MakeVersion(n, r["comment"]);
        Send(r, 200, JO.Write(new JO { { "status", "success" }, { "path", n.Path }, { "version", v?.Name } }));
    }

    void Delete(Req r)
    {
        var n = tree.Find(r.Path);
        if (n == null) { Send(r, 404, Status("error", "Not found: " + r.Path)); return; }
        if (n.Parent == null) { Send(r, 409, Status("error", "The root cannot be deleted")); return; }
        var locked = Tree.LockedByOther(n, r.User) ?? n.Subtree().FirstOrDefault(d => d.LockOwner != null && d.LockOwner != r.User);
        if (locked != null) { Send(r, 423, Status("error", locked.Path + " is locked by " + locked.LockOwner)); return; }
        string path = n.Path;
        n.Parent.Kids.Remove(n);
        foreach (var k in reviews.Keys.Where(k => k == path || k.StartsWith(path + "/")).ToList()) reviews.Remove(k);
        Send(r, 200, JO.Write(new JO { { "status", "deleted" }, { "path", path } }));
    }

    void Lock(Req r, string path)
    {
        var n = tree.Find(path);
        if (n == null) { Send(r, 404, "Not found", "text/plain"); return; }
        var locked = Tree.LockedByOther(n, r.User);
        if (locked != null) { Send(r, 423, "Locked by " + locked.LockOwner, "text/plain"); return; }
        // A second LOCK on a node that is already locked, even by its owner, gets the same token
        // back here. WebDAV answers 423 to a LOCK on an exclusively locked resource unless the
        // request is a refresh carrying the token. The Depth and Timeout headers are ignored, and
        // the answer always states depth 0 and an infinite timeout.
        if (n.LockToken == null) { n.LockToken = "opaquelocktoken:" + Tree.Uuid(); n.LockOwner = r.User; }
        r.Ctx.Response.AddHeader("Lock-Token", "<" + n.LockToken + ">");
        Send(r, 200, "<?xml version=\"1.0\" encoding=\"UTF-8\"?><D:prop xmlns:D=\"DAV:\"><D:lockdiscovery><D:activelock>"
            + "<D:locktype><D:write/></D:locktype><D:lockscope><D:exclusive/></D:lockscope><D:depth>0</D:depth>"
            + "<D:owner>" + Esc(r.User) + "</D:owner><D:timeout>Infinite</D:timeout><D:locktoken><D:href>" + n.LockToken
            + "</D:href></D:locktoken></D:activelock></D:lockdiscovery></D:prop>", "text/xml; charset=utf-8");
    }

    static string Esc(string s) => System.Security.SecurityElement.Escape(s);

    void Unlock(Req r, string path)
    {
        var n = tree.Find(path);
        string token = (r.Ctx.Request.Headers["Lock-Token"] ?? "").Trim().Trim('<', '>');
        if (n == null) Send(r, 404, "Not found", "text/plain");
        else if (n.LockToken == null) Send(r, 409, "Not locked", "text/plain");
        else if (n.LockToken != token) Send(r, 412, "Lock token does not match", "text/plain");
        else
        {
            n.LockToken = n.LockOwner = null;
            Send(r, 204, (byte[])null, null);
        }
    }

    /// <summary>WebDAV LABEL on a version node, or on a versionable node (its base version).</summary>
    void Label(Req r)
    {
        var n = tree.Find(r.Path);
        if (n == null) { Send(r, 404, "Not found", "text/plain"); return; }
        var v = n.Type == "nt:version" ? n : tree.BaseVersion(n);
        string body = Encoding.UTF8.GetString(r.Body);
        var label = Regex.Match(body, "label-name>([^<]*)<");
        if (v == null) { Send(r, 409, "No version to label", "text/plain"); return; }
        if (!label.Success || label.Groups[1].Value.Trim() == "") { Send(r, 400, "No label-name", "text/plain"); return; }
        string name = WebUtility.HtmlDecode(label.Groups[1].Value.Trim());
        if (Regex.IsMatch(body, "<[^>]*remove")) v.Parent.Kid("jcr:versionLabels").Props.Remove(name);
        else Tree.Label(v.Parent, v, name);
        if (n.LockToken != null) r.Ctx.Response.AddHeader("Lock-Token", "<" + n.LockToken + ">");
        Send(r, 200, "Labelled " + v.Path + " " + name, "text/plain");
    }

    /// <summary>The lock and label servlet: lockstatus, lockfile, unlockfile, setVersionLabel.</summary>
    void VersionControl(Req r)
    {
        string op = r["operation"], path = r["filePath"] ?? r["files"];
        var n = path == null ? null : tree.Find(path);
        if (op == "lockstatus")
        {
            if (n == null) { Send(r, 200, Status("error", "Not found: " + path)); return; }
            Send(r, 200, JO.Write(new JO { { "path", n.Path }, { "status", n.LockOwner != null ? "locked" : "unlocked" },
                { "currentuser", r.User }, { "isOwner", (n.LockOwner == r.User).ToString().ToLowerInvariant() }, { "owner", n.LockOwner ?? "" } }));
            return;
        }
        if (op != "lockfile" && op != "unlockfile" && op != "setVersionLabel") { Send(r, 400, Status("error", "Unknown operation " + op)); return; }
        if (n == null) { Send(r, 404, Status("error", "Not found: " + path)); return; }
        var locked = Tree.LockedByOther(n, r.User);
        if (op == "setVersionLabel")
        {
            var v = tree.BaseVersion(n);
            string label = r["label"];
            if (v == null) Send(r, 409, Status("error", path + " has no version"));
            else if (string.IsNullOrWhiteSpace(label)) Send(r, 400, Status("error", "No label"));
            else
            {
                Tree.Label(v.Parent, v, label.Trim());
                Send(r, 200, Status("success", "Label " + label.Trim() + " set on " + v.Name));
            }
        }
        else if (locked != null) Send(r, 423, Status("error", path + " is locked by " + locked.LockOwner));
        else if (op == "lockfile")
        {
            if (n.LockToken == null) { n.LockToken = "opaquelocktoken:" + Tree.Uuid(); n.LockOwner = r.User; }
            Send(r, 200, JO.Write(new JO { { "status", "locked" }, { "owner", r.User } }));
        }
        else
        {
            n.LockToken = n.LockOwner = null;
            Send(r, 200, JO.Write(new JO { { "status", "unlocked" }, { "owner", "" } }));
        }
    }

    /// <summary>Query builder: path, type, fulltext, orderby=path, p.limit, p.offset; hits carry jcr:path.</summary>
    JO Query(Req r)
    {
        var hits = Search(r["path"] ?? "/", n => (r["type"] == null || n.Type == r["type"]) && Matches(n, r["fulltext"])).ToList();
        // Only orderby=path sorts. Any other orderby is ignored and the hits stay in the order
        // Below walks the tree, while the query builder sorts by the named property.
        if (r["orderby"] == "path") hits = hits.OrderBy(n => n.Path, StringComparer.Ordinal).ToList();
        int offset = int.TryParse(r["p.offset"], out var o) ? o : 0, limit = int.TryParse(r["p.limit"], out var l) ? l : 10;
        var page = hits.Skip(offset).Take(limit < 0 ? int.MaxValue : limit).Select(n =>
        {
            var j = new JO { { "jcr:path", n.Path } };
            j.AddRange(n.Json(0));
            return j;
        }).ToList();
        return new JO { { "success", true }, { "results", (long)page.Count }, { "total", (long)hits.Count },
            { "more", offset + page.Count < hits.Count }, { "offset", (long)offset }, { "hits", page } };
    }

    /// <summary>Nodes under path (not path itself), jcr:content subtrees and the version storage aside.</summary>
    IEnumerable<Node> Search(string path, Func<Node, bool> match)
    {
        var top = tree.Find(path);
        if (top == null) return new Node[0];
        bool inSystem = top.Path.StartsWith("/jcr:system");
        return Below(top).Where(n => (inSystem || !n.Path.StartsWith("/jcr:system")) && match(n));
    }

    static IEnumerable<Node> Below(Node n) =>
        n.Kids.Where(k => k.Name != "jcr:content").SelectMany(k => new[] { k }.Concat(Below(k)));

    static bool Matches(Node n, string text)
    {
        if (string.IsNullOrWhiteSpace(text)) return true;
        string all = Tree.Text(n);
        // JCR full-text syntax has quoted phrases, OR and '-' exclusion. Here quotes and '*'
        // become spaces, and every remaining word, '-x' and 'OR' included, must appear as a
        // case-insensitive substring of the node's text. For example, "release notes" in quotes
        // needs both "release" and "notes" somewhere, in any order.
        return text.Replace("*", " ").Replace("\"", " ").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
            .All(t => all.IndexOf(t, StringComparison.OrdinalIgnoreCase) >= 0);
    }

    void Authorizables(Req r)
    {
        string filter = r["filter"] ?? "";
        // The real servlet lists groups as well as users. Here only the configured users appear,
        // each typed user, with a home path built from the first letter of its id and the id
        // itself.
        var list = users.Keys.Where(u => u.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0)
            .OrderBy(u => u == filter ? 0 : 1).Select(u => new JO { { "id", u }, { "principal", u }, { "name", u },
                { "type", "user" }, { "home", "/home/users/" + u.Substring(0, 1).ToLowerInvariant() + "/" + u } }).ToList();
        Send(r, 200, JO.Write(new JO { { "authorizables", list }, { "total", (long)list.Count } }));
    }

    void Packages(Req r)
    {
        // The package manager's service also answers other commands, such as upload, install and
        // build, and lists every installed package. Here only cmd=ls works, and it lists this
        // server's one package or nothing.
        if (r["cmd"] != "ls") { Send(r, 400, "Unknown cmd", "text/plain"); return; }
        // The servlets of this stand-in count as one package; it has a neutral group of its own.
        Send(r, 200, "<?xml version=\"1.0\" encoding=\"utf-8\"?><crx version=\"stand-in\" user=\"" + Esc(r.User)
            + "\" workspace=\"crx.default\"><request><param name=\"cmd\" value=\"ls\"/></request><response><data><packages>"
            + (PackageInstalled ? "<package><group>stand-in</group><name>cqserver</name><version>1.0</version><downloadName>cqserver-1.0.zip</downloadName></package>" : "")
            + "</packages></data><status code=\"200\">ok</status></response></crx>", "text/xml;charset=utf-8");
    }

    /// <summary>The publish listener: its presence (no operation), dependents visits, search and review comments.</summary>
    void Publish(Req r)
    {
        string op = r["operation"] ?? r[":operation"];
        if (op == null) { Send(r, 200, Status("ok", "publish listener")); return; }
        switch (op)
        {
            case "visit": Visit(r); return;
            case "SEARCH_EX":
                string text = r["text"], attr = r["attrname"], value = r["attrvalue"] ?? "";
                var found = Search(r["path"] ?? "/", n => Tree.IsFile(n) && (attr == null ? Matches(n, text) : HasValue(n, attr, value)));
                Send(r, 200, JO.Write(found.Select(n => n.Path).OrderBy(p => p, StringComparer.Ordinal).ToList()));
                return;
            case "REVIEWSTATUS":
                var topics = Regex.Matches(r["topics"] ?? "", "\"((?:[^\"\\\\]|\\\\.)*)\"").Cast<Match>().Select(m => m.Groups[1].Value);
                Send(r, 200, JO.Write(topics.Select(t => reviews.TryGetValue(t, out var rv) && rv.Started ? 1L : 0L).ToList()));
                return;
        }
        string source = r["source"];
        var node = source == null ? null : tree.Find(source);
        if (node == null) { Send(r, 404, Status("error", "Not found: " + source)); return; }
        if (!reviews.TryGetValue(node.Path, out var review)) reviews[node.Path] = review = new Review();
        var comment = review.Comments.Find(c => c.Id == r["commentId"]);
        switch (op)
        {
            case "REVIEW":
                review.Started = true;
                Send(r, 200, Status("success", "Review started on " + node.Path));
                return;
            case "COMMENTS":
                Send(r, 200, JO.Write(new JO { { "source", node.Path }, { "underReview", review.Started }, { "comments", review.Comments.Select(c =>
                    new JO { { "id", c.Id }, { "author", c.Author }, { "comment", c.Text }, { "created", c.Created }, { "status", c.Status },
                        { "replies", c.Replies.Select(x => new JO { { "id", x.Id }, { "author", x.Author }, { "reply", x.Text }, { "created", x.Created } }).ToList() } }).ToList() } }));
                return;
            case "ADDCOMMENT" when !string.IsNullOrEmpty(r["comment"]):
                var added = new Comment { Id = "c" + ++nextId, Author = r.User, Text = r["comment"], Created = Node.Now() };
                review.Comments.Add(added);
                Send(r, 200, JO.Write(new JO { { "status", "success" }, { "commentId", added.Id } }));
                return;
            case "ADDREPLY" when comment != null && !string.IsNullOrEmpty(r["reply"]):
                comment.Replies.Add(new Comment { Id = "r" + ++nextId, Author = r.User, Text = r["reply"], Created = Node.Now() });
                Send(r, 200, Status("success", "Reply added to " + comment.Id));
                return;
            case "COMMENTSTATUSCHANGE" when comment != null && !string.IsNullOrEmpty(r["status"]):
                comment.Status = r["status"];
                Send(r, 200, Status("success", comment.Id + " is " + comment.Status));
                return;
            case "ADDREPLY": case "COMMENTSTATUSCHANGE":
                Send(r, comment == null ? 404 : 400, Status("error", comment == null ? "No comment " + r["commentId"] : "Missing value"));
                return;
        }
        Send(r, 400, Status("error", "Unknown or incomplete operation " + op));
    }

    static bool HasValue(Node n, string attr, string value)
    {
        var c = n.Kid("jcr:content");
        return new[] { n, c, c?.Kid("metadata") }.Where(x => x != null)
            .Any(x => x.Values(attr).Any(v => string.Equals(v, value, StringComparison.OrdinalIgnoreCase)));
    }

    /// <summary>Visit from root along the dependents property (on the node's jcr:content or on the node,
    /// paths relative to the node's folder): bfs walks all levels, DIRECTNONKEYEDREFS one.</summary>
    void Visit(Req r)
    {
        string root = r["root"] ?? "";
        var paths = new List<string>();
        var missing = new List<string>();
        var start = tree.Find(root);
        if (start == null) missing.Add(root);
        else
        {
            bool all = r["traverse"] == "bfs";
            var seen = new HashSet<string> { start.Path };
            var queue = new Queue<Node>();
            queue.Enqueue(start);
            paths.Add(start.Path);
            while (queue.Count > 0)
            {
                var n = queue.Dequeue();
                var deps = n.Kid("jcr:content")?.Values("fmDependents").Concat(n.Values("fmDependents")) ?? n.Values("fmDependents");
                foreach (var d in deps.Where(d => d.Trim() != ""))
                {
                    string p = Tree.Resolve(Tree.ParentPath(n.Path), d.Trim()) ?? d.Trim();
                    if (!seen.Add(p)) continue;
                    var dn = tree.Find(p);
                    if (dn == null) { missing.Add(p); continue; }
                    paths.Add(p);
                    if (all) queue.Enqueue(dn);
                }
            }
        }
        Send(r, 200, JO.Write(new JO { { "paths", paths }, { "missing", missing } }));
    }
}
