/*
 * Runs XSLT transformations of XML files through JAXP from one shared instance. Construction
 * builds a SAX reader wrapped by a filter, a URI resolver, and a cache of transformer factories
 * keyed by class name, and pre-creates the Saxon factory. SetTransformer picks the active factory.
 * Until it is called, no factory is active and transform reports failure. The public transform
 * resolves the stylesheet, parses the input through the filter, writes UTF-8 output, and deletes
 * the output file whenever its result is false; errors are reported as messages through
 * FMXSLTJavaLayer rather than thrown.
 */
using System;
using FMXSLTJava;
namespace sharpen.renamed {
  
  public partial class FMJAXPInvoker : java.lang.Object {
    /// <summary>
    /// Created on the first GetInstance call and reused afterwards.
    /// </summary>
    public static FMJAXPInvoker m_fmJAXPInvoker;
    private string TRANSFORMER_FACTORY_CLASS_PROPERTY = "javax.xml.transform.TransformerFactory";
    private string LEXICAL_HANDLER_PROPERTY = "http://xml.org/sax/properties/lexical-handler";
    private string SAXON_TRANSFORMER_FACTORY_CLASS = "net.sf.saxon.TransformerFactoryImpl";
    private string SAXON_MESSAGE_WARNER_CLASS = "net.sf.saxon.serialize.MessageWarner";
    /// <summary>
    /// The underlying SAX parser; m_xmlFilter is layered on top of it and is the reader handed to
    /// SAXSource, so every input document is parsed through the filter.
    /// </summary>
    private org.xml.sax.XMLReader m_xmlReader;
    /// <summary>
    /// The active factory, assigned only by SetTransformer; it is null until then.
    /// </summary>
    private javax.xml.transform.TransformerFactory m_tFactory;
    private FMURIResolver m_URIResolver;
    private org.xml.sax.helpers.XMLFilterImpl m_xmlFilter;
    /// <summary>
    /// Caches each configured factory by class name, so a class is created and configured once and
    /// then reused.
    /// </summary>
    [IKVM.Attributes.Signature("Ljava/util/Map<Ljava/lang/String;Ljavax/xml/transform/TransformerFactory;>;")]
    private java.util.Map factory_map = null;
    /// <summary>
    /// Every caller shares this object and therefore the same reader, filter and factory cache.
    /// </summary>
    public static FMJAXPInvoker GetInstance() {
      if (m_fmJAXPInvoker == null) {
        m_fmJAXPInvoker = new FMJAXPInvoker();
      }
      return m_fmJAXPInvoker;
    }
    public virtual org.xml.sax.XMLReader GetXMLFilter() {
      return m_xmlFilter;
    }
    private FMJAXPInvoker()
      : base() {
      // The order matters: the parser is set up first, and the resolver and map must exist before
      // createTransformerFactory, which reads factory_map and attaches m_URIResolver.
      this.initSAXParser();
      this.m_URIResolver = new FMURIResolver();
      this.factory_map = new java.util.HashMap();
      // The Saxon factory is created and cached here but not made active; m_tFactory stays null
      // until SetTransformer runs.
      this.createTransformerFactory(this.SAXON_TRANSFORMER_FACTORY_CLASS);
    }
    private void initSAXParser() {
      try {
        m_xmlReader = javax.xml.parsers.SAXParserFactory.newInstance().newSAXParser().getXMLReader();
        m_xmlFilter = FMXMLFilterImpl.GetInstance();
        // setParent makes the filter pass parse calls down to m_xmlReader.
        m_xmlFilter.setParent(m_xmlReader);
      } catch (javax.xml.parsers.ParserConfigurationException e) {
        FMXSLTJavaLayer.GetInstance().Message(java.lang.Throwable.instancehelper_getMessage(e));
      } catch (org.xml.sax.SAXException e) {
        FMXSLTJavaLayer.GetInstance().Message(e.getMessage());
      }
      // The filter is registered as error, entity and content handler on both the reader and
      // itself, so parse events and errors arrive at the filter.
      m_xmlReader.setErrorHandler(m_xmlFilter);
      m_xmlFilter.setErrorHandler(m_xmlFilter);
      m_xmlReader.setEntityResolver(m_xmlFilter);
      m_xmlFilter.setEntityResolver(m_xmlFilter);
      m_xmlReader.setContentHandler(m_xmlFilter);
      m_xmlFilter.setContentHandler(m_xmlFilter);
      try {
        // Turns namespace processing on and registers the filter for lexical events such as
        // comments and CDATA; if the parser rejects either, the failure is only reported.
        m_xmlReader.setFeature("http://xml.org/sax/features/namespaces", true);
        m_xmlReader.setProperty(LEXICAL_HANDLER_PROPERTY, m_xmlFilter);
        m_xmlFilter.setProperty(LEXICAL_HANDLER_PROPERTY, m_xmlFilter);
      } catch (org.xml.sax.SAXNotRecognizedException e) {
        FMXSLTJavaLayer.GetInstance().Message(e.getMessage());
      } catch (org.xml.sax.SAXNotSupportedException e) {
        FMXSLTJavaLayer.GetInstance().Message(e.getMessage());
      }
    }
    private javax.xml.transform.TransformerFactory createTransformerFactory(string tFactoryClass) {
      // The cache is checked first; a hit skips all configuration below.
      javax.xml.transform.TransformerFactory transformerFactory = (javax.xml.transform.TransformerFactory) factory_map.get(tFactoryClass);
      if (transformerFactory == null) {
        FMTransformerEventHandler transformerEventHandler = new FMTransformerEventHandler();
        try {
          // JAXP newInstance reads this system property, so the class name decides which
          // implementation loads; the property is JVM-wide and stays set after the call.
          java.lang.System.setProperty(TRANSFORMER_FACTORY_CLASS_PROPERTY, tFactoryClass);
          transformerFactory = javax.xml.transform.TransformerFactory.newInstance();
          transformerFactory.setErrorListener(transformerEventHandler);
          // For Saxon only, xsl:message output is routed to the MessageWarner class through the
          // messageEmitterClass feature.
          if (java.lang.String.instancehelper_equals(tFactoryClass, SAXON_TRANSFORMER_FACTORY_CLASS)) {
            transformerFactory.setAttribute("http://saxon.sf.net/feature/messageEmitterClass", SAXON_MESSAGE_WARNER_CLASS);
          }
          // The shared resolver handles URIs from xsl:import, xsl:include and document() for every
          // stylesheet compiled by this factory.
          transformerFactory.setURIResolver(m_URIResolver);
          factory_map.put(tFactoryClass, transformerFactory);
        } catch (System.Exception) {
          return null;
        }
      }
      return transformerFactory;
    }
    private javax.xml.transform.Source getStylesheetSource(string inputFilePath, string xslFilePath) {
      javax.xml.transform.Source source = null;
      // If the stylesheet path is null or empty, the lookup falls to getAssociatedStyleSheet with
      // the input path. Otherwise the file path becomes an absolute file: URL, with relative paths
      // resolved against the working directory. A null return means there is nothing to transform.
      if (xslFilePath == null || java.lang.String.instancehelper_isEmpty(xslFilePath)) {
        source = this.getAssociatedStyleSheet(inputFilePath);
      } else {
        try {
          source = new javax.xml.transform.stream.StreamSource(new java.io.File(xslFilePath).toURI().toURL().toExternalForm());
        } catch (java.net.MalformedURLException e) {
          FMXSLTJavaLayer.GetInstance().Message(java.lang.Throwable.instancehelper_getMessage(e));
        }
      }
      return source;
    }
    private bool transform(javax.xml.transform.Source inputSource, javax.xml.transform.Source xslSource, javax.xml.transform.Result outputResult, string[] stylesheetParams) {
      // This guard is reached when SetTransformer was never called or its factory could not be
      // created.
      if (this.m_tFactory == null) {
        FMXSLTJavaLayer.GetInstance().Message("Failed to initialize: javax.xml.transform.TransformerFactory");
        return false;
      }
      javax.xml.transform.Transformer transformer;
      try {
        // The stylesheet is compiled again on every call.
        transformer = this.m_tFactory.newTransformer(xslSource);
      } catch (javax.xml.transform.TransformerConfigurationException e) {
        FMXSLTJavaLayer.GetInstance().Message(java.lang.Throwable.instancehelper_getMessage(e));
        return false;
      }
      // Each transformer gets its own fresh listener for run-time errors.
      FMTransformerEventHandler transformerEventHandler = new FMTransformerEventHandler();
      transformer.setErrorListener(transformerEventHandler);
      this.setStylesheetParams(transformer, stylesheetParams);
      try {
        transformer.transform(inputSource, outputResult);
      } catch (javax.xml.transform.TransformerException e) {
        FMXSLTJavaLayer.GetInstance().Message(java.lang.Throwable.instancehelper_getMessage(e));
        return false;
      }
      return true;
    }
    private void setStylesheetParams(javax.xml.transform.Transformer transformer, string[] stylesheetParams) {
      if (stylesheetParams != null) {
        // Parameters come as name/value pairs; for example, {"title","Report","mode",""} sets only
        // title, because pairs with an empty name or value are skipped.
        for (int i = 0; i < stylesheetParams.Length; i += 2) {
          if (!java.lang.String.instancehelper_isEmpty(stylesheetParams[i]) && !java.lang.String.instancehelper_isEmpty(stylesheetParams[i + 1])) {
            transformer.setParameter(stylesheetParams[i], stylesheetParams[i + 1]);
          }
        }
      }
    }
    /// <summary>
    /// Returns only what is already cached, or null; this method never creates a factory.
    /// </summary>
    public virtual javax.xml.transform.TransformerFactory GetTransformer(string tFactoryClass) {
      return (javax.xml.transform.TransformerFactory) factory_map.get(tFactoryClass);
    }
    public virtual bool SetTransformer(string tFactoryClass) {
      if (java.lang.String.instancehelper_isEmpty(tFactoryClass)) {
        return false;
      }
      // A creation failure stores null here while the method still returns true, so the failure
      // shows up later in transform.
      this.m_tFactory = this.createTransformerFactory(tFactoryClass);
      return true;
    }
    public virtual bool transform(string inputFilePath, string xslFilePath, string outputFilePath, string[] stylesheetParams) {
      bool transformStatus = false;
      // A null input or output path returns false without touching any file.
      if (inputFilePath != null && outputFilePath != null) {
        java.io.OutputStreamWriter fileWriter = null;
        try {
          java.io.File inputFile = new java.io.File(inputFilePath);
          javax.xml.transform.Source xslSource = this.getStylesheetSource(inputFilePath, xslFilePath);
          if (xslSource != null) {
            // The output file is opened, and created or truncated, only once a stylesheet source
            // exists.
            fileWriter = new java.io.OutputStreamWriter(new java.io.FileOutputStream(outputFilePath), "UTF-8");
            // The input is read by URL through the filter, so the filter sees every parse event
            // before the transformer does.
            transformStatus = this.transform(new javax.xml.transform.sax.SAXSource(this.GetXMLFilter(), new org.xml.sax.InputSource(inputFile.toURI().toURL().toExternalForm())), xslSource, new javax.xml.transform.stream.StreamResult(fileWriter), stylesheetParams);
          }
        } catch (java.net.MalformedURLException e) {
          FMXSLTJavaLayer.GetInstance().Message(java.lang.Throwable.instancehelper_getMessage(e));
          transformStatus = false;
        } catch (java.io.UnsupportedEncodingException e) {
          FMXSLTJavaLayer.GetInstance().Message(java.lang.Throwable.instancehelper_getMessage(e));
          transformStatus = false;
        } catch (java.io.FileNotFoundException e) {
          FMXSLTJavaLayer.GetInstance().Message(java.lang.Throwable.instancehelper_getMessage(e));
          transformStatus = false;
        } catch (java.lang.NoClassDefFoundError e) {
          FMXSLTJavaLayer.GetInstance().Message(java.lang.Throwable.instancehelper_getMessage(e));
          transformStatus = false;
        } catch (java.lang.Exception e) {
          FMXSLTJavaLayer.GetInstance().Message(java.lang.Throwable.instancehelper_getMessage(e));
          transformStatus = false;
        } catch (System.Exception e) {
          FMXSLTJavaLayer.GetInstance().Message(java.lang.Throwable.instancehelper_getMessage(e));
          transformStatus = false;
        } finally {
          // The writer is closed before any deletion; a failure to close also counts as a failed
          // transform.
          try {
            if (fileWriter != null) {
              fileWriter.close();
            }
          } catch (java.io.IOException e) {
            FMXSLTJavaLayer.GetInstance().Message(java.lang.Throwable.instancehelper_getMessage(e));
            transformStatus = false;
          }
          // Partial or empty output is removed on failure; if the file was never opened, delete
          // simply returns false.
          if (!transformStatus) {
            java.io.File file = new java.io.File(outputFilePath);
            file.delete();
          }
        }
      }
      return transformStatus;
    }
    private void initLexicalHandler() {
      try {
        m_xmlReader.setProperty(LEXICAL_HANDLER_PROPERTY, m_xmlFilter);
        m_xmlFilter.setProperty(LEXICAL_HANDLER_PROPERTY, m_xmlFilter);
      } catch (org.xml.sax.SAXNotRecognizedException e) {
        FMXSLTJavaLayer.GetInstance().Message(e.getMessage());
      } catch (org.xml.sax.SAXNotSupportedException e) {
        FMXSLTJavaLayer.GetInstance().Message(e.getMessage());
      }
    }
    
    public static void main(string[] argv) {
      // This sample run selects the Xalan factory by class name and passes a null stylesheet path,
      // so the associated-stylesheet lookup is used.
      FMJAXPInvoker.GetInstance().SetTransformer("org.apache.xalan.processor.TransformerFactoryImpl");
      FMJAXPInvoker.GetInstance().transform("C:\\Users\\sampleuser\\Desktop\\stylesheetPI\\organizing.xml", null, "C:/Users/sampleuser/Desktop/stylesheetPI/a2355555-out.xml", null);
    }
  }
}
