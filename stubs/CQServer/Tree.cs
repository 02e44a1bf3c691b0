// Stand-in for the CQ/CRX content server's repository: the in-memory node tree that CQServer answers
// from (nodes with properties, binary content, locks and version histories), and the compact JSON
// (Sling style, no spaces) the connector of part 003 parses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

/// <summary>A repository node. Property values are strings or lists of strings (multi-valued).</summary>
class Node
{
    public string Name;
    public Node Parent;
    public readonly List<Node> Kids = new List<Node>();
    public readonly Dictionary<string, object> Props = new Dictionary<string, object>();
    public byte[] Data;              // jcr:data of an nt:resource
    public string LockToken, LockOwner;
    public string Comment;           // comment of an nt:version

    public Node(string name, string type) { Name = name; Props["jcr:primaryType"] = type; }

    public string Type => Str("jcr:primaryType");
    public string Path => Parent == null ? "/" : (Parent.Parent == null ? "" : Parent.Path) + "/" + Name;
    public Node Kid(string name) => Kids.Find(k => k.Name == name);
    public string Str(string name) => Props.TryGetValue(name, out var v) ? v as string : null;

    public List<string> Values(string name)
    {
        if (!Props.TryGetValue(name, out var v)) return new List<string>();
        return v is List<string> l ? l : new List<string> { (string)v };
    }

    public bool Has(string mixin) => Values("jcr:mixinTypes").Contains(mixin);

    public Node Add(string name, string type)
    {
        var n = new Node(name, type) { Parent = this };
        Kids.Add(n);
        return n;
    }

    public IEnumerable<Node> Subtree()
    {
        yield return this;
        foreach (var k in Kids.ToList())
            foreach (var d in k.Subtree()) yield return d;
    }

    /// <summary>The node holding this file's bytes: itself (nt:resource), its jcr:content, or the
    /// original rendition of an asset (also inside a frozen version copy).</summary>
    public Node DataNode()
    {
        if (Data != null || Type == "nt:resource") return this;
        var c = Kid("jcr:content");
        if (c != null && (c.Data != null || c.Type == "nt:resource")) return c;
        return c?.Kid("renditions")?.Kid("original")?.DataNode();
    }

    /// <summary>Sling JSON of the node down to depth levels of children (-1: all).</summary>
    public JO Json(int depth)
    {
        var o = new JO();
        foreach (var p in Props) o.Add(p.Key, p.Value);
        if (LockOwner != null) { o.Add("jcr:lockOwner", LockOwner); o.Add("jcr:lockIsDeep", false); }
        if (Has("mix:versionable")) o.Add("jcr:isCheckedOut", LockOwner != null);
        if (Data != null) o.Add(":jcr:data", (long)Data.Length);
        if (depth != 0)
            foreach (var k in Kids) o.Add(k.Name, k.Json(depth - 1));
        return o;
    }

    public static string Now() =>
        DateTime.UtcNow.ToString("ddd MMM dd yyyy HH:mm:ss 'GMT+0000'", CultureInfo.InvariantCulture);
}

/// <summary>A JSON object that keeps its key order.</summary>
class JO : List<KeyValuePair<string, object>>
{
    public void Add(string key, object value) => Add(new KeyValuePair<string, object>(key, value));

    public static string Write(object v)
    {
        var sb = new StringBuilder();
        Write(sb, v);
        return sb.ToString();
    }

    static void Write(StringBuilder sb, object v)
    {
        switch (v)
        {
            case null: sb.Append("null"); break;
            case string s: Quote(sb, s); break;
            case bool b: sb.Append(b ? "true" : "false"); break;
            case int _: case long _: sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture)); break;
            case JO o:
                sb.Append('{');
                for (int i = 0; i < o.Count; i++)
                {
                    if (i > 0) sb.Append(',');
                    Quote(sb, o[i].Key);
                    sb.Append(':');
                    Write(sb, o[i].Value);
                }
                sb.Append('}');
                break;
            case IEnumerable e:
                sb.Append('[');
                bool first = true;
                foreach (var x in e)
                {
                    if (!first) sb.Append(',');
                    first = false;
                    Write(sb, x);
                }
                sb.Append(']');
                break;
            default: Quote(sb, v.ToString()); break;
        }
    }

    static void Quote(StringBuilder sb, string s)
    {
        sb.Append('"');
        foreach (char c in s)
        {
            if (c == '"' || c == '\\') sb.Append('\\').Append(c);
            else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
            else sb.Append(c);
        }
        sb.Append('"');
    }
}

