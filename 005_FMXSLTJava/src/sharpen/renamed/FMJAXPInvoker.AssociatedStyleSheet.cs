namespace sharpen.renamed {
  
  public partial class FMJAXPInvoker {
    /// <summary>
    /// The stylesheet named by the input file's xml-stylesheet processing instruction, found by the
    /// current factory; null, with a message to the host, when there is none or it cannot be read.
    /// </summary>
    private javax.xml.transform.Source getAssociatedStyleSheet(string inputFilePath) {
      if (this.m_tFactory == null) {
        FMXSLTJavaLayer.GetInstance().Message("Failed to initialize: javax.xml.transform.TransformerFactory");
        return null;
      }
      try {
        javax.xml.transform.Source source = this.m_tFactory.getAssociatedStylesheet(new javax.xml.transform.stream.StreamSource(new java.io.File(inputFilePath).toURI().toURL().toExternalForm()), null, null, null);
        if (source == null) {
          FMXSLTJavaLayer.GetInstance().Message("No xml-stylesheet processing instruction names a stylesheet in " + inputFilePath);
        }
        return source;
      } catch (javax.xml.transform.TransformerConfigurationException e) {
        FMXSLTJavaLayer.GetInstance().Message(java.lang.Throwable.instancehelper_getMessage(e));
        return null;
      }
    }
  }
}
