// Stand-in for Apache HttpClient 4 (org.apache.http.entity, org.apache.http.entity.mime): the request
// bodies part 003 sends, each turned into System.Net.Http content when the request goes out.
using System.Net.Http;
using System.Text;

namespace org.apache.http.entity
{
	public abstract class AbstractHttpEntity : java.lang.Object, HttpEntity
	{
		protected string contentType;

		public virtual void setContentType(string ctString)
		{
			contentType = ctString;
		}

		public abstract java.io.InputStream getContent();

		/// <summary>Fresh content for one send; Content-Type set only when the entity has one.</summary>
		internal HttpContent ToContent()
		{
			HttpContent content = CreateContent();
			if (contentType != null)
			{
				content.Headers.Remove("Content-Type");
				content.Headers.TryAddWithoutValidation("Content-Type", contentType);
			}
			return content;
		}

		internal abstract HttpContent CreateContent();

		/// <summary>Java's canonical upper-case name for a charset name ("utf-8" gives "UTF-8").</summary>
		internal static string CharsetName(string charset)
		{
			return charset.ToUpperInvariant();
		}
	}

	public class StringEntity : AbstractHttpEntity
	{
		private readonly byte[] bytes;

		/// <summary>The text in the given charset, as "text/plain; charset=...".</summary>
		public StringEntity(string @string, string charset) : this(@string, "text/plain", charset)
		{
		}

		internal StringEntity(string @string, string mimeType, string charset)
		{
			bytes = Encoding.GetEncoding(charset).GetBytes(@string);
			contentType = mimeType + "; charset=" + CharsetName(charset);
		}

		internal StringEntity(string @string, string mimeType, Encoding encoding)
		{
			bytes = encoding.GetBytes(@string);
			contentType = mimeType;
		}

		public override java.io.InputStream getContent()
		{
			return new org.apache.http.impl.client.ContentInputStream(bytes);
		}

		internal override HttpContent CreateContent()
		{
			return new ByteArrayContent(bytes);
		}
	}

	/// <summary>A file's bytes, streamed from disk when sent; no content type unless one is set.</summary>
	public class FileEntity : AbstractHttpEntity
	{
		private readonly java.io.File file;

		public FileEntity(java.io.File file)
		{
			this.file = file;
		}

		public override java.io.InputStream getContent()
		{
			return new java.io.FileInputStream(file);
		}

		internal override HttpContent CreateContent()
		{
			try
			{
				return new StreamContent(global::System.IO.File.OpenRead(file.getPath()));
			}
			catch (global::System.IO.IOException ex)
			{
				throw new java.io.FileNotFoundException(file.getPath() + " (" + ex.Message + ")");
			}
		}
	}
}

namespace org.apache.http.entity.mime
{
	using org.apache.http.entity.mime.content;

	/// <summary>A multipart/form-data body of named parts, in the order they were added.</summary>
	public class MultipartEntity : global::org.apache.http.entity.AbstractHttpEntity
	{
		private readonly global::System.Collections.Generic.List<global::System.Tuple<string, ContentBody>> parts = new global::System.Collections.Generic.List<global::System.Tuple<string, ContentBody>>();
		private readonly string boundary = global::System.Guid.NewGuid().ToString("N");

		public MultipartEntity()
		{
			contentType = "multipart/form-data; boundary=" + boundary;
		}

		public virtual void addPart(string name, ContentBody contentBody)
		{
			parts.Add(global::System.Tuple.Create(name, contentBody));
		}

		public override java.io.InputStream getContent()
		{
			return new org.apache.http.impl.client.ContentInputStream(CreateContent().ReadAsByteArrayAsync().Result);
		}

		internal override HttpContent CreateContent()
		{
			MultipartContent multipart = new MultipartContent("form-data", boundary);
			foreach (global::System.Tuple<string, ContentBody> part in parts)
			{
				HttpContent content = part.Item2.ToContent();
				string fileName = part.Item2.getFilename();
				content.Headers.TryAddWithoutValidation("Content-Disposition", "form-data; name=\"" + part.Item1 + "\"" + (fileName == null ? "" : "; filename=\"" + fileName + "\""));
				multipart.Add(content);
			}
			return multipart;
		}
	}
}

namespace org.apache.http.entity.mime.content
{
	public abstract class ContentBody : java.lang.Object
	{
		/// <summary>The file name sent in the part's Content-Disposition, or null.</summary>
		public virtual string getFilename()
		{
			return null;
		}

		internal abstract HttpContent ToContent();
	}

	/// <summary>Text as "text/plain" in US-ASCII, or in the charset given.</summary>
	public class StringBody : ContentBody
	{
		private readonly string text;

		private readonly string charset = "US-ASCII";

		public StringBody(string text)
		{
			this.text = text;
		}

		public StringBody(string text, java.nio.charset.Charset charset) : this(text)
		{
			this.charset = charset.name();
		}

		internal override HttpContent ToContent()
		{
			ByteArrayContent content = new ByteArrayContent(Encoding.GetEncoding(charset).GetBytes(text));
			content.Headers.TryAddWithoutValidation("Content-Type", "text/plain; charset=" + charset);
			return content;
		}
	}

	/// <summary>A file's bytes as "application/octet-stream", named after the file.</summary>
	public class FileBody : ContentBody
	{
		private readonly java.io.File file;

		public FileBody(java.io.File file)
		{
			this.file = file;
		}

		public override string getFilename()
		{
			return file.getName();
		}

		internal override HttpContent ToContent()
		{
			StreamContent content = new StreamContent(global::System.IO.File.OpenRead(file.getPath()));
			content.Headers.TryAddWithoutValidation("Content-Type", "application/octet-stream");
			return content;
		}
	}
}