/// <summary>The tree with the repository rules the server applies: paths, locks, versions.</summary>
class Tree
{
    public readonly Node Root = new Node("", "rep:root");
    public const string VersionStorage = "/jcr:system/jcr:versionStorage";

    public Tree()
    {
        // A CQ root answers sling:redirect, which the connector takes as "this is CQ".
        Root.Props["sling:resourceType"] = "sling:redirect";
        Root.Props["sling:target"] = "/index.html";
        Root.Props["jcr:mixinTypes"] = new List<string> { "rep:AccessControllable" };
    }

    public static string Uuid() => Guid.NewGuid().ToString();

    public Node Find(string path)
    {
        var n = Root;
        foreach (var s in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            if ((n = n.Kid(s)) == null) return null;
        return n;
    }

    /// <summary>Finds or creates the node at path; missing ancestors become nt:unstructured.</summary>
    public Node Make(string path, string type)
    {
        var n = Root;
        var segs = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < segs.Length; i++)
            n = n.Kid(segs[i]) ?? n.Add(segs[i], i == segs.Length - 1 ? type : "nt:unstructured");
        return n;
    }

    public static string ParentPath(string path)
    {
        int i = path.TrimEnd('/').LastIndexOf('/');
        return i <= 0 ? "/" : path.Substring(0, i);
    }

    /// <summary>Joins a relative path to a base folder and resolves "." and ".."; null when it
    /// climbs above the root.</summary>
    public static string Resolve(string baseFolder, string rel)
    {
        var parts = new List<string>();
        foreach (var s in ((rel.StartsWith("/") ? "" : baseFolder + "/") + rel).Split('/'))
        {
            if (s == "" || s == ".") continue;
            if (s != "..") parts.Add(s);
            else if (parts.Count == 0) return null;
            else parts.RemoveAt(parts.Count - 1);
        }
        return "/" + string.Join("/", parts);
    }

    /// <summary>The node (itself or an ancestor) locked by someone other than user, if any.</summary>
    public static Node LockedByOther(Node n, string user)
    {
        for (; n != null; n = n.Parent)
            if (n.LockOwner != null && n.LockOwner != user) return n;
        return null;
    }

    /// <summary>A new file node: a DAM asset whose original rendition holds the bytes.</summary>
    public static Node NewAsset(Node parent, string name, string user)
    {
        var a = parent.Add(name, "dam:Asset");
        a.Props["jcr:created"] = Node.Now();
        a.Props["jcr:createdBy"] = user;
        var c = a.Add("jcr:content", "dam:AssetContent");
        c.Add("metadata", "nt:unstructured");
        var o = c.Add("renditions", "nt:folder").Add("original", "nt:file");
        o.Props["jcr:created"] = Node.Now();
        o.Add("jcr:content", "nt:resource");
        return a;
    }

    /// <summary>Stores new bytes in a file node; false when the node holds no file.</summary>
    public static bool SetContent(Node n, byte[] data, string user)
    {
        var d = n.DataNode();
        if (d == null) return false;
        d.Data = data;
        d.Props["jcr:mimeType"] = Mime(n.Name);
        d.Props["jcr:lastModified"] = Node.Now();
        var c = n.Kid("jcr:content");
        if (c != null && c != d)
        {
            c.Props["jcr:lastModified"] = Node.Now();
            c.Props["jcr:lastModifiedBy"] = user;
            var m = c.Kid("metadata");
            if (m != null) m.Props["dc:format"] = Mime(n.Name);
        }
        return true;
    }

    static string Mime(string name)
    {
        switch (System.IO.Path.GetExtension(name).ToLowerInvariant())
        {
            case ".xml": case ".dita": case ".ditamap": case ".ditaval": return "application/xml";
            case ".txt": return "text/plain";
            case ".htm": case ".html": return "text/html";
            case ".pdf": return "application/pdf";
            case ".png": return "image/png";
            case ".gif": return "image/gif";
            case ".jpg": case ".jpeg": return "image/jpeg";
            case ".svg": return "image/svg+xml";
            default: return "application/octet-stream";
        }
    }

    public Node History(Node n) =>
        n.Str("jcr:versionHistory") is string h ? Find(VersionStorage + "/" + h) : null;

