// Stand-in for the Java class library (JAXP): the Transformer of the stand-in XSLT processor. With a
// stylesheet it runs XslCompiledTransform; without one it copies the source, honouring the output
// properties encoding, omit-xml-declaration, indent and the indent-amount keys. xsl:message reaches the
// ErrorListener as a warning when the factory's message-emitter attribute asks for it, or under Xalan's class
// name with the stylesheet as its locator (line and column unknown), else standard error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;

namespace javax.xml.transform
{
	internal sealed class XslTransformer : Transformer
	{
		private readonly XslTransformerFactory factory;
		private readonly XslCompiledTransform xslt;
		private readonly XsltArgumentList arguments = new XsltArgumentList();
		private readonly Dictionary<string, string> outputProperties = new Dictionary<string, string>();
		private ErrorListener errorListener;

		internal XslTransformer(XslTransformerFactory factory, XslCompiledTransform xslt, string stylesheetId)
		{
			this.factory = factory;
			this.xslt = xslt;
			errorListener = factory.ErrorListener;
			arguments.XsltMessageEncountered += (sender, e) =>
			{
				if (factory.MessagesAsWarnings && errorListener != null)
				{
					errorListener.warning(new TransformerException(e.Message));
				}
				else if (factory.Xalan && errorListener != null)
				{
					errorListener.warning(new TransformerException(e.Message, new Location(stylesheetId, -1, -1)));
				}
				else
				{
					Console.Error.WriteLine(e.Message);
				}
			};
		}

		public override void setErrorListener(ErrorListener listener)
		{
			errorListener = listener;
		}

		/// <summary>The name is "local" or "{namespace}local".</summary>
		public override void setParameter(string name, object value)
		{
			int close = name.StartsWith("{") ? name.IndexOf('}') : -1;
			string ns = close < 0 ? "" : name.Substring(1, close - 1);
			string localName = name.Substring(close + 1);
			arguments.RemoveParam(localName, ns);
			// A value that is not a string is passed as its ToString text. Xalan and Saxon would
			// pass numbers and nodes with their own XPath types.
			arguments.AddParam(localName, ns, value is string ? value : value.ToString());
		}

		public override void setOutputProperty(string name, string value)
		{
			outputProperties[name] = value;
		}

		public override void transform(Source source, Result result)
		{
			javax.xml.parsers.SystemIds ids = factory.Resolver();
			try
			{
				IXPathNavigable input = XslTransformerFactory.Load(source);
				// Only a StreamResult is handled here. A DOMResult or SAXResult fails this cast
				// and surfaces as a TransformerException, whereas JAXP can write to them.
				stream.StreamResult streamResult = (stream.StreamResult)result;
				XmlWriterSettings settings = xslt == null ? CopySettings() : xslt.OutputSettings.Clone();
				settings.CloseOutput = true;
				using (XmlWriter writer = streamResult.CreateWriter(settings))
				{
					if (xslt != null)
					{
						xslt.Transform(input, arguments, writer, ids);
					}
					else
					{
						Copy(input.CreateNavigator(), writer);
					}
				}
			}
			catch (TransformerException)
			{
				throw;
			}
			catch (XsltException ex)
			{
				throw XslTransformerFactory.Report(new TransformerException(ex.Message, new Location(ids.SystemId(ex.SourceUri), ex.LineNumber, ex.LinePosition), ex), errorListener);
			}
			catch (XmlException ex)
			{
				throw XslTransformerFactory.Report(new TransformerException(ex.Message, new Location(ids.SystemId(ex.SourceUri), ex.LineNumber, ex.LinePosition), ex), errorListener);
			}
			catch (Exception ex)
			{
				throw new TransformerException(ex);
			}
		}

		private XmlWriterSettings CopySettings()
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			string encoding = Property("encoding") ?? "UTF-8";
			settings.Encoding = encoding.Equals("UTF-8", StringComparison.OrdinalIgnoreCase) ? new UTF8Encoding(false) : Encoding.GetEncoding(encoding);
			settings.OmitXmlDeclaration = Property("omit-xml-declaration") == "yes";
			settings.Indent = Property("indent") == "yes";
			string amount = Property("{http://xml.apache.org/xalan}indent-amount") ?? Property("{http://xml.apache.org/xslt}indent-amount") ?? "0";
			settings.IndentChars = new string(' ', int.Parse(amount));
			return settings;
		}

		private string Property(string name)
		{
			return outputProperties.TryGetValue(name, out string value) ? value : null;
		}

		private static void Copy(XPathNavigator navigator, XmlWriter writer)
		{
			if (navigator.NodeType != XPathNodeType.Root)
			{
				writer.WriteNode(navigator, true);
			}
			else if (navigator.MoveToFirstChild())
			{
				do
				{
					writer.WriteNode(navigator, true);
				}
				while (navigator.MoveToNext());
			}
		}
	}
}
