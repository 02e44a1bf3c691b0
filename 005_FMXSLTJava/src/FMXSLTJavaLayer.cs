/*
 * A single process-wide FMXSLTJavaLayer forwards parser and transform callbacks to one optional
 * IFMXSLTJavaHandler. Every forwarding method does nothing, or returns null for ResolveEntity,
 * while no handler is set. A caller registers the handler with SetFMXSLTJavaHandler before
 * starting a transform. Transforming and choosing a transformer class are passed on to the
 * FMJAXPInvoker singleton, and SetClassPath rewrites the JVM's java.class.path property.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Versioning;
using IKVM.Attributes;
using IKVM.Runtime;
using FMXSLTJava;
using sharpen.renamed;

#pragma warning disable 109

public class FMXSLTJavaLayer : java.lang.Object
{
	public static FMXSLTJavaLayer GetInstance()
	{
		// Created lazily on the first call; later calls return the same object.
		if (FMXSLTJavaLayer.m_fmXSLTJavaLayer == null)
		{
			FMXSLTJavaLayer.m_fmXSLTJavaLayer = new FMXSLTJavaLayer();
		}
		return FMXSLTJavaLayer.m_fmXSLTJavaLayer;
	}

	public virtual void FatalError(string message, string publicId, string systemId, int lineNumber, int columnNumber)
	{
		if (this.m_fmXSLTJavaHandler != null)
		{
			this.m_fmXSLTJavaHandler.FatalError(message, publicId, systemId, lineNumber, columnNumber);
		}
	}

	public virtual void Message(string message)
	{
		if (this.m_fmXSLTJavaHandler != null)
		{
			this.m_fmXSLTJavaHandler.Message(message);
		}
	}

	public virtual void Warning(string message, string publicId, string systemId, int lineNumber, int columnNumber)
	{
		if (this.m_fmXSLTJavaHandler != null)
		{
			this.m_fmXSLTJavaHandler.Warning(message, publicId, systemId, lineNumber, columnNumber);
		}
	}

	public virtual void Error(string message, string publicId, string systemId, int lineNumber, int columnNumber)
	{
		if (this.m_fmXSLTJavaHandler != null)
		{
			this.m_fmXSLTJavaHandler.Error(message, publicId, systemId, lineNumber, columnNumber);
		}
	}

	public virtual string ResolveEntity(string publicId, string systemId)
	{
		if (this.m_fmXSLTJavaHandler != null)
		{
			// The handler must also implement IFMEntityResolver, otherwise the cast throws
			// InvalidCastException.
			return ((IFMEntityResolver)this.m_fmXSLTJavaHandler).ResolveEntity(publicId, systemId);
		}
		return null;
	}

	public virtual string ResolveEntity(string name, string publicId, string baseURI, string systemId)
	{
		if (this.m_fmXSLTJavaHandler != null)
		{
			return ((IFMEntityResolver)this.m_fmXSLTJavaHandler).ResolveEntity(name, publicId, baseURI, systemId);
		}
		return null;
	}

	public virtual void StartEntity(string name)
	{
		if (this.m_fmXSLTJavaHandler != null)
		{
			this.m_fmXSLTJavaHandler.StartEntity(name);
		}
	}

	public virtual void EndEntity(string name)
	{
		if (this.m_fmXSLTJavaHandler != null)
		{
			this.m_fmXSLTJavaHandler.EndEntity(name);
		}
	}

	public virtual void StartDTD(string name, string publicId, string systemId)
	{
		if (this.m_fmXSLTJavaHandler != null)
		{
			this.m_fmXSLTJavaHandler.StartDTD(name, publicId, systemId);
		}
	}

	public virtual void EndDTD()
	{
		if (this.m_fmXSLTJavaHandler != null)
		{
			this.m_fmXSLTJavaHandler.EndDTD();
		}
	}

	private FMXSLTJavaLayer()
	{
	}

	/// <summary>
	/// Returns null until SetFMXSLTJavaHandler has been called.
	/// </summary>
	public virtual IFMXSLTJavaHandler GetFMXSLTJavaHandler()
	{
		return this.m_fmXSLTJavaHandler;
	}

	public virtual void SetFMXSLTJavaHandler(IFMXSLTJavaHandler fmXSLTJavaHandler)
	{
		// Replaces any earlier handler; passing null turns every callback into a no-op.
		this.m_fmXSLTJavaHandler = fmXSLTJavaHandler;
	}

	public virtual void StartDocument(string filePath)
	{
		if (this.m_fmXSLTJavaHandler != null)
		{
			this.m_fmXSLTJavaHandler.StartDocument(filePath);
		}
	}

	public virtual void EndDocument()
	{
		if (this.m_fmXSLTJavaHandler != null)
		{
			this.m_fmXSLTJavaHandler.EndDocument();
		}
	}

	public virtual bool TransformXMLFile(string inputFilePath, string xslFilePath, string outputFilePath, string[] stylesheetParams)
	{
		// Returns whatever FMJAXPInvoker.transform reports; the layer adds no checks of its own.
		return FMJAXPInvoker.GetInstance().transform(inputFilePath, xslFilePath, outputFilePath, stylesheetParams);
	}

	public virtual bool SetTransformer(string tClass)
	{
		return FMJAXPInvoker.GetInstance().SetTransformer(tClass);
	}

	public virtual void SetClassPath(string classPath)
	{
		// An empty string leaves java.class.path unchanged.
		if (classPath.Length != 0)
		{
			// On a system whose separator is ':', "a.jar;b.jar" becomes "a.jar:b.jar"; where it is
			// ';' the text stays the same.
			classPath = classPath.Replace(";", java.lang.System.getProperty("path.separator"));
			// The existing java.class.path is appended with no separator, so the new entries must
			// already end in one; CLASSPATH follows after a separator.
			classPath += java.lang.System.getProperty("java.class.path");
			string envClassPath = java.lang.System.getenv("CLASSPATH");
			// CLASSPATH is appended only when that environment variable is set.
			if (envClassPath != null)
			{
				classPath += java.lang.System.getProperty("path.separator") + envClassPath;
			}
			java.lang.System.setProperty("java.class.path", classPath);
		}
	}

	/// <summary>
	/// Checked for null by each forwarding method before use.
	/// </summary>
	private IFMXSLTJavaHandler m_fmXSLTJavaHandler;

	/// <summary>
	/// Holds the only instance, which GetInstance creates.
	/// </summary>
	private static FMXSLTJavaLayer m_fmXSLTJavaLayer;
}