    /// <summary>Makes n versionable: a version history with its root version and label node.</summary>
    public Node EnsureVersionable(Node n)
    {
        var h = History(n);
        if (h != null) return h;
        if (!n.Has("mix:versionable"))
        {
            var mixins = n.Values("jcr:mixinTypes");
            mixins.Add("mix:versionable");
            n.Props["jcr:mixinTypes"] = mixins;
        }
        if (n.Str("jcr:uuid") == null) n.Props["jcr:uuid"] = Uuid();
        string hid = Uuid();
        h = Make(VersionStorage, "rep:versionStorage").Add(hid, "nt:versionHistory");
        h.Props["jcr:uuid"] = hid;
        h.Props["jcr:versionableUuid"] = n.Str("jcr:uuid");
        var root = NewVersion(h, "jcr:rootVersion");
        h.Add("jcr:versionLabels", "nt:versionLabels");
        n.Props["jcr:versionHistory"] = hid;
        n.Props["jcr:baseVersion"] = root.Str("jcr:uuid");
        n.Props["jcr:predecessors"] = new List<string> { root.Str("jcr:uuid") };
        return h;
    }

    static Node NewVersion(Node h, string name)
    {
        var v = h.Add(name, "nt:version");
        v.Props["jcr:uuid"] = Uuid();
        v.Props["jcr:created"] = Node.Now();
        return v;
    }

    /// <summary>Checks in a new version of n (1.0, 1.1, ...) holding a frozen copy of its subtree.</summary>
    public Node MakeVersion(Node n, string comment)
    {
        var h = EnsureVersionable(n);
        var v = NewVersion(h, "1." + Versions(h).Count());
        v.Comment = comment;
        v.Kids.Add(Freeze(n, "jcr:frozenNode", v));
        n.Props["jcr:baseVersion"] = v.Str("jcr:uuid");
        n.Props["jcr:predecessors"] = new List<string> { v.Str("jcr:uuid") };
        return v;
    }

    static Node Freeze(Node n, string name, Node parent)
    {
        var f = new Node(name, "nt:frozenNode") { Parent = parent, Data = n.Data };
        foreach (var p in n.Props)
        {
            string key = p.Key == "jcr:primaryType" ? "jcr:frozenPrimaryType"
                : p.Key == "jcr:mixinTypes" ? "jcr:frozenMixinTypes"
                : p.Key == "jcr:uuid" ? "jcr:frozenUuid" : p.Key;
            f.Props[key] = p.Value is List<string> l ? new List<string>(l) : p.Value;
        }
        foreach (var k in n.Kids) f.Kids.Add(Freeze(k, k.Name, f));
        return f;
    }

    public static IEnumerable<Node> Versions(Node h) =>
        h.Kids.Where(k => k.Name != "jcr:rootVersion" && k.Name != "jcr:versionLabels");

    public static List<string> Labels(Node h, Node v) =>
        h.Kid("jcr:versionLabels").Props.Where(p => p.Key != "jcr:primaryType" && Equals(p.Value, v.Str("jcr:uuid")))
            .Select(p => p.Key).ToList();

    /// <summary>Sets a label on version v of history h, moving it from any other version.</summary>
    public static void Label(Node h, Node v, string label) =>
        h.Kid("jcr:versionLabels").Props[label] = v.Str("jcr:uuid");

    public Node BaseVersion(Node n)
    {
        var h = History(n);
        return h?.Kids.Find(k => k.Str("jcr:uuid") == n.Str("jcr:baseVersion"));
    }

    /// <summary>Text a full-text search looks at: the name, string properties and content of the
    /// node and of its jcr:content subtree.</summary>
    public static string Text(Node n)
    {
        var sb = new StringBuilder(n.Name).Append('\n');
        var c = n.Kid("jcr:content");
        foreach (var x in c == null ? new[] { n } : new[] { n }.Concat(c.Subtree()))
        {
            foreach (var p in x.Props.Values)
                foreach (var s in p is List<string> l ? l : new List<string> { (string)p }) sb.Append(s).Append('\n');
            if (x.Data != null) sb.Append(Encoding.UTF8.GetString(x.Data)).Append('\n');
        }
        return sb.ToString();
    }

    public static bool IsFile(Node n) => n.Type == "dam:Asset" || n.Type == "nt:file";
}
