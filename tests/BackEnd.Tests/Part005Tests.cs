/*
 * Drives the process-wide FMXSLTJavaLayer through files in a fresh temporary folder, with a
 * recording Host as both the layer's handler and its entity resolver. Each test writes inputs and
 * stylesheets with Write, picks a factory class and runs Transform into out.xml, then checks
 * Output and the Host's Events list. Map lets a test redirect a system id to a local file. The
 * constructor registers the Host and Dispose unregisters it, so one test's callbacks cannot land
 * in another test's Host.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using FMXSLTJava;
using Xunit;

// The layer, the invoker and the factory property are process-wide, so these tests run on their own.
[CollectionDefinition("Part005", DisableParallelization = true)]
public class Part005Collection
{
}

[Collection("Part005")]
public class Part005Tests : IDisposable
{
	/// <summary>
	/// JAXP factory class names passed to SetTransformer.
	/// </summary>
	private const string Saxon = "net.sf.saxon.TransformerFactoryImpl";
	private const string Xalan = "org.apache.xalan.processor.TransformerFactoryImpl";
	private const string Stylesheet = "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'>";
	/// <summary>
	/// xUnit builds a new instance for each test, so each test gets its own folder.
	/// </summary>
	private readonly string dir = Path.Combine(Path.GetTempPath(), "p005-" + Guid.NewGuid().ToString("N"));
	private readonly Host host = new Host();
	private readonly FMXSLTJavaLayer layer = FMXSLTJavaLayer.GetInstance();

	public Part005Tests()
	{
		Directory.CreateDirectory(dir);
		// Must come before any transform so that callbacks and entity resolution reach this Host.
		layer.SetFMXSLTJavaHandler(host);
	}

	public void Dispose()
	{
		// Unregisters before deleting the folder, leaving the shared layer without a stale
		// handler.
		layer.SetFMXSLTJavaHandler(null);
		Directory.Delete(dir, true);
	}

	private string Write(string name, string text)
	{
		string path = Path.Combine(dir, name);
		// Creates subfolders so names such as "dtd/doc.dtd" can be written in one call.
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, text);
		return path;
	}

	private bool Transform(string processor, string input, string xsl, params string[] parameters)
	{
		// The failure theory expects even an unloadable factory name to pass this check and fail
		// later in TransformXMLFile.
		Assert.True(layer.SetTransformer(processor));
		// Parameters are a flat list read as name/value pairs; output always goes to out.xml in
		// the test folder.
		return layer.TransformXMLFile(input, xsl, Path.Combine(dir, "out.xml"), parameters);
	}

	private string Output => File.ReadAllText(Path.Combine(dir, "out.xml"), Encoding.UTF8);

	[Fact]
	public void TransformReadsThroughTheFilterAndTellsTheHost()
	{
		// The DTD supplies a default currency attribute and the entity who, and Map points the
		// system id "doc.dtd" at this file.
		Write("dtd/doc.dtd", "<!ELEMENT doc (#PCDATA)><!ATTLIST doc currency CDATA 'CHF'><!ENTITY who 'wörld'>");
		host.Map["doc.dtd"] = Path.Combine(dir, "dtd/doc.dtd");
		string input = Write("in.xml", "<!DOCTYPE doc PUBLIC '-//T//DTD Doc//EN' 'doc.dtd'><doc>&who;</doc>");
		Write("inc.xsl", Stylesheet + "<xsl:template name='t'>!</xsl:template></xsl:stylesheet>");
		string xsl = Write("s.xsl", Stylesheet + "<xsl:include href='inc.xsl'/><xsl:param name='greeting'/>"
			+ "<xsl:template match='/'><xsl:message>note</xsl:message><o><xsl:value-of select='$greeting'/>, <xsl:value-of select='doc'/><xsl:call-template name='t'/><xsl:value-of select='doc/@currency'/></o></xsl:template></xsl:stylesheet>");

		// Expected "Hello, wörld!CHF": greeting comes from the parameter, wörld from the entity, !
		// from the included template, and CHF from the DTD default attribute.
		Assert.True(Transform(Saxon, input, xsl, "greeting", "Hello"));

		Assert.EndsWith("<o>Hello, wörld!CHF</o>", Output);
		// The raw bytes, read as Latin-1 (code page 28591), must hold ö in its two-byte UTF-8
		// form, which shows the output file is UTF-8.
		Assert.Contains("w\u00c3\u00b6rld", Encoding.GetEncoding(28591).GetString(File.ReadAllBytes(Path.Combine(dir, "out.xml"))));
		// The filter reports these events in this order: the DTD with name, public id and system
		// id, the entity start and end, then EndDocument.
		Assert.Equal(new[] { "StartDTD doc|-//T//DTD Doc//EN|doc.dtd", "StartEntity who", "EndEntity who", "EndDocument" },
			host.Events.Where(e => e.StartsWith("StartDTD") || e.Contains("Entity who") || e == "EndDocument"));
		Assert.Contains(host.Events, e => e.StartsWith("StartDocument file:") && e.EndsWith("/in.xml"));
		// DTD lookups go through the four-argument ResolveEntity with the name "[dtd]"; the
		// include arrives with an empty name and public id.
		Assert.Contains("ResolveEntity [dtd]|-//T//DTD Doc//EN|doc.dtd", host.Events);
		Assert.Contains("ResolveEntity ||inc.xsl", host.Events);
		// Saxon passes xsl:message on as Message, while Xalan (below) reports it as Warning.
		Assert.Contains("Message note", host.Events);

		Assert.True(Transform(Xalan, input, xsl));
		Assert.Contains("Warning note", host.Events);
	}

	[Fact]
	public void WithNoStylesheetTheInputsXmlStylesheetInstructionIsUsed()
	{
		Write("pi.xsl", Stylesheet + "<xsl:template match='/'><o><xsl:value-of select='doc'/></o></xsl:template></xsl:stylesheet>");
		string input = Write("in.xml", "<?xml-stylesheet type='text/xsl' href='pi.xsl'?><doc>text</doc>");

		// A null stylesheet makes the layer use the xml-stylesheet instruction in the input.
		Assert.True(Transform(Xalan, input, null));

		Assert.EndsWith("<o>text</o>", Output);
	}

	[Fact]
	public void SetClassPathPutsTheEntriesBeforeTheClassPath()
	{
		string before = java.lang.System.getProperty("java.class.path"), classPath = Environment.GetEnvironmentVariable("CLASSPATH");
		Environment.SetEnvironmentVariable("CLASSPATH", "c.jar");
		try
		{
			// Entries separated by ";" with a trailing ";" become "a.jar:b.jar:", placed ahead of
			// the old java.class.path, with the CLASSPATH value "c.jar" appended last.
			layer.SetClassPath("a.jar;b.jar;");
		}
		finally
		{
			// Only the environment variable is restored; java.class.path keeps the new value.
			Environment.SetEnvironmentVariable("CLASSPATH", classPath);
		}
		Assert.Equal("a.jar:b.jar:" + before + ":c.jar", java.lang.System.getProperty("java.class.path"));
	}

	[Fact]
	public void SaxonEnterpriseLicensingRefusesWithoutALicenceFile()
	{
		// With no licence file present, licensing fails and the host gets a Message.
		Assert.False(FMSaxonLicensor.licenseSaxonenterpriseEdition());
		Assert.Contains(host.Events, e => e.StartsWith("Message "));
	}

	[Theory]
	[InlineData(null)]
	[InlineData("FALSE")]
	public void TheLicenceCheckRefusesWithoutAMarkerSayingTrue(string marker)
	{
		if (marker != null)
		{
			Write("saxon/FMSaxonToLicense.txt", marker);
		}
		// The argument is a class-path-style entry; the marker file is written in that entry's
		// folder. A missing file gives a Message, while a marker saying FALSE refuses without one.
		Assert.False(FMSaxonLicensor.isLicenseSaxon(Path.Combine(dir, "saxon") + "\\saxon9ee.jar;"));
		Assert.Equal(marker == null, host.Events.Any(e => e.StartsWith("Message ")));
	}

	[Fact]
	public void MainTransformsTheFileItsPathNamesFromTheCurrentFolder()
	{
		File.WriteAllText(Path.Combine(dir, "organizing.xsl"), Stylesheet + "<xsl:template match='/'><o/></xsl:template></xsl:stylesheet>");
		Write("C:\\Users\\sampleuser\\Desktop\\stylesheetPI\\organizing.xml", "<?xml-stylesheet type='text/xsl' href='organizing.xsl'?><doc/>");
		// main works from fixed paths relative to the current folder, so the test creates the
		// input file and the output folder under those names inside dir.
		Directory.CreateDirectory(Path.Combine(dir, "C:/Users/sampleuser/Desktop/stylesheetPI"));
		string cwd = Directory.GetCurrentDirectory();
		Directory.SetCurrentDirectory(dir);
		try
		{
			sharpen.renamed.FMJAXPInvoker.main(new string[0]);
		}
		finally
		{
			Directory.SetCurrentDirectory(cwd);
		}
		Assert.EndsWith("<o />", File.ReadAllText(Path.Combine(dir, "C:/Users/sampleuser/Desktop/stylesheetPI/a2355555-out.xml")));
	}

	[Fact]
	public void ParametersGoInPairsAndAPairWithAnEmptyHalfIsSkipped()
	{
		string input = Write("in.xml", "<doc/>");
		string xsl = Write("s.xsl", Stylesheet + "<xsl:param name='a' select=\"'A'\"/><xsl:param name='c' select=\"'C'\"/>"
			+ "<xsl:template match='/'><o a='{$a}' c='{$c}'/></xsl:template></xsl:stylesheet>");

		// ("a","1") is applied, ("","2") is skipped because its name is empty, and ("c","") is
		// skipped because its value is empty, so c keeps its default C.
		Assert.True(Transform(Saxon, input, xsl, "a", "1", "", "2", "c", ""));

		Assert.EndsWith("<o a=\"1\" c=\"C\" />", Output);
	}

	[Theory]
	[InlineData(Saxon, "<doc/>", "<xsl:template match='/'><xsl:bogus/></xsl:template>", true)]
	[InlineData(Saxon, null, "<xsl:template match='/'><o/></xsl:template>", false)]
	[InlineData("com.example.NoSuchTransformerFactory", "<doc/>", "<xsl:template match='/'><o/></xsl:template>", false)]
	[InlineData(Xalan, "<doc/>", "<xsl:template match='/'><o></xsl:template>", true)]
	public void AFailureGivesFalseAMessageAndNoOutputFile(string processor, string inputText, string templates, bool fatal)
	{
		string input = inputText == null ? Path.Combine(dir, "missing.xml") : Write("in.xml", inputText);
		string xsl = Write("s.xsl", Stylesheet + templates + "</xsl:stylesheet>");
		// Stale output, so the test can check that a failed run removes out.xml.
		Write("out.xml", "old output");
		try
		{
			Assert.False(Transform(processor, input, xsl));
		}
		finally
		{
			// Resets the process-wide factory property to Saxon even if the assertion fails, so a
			// bad class name does not carry into later tests.
			java.lang.System.setProperty("javax.xml.transform.TransformerFactory", Saxon);
		}
		Assert.Contains(host.Events, e => e.StartsWith("Message "));
		// Messages passed to the host must be single lines.
		Assert.DoesNotContain(host.Events, e => e.Contains("\n"));
		Assert.Equal(fatal, host.Events.Any(e => e.StartsWith("FatalError ") && e.Contains("@file:") && e.Contains("/s.xsl 1:")));
		Assert.False(File.Exists(Path.Combine(dir, "out.xml")));
	}

	[Fact]
	public void TheHostsAnswerReplacesAnInclude()
	{
		Write("inc.xsl", Stylesheet + "<xsl:template name='t'>original</xsl:template></xsl:stylesheet>");
		// Map is keyed by system id, so the include of inc.xsl loads the host's replacement file
		// instead.
		host.Map["inc.xsl"] = Write("local/other.xsl", Stylesheet + "<xsl:template name='t'>replaced</xsl:template></xsl:stylesheet>");
		string input = Write("in.xml", "<doc/>");
		string xsl = Write("s.xsl", Stylesheet + "<xsl:include href='inc.xsl'/><xsl:template match='/'><o><xsl:call-template name='t'/></o></xsl:template></xsl:stylesheet>");

		Assert.True(Transform(Xalan, input, xsl));

		Assert.EndsWith("<o>replaced</o>", Output);
	}

	/// <summary>
	/// Records each callback as one string in Events; both ResolveEntity overloads return the Map
	/// entry for the system id, or null when it has none.
	/// </summary>
	private sealed class Host : IFMXSLTJavaHandler, IFMEntityResolver
	{
		public readonly List<string> Events = new List<string>();
		public readonly Dictionary<string, string> Map = new Dictionary<string, string>();

		public void StartDocument(string str) => Events.Add("StartDocument " + str);

		public void EndDocument() => Events.Add("EndDocument");

		/// <summary>
		/// FatalError keeps the system id and line:column, which the failure theory matches;
		/// Warning and Error keep only the message.
		/// </summary>
		public void FatalError(string message, string publicId, string systemId, int line, int column) => Events.Add("FatalError " + message + " @" + systemId + " " + line + ":" + column);

		public void Warning(string message, string publicId, string systemId, int line, int column) => Events.Add("Warning " + message);

		public void Error(string message, string publicId, string systemId, int line, int column) => Events.Add("Error " + message);

		public void Message(string str) => Events.Add("Message " + str);

		public string ResolveEntity(string name, string publicId, string baseURI, string systemId)
		{
			Events.Add("ResolveEntity " + name + "|" + publicId + "|" + systemId);
			return Map.TryGetValue(systemId, out string path) ? path : null;
		}

		public string ResolveEntity(string publicId, string systemId)
		{
			Events.Add("ResolveEntity " + publicId + "|" + systemId);
			return Map.TryGetValue(systemId, out string path) ? path : null;
		}

		public void StartEntity(string str) => Events.Add("StartEntity " + str);

		public void EndEntity(string str) => Events.Add("EndEntity " + str);

		public void StartDTD(string name, string publicId, string systemId) => Events.Add("StartDTD " + name + "|" + publicId + "|" + systemId);

		public void EndDTD() => Events.Add("EndDTD");
	}
}
