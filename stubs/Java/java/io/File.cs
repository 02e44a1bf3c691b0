// Stand-in for the Java class library: java.io.File, a path name with the file system queries and
// changes the parts call, handed to System.IO. As in Java on Linux, only '/' separates names.
using System.IO;

namespace java.io
{
	public partial class File : java.lang.Object
	{
		public static readonly string separator = Path.DirectorySeparatorChar.ToString();
		private static readonly System.Collections.Generic.List<string> deleteOnExitPaths = new System.Collections.Generic.List<string>();

		private readonly string path;

		public File(string pathname)
		{
			if (pathname == null)
			{
				throw new java.lang.NullPointerException();
			}
			path = Normalize(pathname);
		}

		public File(java.net.URI uri)
		{
			// Only absoluteness and the scheme are checked here; Java's File(URI) also throws
			// IllegalArgumentException for an opaque URI, for one with an authority, query or
			// fragment, or for an empty path.
			if (!uri.isAbsolute() || !"file".Equals(uri.getScheme(), global::System.StringComparison.OrdinalIgnoreCase))
			{
				throw new java.lang.IllegalArgumentException("URI is not absolute or its scheme is not \"file\"");
			}
			path = Normalize(uri.getPath());
		}

		// Java drops repeated and trailing separators: "/a//b/" is "/a/b".
		private static string Normalize(string p)
		{
			char sep = Path.DirectorySeparatorChar;
			while (p.Contains(sep.ToString() + sep))
			{
				p = p.Replace(sep.ToString() + sep, sep.ToString());
			}
			return p.Length > 1 && p[p.Length - 1] == sep ? p.Substring(0, p.Length - 1) : p;
		}

		public virtual string getPath()
		{
			return path;
		}

		public virtual string getName()
		{
			return path.Substring(path.LastIndexOf(Path.DirectorySeparatorChar) + 1);
		}

		public virtual string getParent()
		{
			int i = path.LastIndexOf(Path.DirectorySeparatorChar);
			return i < 0 || (i == 0 && path.Length == 1) ? null : path.Substring(0, i == 0 ? 1 : i);
		}

		public virtual File getParentFile()
		{
			string parent = getParent();
			return parent == null ? null : new File(parent);
		}

		public virtual bool isAbsolute()
		{
			return Path.IsPathRooted(path);
		}

		public virtual string getAbsolutePath()
		{
			return isAbsolute() ? path : Path.Combine(global::System.Environment.CurrentDirectory, path);
		}

		public virtual File getAbsoluteFile()
		{
			return new File(getAbsolutePath());
		}

		public virtual string getCanonicalPath()
		{
			// Path.GetFullPath only folds "." and ".." and leaves symbolic links as they are,
			// whereas Java's getCanonicalPath resolves them.
			return Path.GetFullPath(getAbsolutePath());
		}

		public virtual bool exists()
		{
			return global::System.IO.File.Exists(path) || Directory.Exists(path);
		}

		public virtual bool isFile()
		{
			return global::System.IO.File.Exists(path);
		}

		public virtual bool isDirectory()
		{
			return Directory.Exists(path);
		}

		public virtual long lastModified()
		{
			return exists() ? new global::System.DateTimeOffset(global::System.IO.File.GetLastWriteTimeUtc(path)).ToUnixTimeMilliseconds() : 0L;
		}

		public virtual bool createNewFile()
		{
			if (exists())
			{
				return false;
			}
			try
			{
				new FileStream(path, FileMode.CreateNew).Dispose();
				return true;
			}
			catch (global::System.Exception e) when (e is global::System.IO.IOException || e is global::System.UnauthorizedAccessException)
			{
				throw new IOException(e.Message);
			}
		}

		public virtual bool delete()
		{
			try
			{
				if (global::System.IO.File.Exists(path))
				{
					global::System.IO.File.Delete(path);
					return true;
				}
				if (Directory.Exists(path))
				{
					Directory.Delete(path);
					return true;
				}
			}
			catch (global::System.Exception e) when (e is global::System.IO.IOException || e is global::System.UnauthorizedAccessException)
			{
			}
			return false;
		}

		public virtual void deleteOnExit()
		{
			lock (deleteOnExitPaths)
			{
				if (deleteOnExitPaths.Count == 0)
				{
					// Paths are deleted in registration order, whereas Java deletes them in
					// reverse order, so a folder registered before its files is left in place.
					global::System.AppDomain.CurrentDomain.ProcessExit += (s, e) => deleteOnExitPaths.ForEach(p => new File(p).delete());
				}
				deleteOnExitPaths.Add(path);
			}
		}

		public virtual bool mkdir()
		{
			if (exists() || getParentFile() != null && !getParentFile().isDirectory())
			{
				return false;
			}
			return mkdirs();
		}

		public virtual bool mkdirs()
		{
			if (exists())
			{
				return false;
			}
			try
			{
				Directory.CreateDirectory(path);
				return true;
			}
			catch (global::System.Exception e) when (e is global::System.IO.IOException || e is global::System.UnauthorizedAccessException)
			{
				return false;
			}
		}

		public virtual bool renameTo(File dest)
		{
			try
			{
				if (Directory.Exists(path))
				{
					Directory.Move(path, dest.path);
				}
				else
				{
					// File.Move fails when dest already exists, giving false here, whereas Java on
					// Linux replaces the target.
					global::System.IO.File.Move(path, dest.path);
				}
				return true;
			}
			catch (global::System.Exception e) when (e is global::System.IO.IOException || e is global::System.UnauthorizedAccessException)
			{
				return false;
			}
		}

		public virtual bool setReadOnly()
		{
			return setWritable(false);
		}

		public virtual bool setWritable(bool writable)
		{
			if (!isFile())
			{
				return false;
			}
			FileAttributes attributes = global::System.IO.File.GetAttributes(path);
			global::System.IO.File.SetAttributes(path, writable ? attributes & ~FileAttributes.ReadOnly : attributes | FileAttributes.ReadOnly);
			return true;
		}

		// "file:" and the absolute path, folders ending in '/', as Java gives it.
		public virtual java.net.URI toURI()
		{
			string p = getAbsolutePath().Replace(Path.DirectorySeparatorChar, '/');
			if (!p.StartsWith("/"))
			{
				p = "/" + p;
			}
			if (isDirectory() && !p.EndsWith("/"))
			{
				p += "/";
			}
			return java.net.URI.FromFilePath(p);
		}

		public override bool equals(object obj)
		{
			return obj is File f && f.path == path;
		}

		public override int hashCode()
		{
			return java.lang.String.instancehelper_hashCode(path) ^ 1234321;
		}

		public override string toString()
		{
			return path;
		}
	}
}
