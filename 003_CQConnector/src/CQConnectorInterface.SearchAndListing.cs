/*
 * Turns repository content into XML for the connector's callers. executeQuery sends a querybuilder
 * request and saves the JSON reply to a file under TEMP. createSearchResult reads that file and
 * builds a flat list of node elements for non-folder hits, then writes indented UTF-8 XML to a new
 * file under TEMP and returns its path. parseJson walks a node's JSON recursively, helped by
 * getArray, and sets status attributes on the element for each node; children are placed by
 * findNodeToInsertBefore. CQIsCustomPackageInstalled stores one answer per session in a shared
 * static map, and parseJson relies on it.
 */
using System;

public partial class CQConnectorInterface : java.lang.Object {
  /// <summary>
  /// The query text is appended after "/bin/querybuilder.json?", so it must already be query-string
  /// text. The result file name is fixed, so each call overwrites the previous result. Returns the
  /// file path, or null when the fetch reports failure or throws.
  /// </summary>
  private string executeQuery(string cmsSession, java.lang.StringBuilder query) {
    try {
      string resultFile = new java.lang.StringBuilder(java.lang.String.valueOf(java.lang.System.getenv("TEMP"))).append("\\searchResult.json").toString();
      CQConnectorUtil.WriteStringToLog("  {executeQuery} Get Node Content");
      if (!MyHttpClient.GetNodeContent(cmsSession, new java.lang.StringBuilder("/bin/querybuilder.json?").append(query.toString()).toString(), resultFile)) {
        // Both outcomes log the step again with the trailing flag before returning.
        CQConnectorUtil.WriteStringToLog("  {executeQuery} Get Node Content", true);
        return null;
      }
      CQConnectorUtil.WriteStringToLog("  {executeQuery} Get Node Content", true);
      return resultFile;
    }
    catch (System.Exception exception) {
      CQConnectorUtil.WriteStackToLog(exception);
      return null;
    }
  }
  /// <summary>
  /// Takes the file written by executeQuery. Returns null when parsing fails, when "total" is
  /// missing, or when it is zero or less, so callers cannot tell "no hits" from an error.
  /// </summary>
  private string createSearchResult(string cmsSession, string jsonFilePath) {
    // Tracks jcr:path values already written; HashSet.add returns false for a repeat, so a path
    // that appears in several hits yields one element.
    java.util.HashSet addedPaths = new java.util.HashSet();
    org.json.simple.JSONObject searchResult;
    try {
      org.json.simple.parser.JSONParser jsonParser = new org.json.simple.parser.JSONParser();
      string jsonText = readJsonFile(jsonFilePath);
      searchResult = (org.json.simple.JSONObject) jsonParser.parse(jsonText);
      // A missing "total" key makes this cast throw, which the catch below turns into null.
      if (((java.lang.Long) searchResult.@get("total")).longValue() <= 0L) {
        return null;
      }
    }
    catch (System.Exception exception) {
      CQConnectorUtil.WriteStackToLog(exception);
      return null;
    }
    try {
      javax.xml.parsers.DocumentBuilderFactory documentBuilderFactory = javax.xml.parsers.DocumentBuilderFactory.newInstance();
      javax.xml.parsers.DocumentBuilder documentBuilder = documentBuilderFactory.newDocumentBuilder();
      org.w3c.dom.Document document = documentBuilder.newDocument();
      org.w3c.dom.Element rootElement = document.createElement("root");
      document.appendChild(rootElement);
      // Fetched once and passed to every CQNode so each can work out whether the current user
      // holds the checkout.
      string userId = MyHttpClient.GetUserID(cmsSession);
      org.json.simple.JSONArray hits = (org.json.simple.JSONArray) searchResult.@get("hits");
      java.util.Iterator hitIterator = hits.iterator();
      while (hitIterator.hasNext()) {
        org.json.simple.JSONObject hit = (org.json.simple.JSONObject) hitIterator.next();
        string nodePath = (string) hit.@get("jcr:path");
        CQNode node = new CQNode(cmsSession, null, nodePath, userId);
        // Hits whose node no longer exists are skipped silently.
        if (node.exists()) {
          // Folders are left out, so the search result lists only non-folder nodes.
          if (nodeIsFolder(cmsSession, node)) {
            continue;
          }
          if (addedPaths.add(nodePath)) {
            CQConnectorUtil.WriteStringToLog("  {createSearchResult} Get Path", nodePath);
            string serverPath = node.getPath();
            CQConnectorUtil.WriteStringToLog("  {createSearchResult} Get Path", nodePath, true);
            CQConnectorUtil.WriteStringToLog("  {createSearchResult} Get Name", nodePath);
            string nodeName = node.getName();
            CQConnectorUtil.WriteStringToLog("  {createSearchResult} Get Name", nodePath, true);
            org.w3c.dom.Element nodeElement = document.createElement("node");
            nodeElement.setAttribute("name", nodeName);
            nodeElement.setAttribute("serverpath", serverPath);
            // Versionable nodes get "latest" and others an empty string; isLatestVersion further
            // down is set to "True" for every node without a check.
            if (node.isVersionable()) {
              CQConnectorUtil.WriteStringToLog("  {createSearchResult} Get Base Version", nodePath);
              nodeElement.setAttribute("version", "latest");
              CQConnectorUtil.WriteStringToLog("  {createSearchResult} Get Base Version", nodePath, true);
            }
            else {
              nodeElement.setAttribute("version", "");
            }
            CQConnectorUtil.WriteStringToLog("  {createSearchResult} Get jcr:created", nodePath);
            nodeElement.setAttribute("createdon", node.getCreated());
            CQConnectorUtil.WriteStringToLog("  {createSearchResult} Get jcr:created", nodePath, true);
            if (node.isCheckedOut()) {
              nodeElement.setAttribute("ischeckedout", "True");
            }
            else {
              nodeElement.setAttribute("ischeckedout", "False");
            }
            // Example: "report.final.pdf" gives lastIndexOf 12, so substring(13, 16) is "pdf".
            // With no dot, lastIndexOf is -1 and the whole name becomes the file type.
            int dotIndex = java.lang.String.instancehelper_lastIndexOf(nodeName, ".");
            string fileType = java.lang.String.instancehelper_substring(nodeName, dotIndex + 1, java.lang.String.instancehelper_length(nodeName));
            nodeElement.setAttribute("filetype", fileType);
            if (node.isCheckedOutByCurrentUser()) {
              nodeElement.setAttribute("isCheckedOutByCurrentUser", "True");
            }
            else {
              nodeElement.setAttribute("isCheckedOutByCurrentUser", "False");
            }
            nodeElement.setAttribute("isLatestVersion", "True");
            rootElement.appendChild(nodeElement);
          }
        }
      }
      // Output is UTF-8 with an XML declaration and two-space indentation; the indent width is
      // given under both property keys.
      javax.xml.transform.TransformerFactory transformerFactory = javax.xml.transform.TransformerFactory.newInstance();
      javax.xml.transform.Transformer transformer = transformerFactory.newTransformer();
      transformer.setOutputProperty("encoding", "utf-8");
      transformer.setOutputProperty("omit-xml-declaration", "no");
      transformer.setOutputProperty("indent", "yes");
      transformer.setOutputProperty("{http://xml.apache.org/xalan}indent-amount", "2");
      transformer.setOutputProperty("{http://xml.apache.org/xslt}indent-amount", "2");
      javax.xml.transform.dom.DOMSource domSource = new javax.xml.transform.dom.DOMSource(document);
      // The XML is written to a file under TEMP, and its path is what the caller receives.
      java.io.File xmlFile = new java.io.File(generateUniqueXmlFileName(java.lang.System.getenv("TEMP")));
      javax.xml.transform.stream.StreamResult streamResult = new javax.xml.transform.stream.StreamResult(xmlFile);
      transformer.transform(domSource, streamResult);
      return xmlFile.toString();
    }
    catch (System.Exception exception) {
      CQConnectorUtil.WriteStackToLog(exception);
      return null;
    }
  }
  /// <summary>
  /// Recursive. Object values become child node elements, array values go to getArray, and scalar
  /// values set the type, checkout flag and lock owner. After the loop, the attributes describing
  /// the node at parentNodePath are written onto parentElement. Returns false when parentElement is
  /// null or the DAM-only filter rejects the node, and true otherwise. primaryType and isFile
  /// arrive from the parent, so a node without its own jcr:primaryType keeps the inherited type.
  /// </summary>
  private bool parseJson(string cmsSession, org.json.simple.JSONObject json, org.w3c.dom.Element parentElement, org.w3c.dom.Document document, string parentNodePath, string userId, string primaryType, bool isFile, bool isNested) {
    try {
      CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder("{parseJson} cmsSession").append(cmsSession).append(" parentNodePath ").append(parentNodePath).toString());
      string lockOwner = null;
      bool isCheckedOut = false;
      bool isCheckedOutByCurrentUser = false;
      if (parentElement == null) {
        return false;
      }
      // Children seen after the jcr:primaryType key inherit this node's type; children seen before
      // it get the inherited value, so the key order of the map matters.
      java.util.Iterator keyIterator = json.keySet().iterator();
      while (keyIterator.hasNext()) {
        object key = keyIterator.next();
        // getArray parses object entries against this same parentElement and marks versioning from
        // jcr:mixinTypes.
        if (json.@get(key) is org.json.simple.JSONArray) {
          this.getArray(cmsSession, java.lang.Object.instancehelper_toString(key), json.@get(key), parentElement, document, parentNodePath, userId, primaryType, isFile);
        }
        else if (json.@get(key) is org.json.simple.JSONObject) {
          string nodeName = java.lang.Object.instancehelper_toString(key);
          // jcr:content is skipped entirely: it gets no element and its properties are never read.
          if (!java.lang.String.instancehelper_equals(nodeName, JCR_CONTENT)) {
            string nodePath;
            // Avoids a double slash at the root: "/" plus "content" gives "/content", while
            // "/content" plus "dam" gives "/content/dam".
            if (java.lang.String.instancehelper_equals(parentNodePath, "/")) {
              nodePath = new java.lang.StringBuilder(java.lang.String.valueOf(parentNodePath)).append(nodeName).toString();
            }
            else {
              nodePath = new java.lang.StringBuilder(java.lang.String.valueOf(parentNodePath)).append("/").append(nodeName).toString();
            }
            CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder("{parseJson} nodePath ").append(nodePath).toString());
            org.w3c.dom.Element nodeElement = document.createElement("node");
            nodeElement.setAttribute("name", nodeName);
            nodeElement.setAttribute("serverpath", nodePath);
            org.json.simple.JSONObject childJson = (org.json.simple.JSONObject) json.@get(key);
            // An empty object means the listing stopped at this depth, so the child's own
            // properties are fetched from nodePath + ".0.json". On failure the error message is
            // set and the empty object is kept, so the child gets default attributes.
            if (childJson.isEmpty()) {
              try {
                string metaData = MyHttpClient.GetMetaDataInfoAsString(cmsSession, new java.lang.StringBuilder(java.lang.String.valueOf(nodePath)).append(".0.json").toString());
                CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder("parse json GetMetaDataInfoAsString result ").append(metaData).toString());
                org.json.simple.parser.JSONParser jsonParser = new org.json.simple.parser.JSONParser();
                if (metaData != null && !java.lang.String.instancehelper_isEmpty(metaData)) {
                  childJson = (org.json.simple.JSONObject) jsonParser.parse(metaData);
                }
              }
              catch (System.Exception exception) {
                CQConnectorUtil.WriteStackToLog(exception);
                SetErrorMessage(new java.lang.StringBuilder("(").append(java.lang.Throwable.instancehelper_getMessage(exception)).append(")").toString());
              }
            }
            // Nested calls still parse grandchildren, including any metadata fetch, but discard
            // their elements, because only a call with isNested false attaches children. The
            // listing therefore goes one level below the element passed in.
            bool childParsed = this.parseJson(cmsSession, childJson, nodeElement, document, nodePath, userId, primaryType, isFile, true);
            // A child rejected by the DAM-only filter is dropped, even though its attributes were
            // already set.
            if (childParsed && !isNested) {
              org.w3c.dom.Element insertBeforeElement = this.findNodeToInsertBefore(parentElement, nodeName);
              if (insertBeforeElement == null) {
                parentElement.appendChild(nodeElement);
              }
              else {
                parentElement.insertBefore(nodeElement, insertBeforeElement);
              }
            }
          }
        }
        else {
          string propertyName = java.lang.Object.instancehelper_toString(key);
          if (java.lang.String.instancehelper_equals(propertyName, "jcr:primaryType")) {
            primaryType = java.lang.Object.instancehelper_toString(json.@get(key));
          }
          else if (java.lang.String.instancehelper_equals(propertyName, "jcr:isCheckedOut")) {
            if (java.lang.String.instancehelper_equals(java.lang.Object.instancehelper_toString(json.@get(key)), "true")) {
              isCheckedOut = true;
            }
          }
          else if (java.lang.String.instancehelper_equals(propertyName, "jcr:lockOwner")) {
            lockOwner = java.lang.Object.instancehelper_toString(json.@get(key));
          }
        }
      }
      string fileStatus = CQConnectorUtil.EMPTYSTRING;
      string fileUser = CQConnectorUtil.EMPTYSTRING;
      // When the custom package is present, its owner and status can mark the node as checked out.
      // They override jcr:lockOwner only when the reply splits into exactly two parts, neither
      // equal to NULLSTRING, and the first part is not empty.
      if (CQIsCustomPackageInstalled(cmsSession)) {
        string ownerStatus = MyHttpClient.GetOwnerAndFileStatus(cmsSession, parentNodePath);
        CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder("{parseJson} ownerStatus ").append(ownerStatus).toString());
        string[] values = java.lang.String.instancehelper_split(ownerStatus, CQConnectorUtil.OWNERSTATUSSEPARATOR);
        if (values != null && values.Length == 2 && !java.lang.String.instancehelper_equals(values[0], CQConnectorUtil.NULLSTRING) && !java.lang.String.instancehelper_equals(values[1], CQConnectorUtil.NULLSTRING) && !java.lang.String.instancehelper_equals(values[0], CQConnectorUtil.EMPTYSTRING) && values[0] != null && values[1] != null) {
          fileUser = values[0];
          fileStatus = values[1];
          if (java.lang.String.instancehelper_equals(fileStatus, CQConnectorUtil.FILELOCKEDSTRING)) {
            CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder("{parseJson} ownerStatus file is checked out and owner is ").append(fileUser).toString());
            isCheckedOut = true;
            lockOwner = fileUser;
          }
          CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder("{parseJson} inside loop ownerStatus fileUser").append(fileUser).append(" strCheckedOut ").append(fileStatus).append(" values[0] ").append(values[0]).append(" values[1] ").append(values[1]).toString());
        }
        // These guarded reads only feed the log line, so a malformed reply cannot throw here.
        string firstValue = values != null && values.Length > 0 ? values[0] : null;
        string secondValue = values != null && values.Length > 1 ? values[1] : null;
        CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder("{parseJson} outside loop ownerStatus fileUser").append(fileUser).append(" strCheckedOut ").append(fileStatus).append(" values[0] ").append(firstValue).append(" values[1] ").append(secondValue).toString());
      }
      // For DAM assets, checkout depends only on a lock owner being present, so jcr:isCheckedOut
      // is overridden both ways. Other nodes need both the checkout flag and a lock owner equal to
      // userId before the current-user flag is set.
      if (IsNodeDamAsset(primaryType)) {
        if (lockOwner != null) {
          if (java.lang.String.instancehelper_equals(lockOwner, userId)) {
            isCheckedOutByCurrentUser = true;
          }
          isCheckedOut = true;
        }
        else {
          isCheckedOut = false;
        }
      }
      else if (isCheckedOut && lockOwner != null && java.lang.String.instancehelper_equals(lockOwner, userId)) {
        isCheckedOutByCurrentUser = true;
      }
      // Once isFile is true, either inherited or from the node type, it stays true for this node.
      if (IsValidFileNodeType(primaryType)) {
        isFile = true;
      }
      if (isCheckedOut) {
        parentElement.setAttribute("ischeckedout", "True");
      }
      else {
        parentElement.setAttribute("ischeckedout", "False");
      }
      if (!isFile) {
        parentElement.setAttribute("iscontainer", "True");
      }
      else {
        parentElement.setAttribute("iscontainer", "False");
      }
      // Yields "File" for files, "Folder" for the four listed folder types, and "General" for
      // anything else, including a null type.
      if (isFile) {
        parentElement.setAttribute("type", "File");
      }
      else if (primaryType != null && (java.lang.String.instancehelper_equals(primaryType, "rep:AuthorizableFolder") || java.lang.String.instancehelper_equals(primaryType, NT_FOLDER) || java.lang.String.instancehelper_equals(primaryType, SLING_FOLDER) || java.lang.String.instancehelper_equals(primaryType, SLING_ORDERED_FOLDER))) {
        parentElement.setAttribute("type", "Folder");
      }
      else {
        parentElement.setAttribute("type", "General");
      }
      if (isFile) {
        // Example: "/content/dam/report.pdf" gives "pdf". A path with no dot gives the whole path.
        int dotIndex = java.lang.String.instancehelper_lastIndexOf(parentNodePath, ".");
        string fileType = java.lang.String.instancehelper_substring(parentNodePath, dotIndex + 1, java.lang.String.instancehelper_length(parentNodePath));
        parentElement.setAttribute("filetype", fileType);
      }
      else {
        parentElement.setAttribute("filetype", "General");
      }
      if (isCheckedOutByCurrentUser) {
        parentElement.setAttribute("isCheckedOutByCurrentUser", "True");
      }
      else {
        parentElement.setAttribute("isCheckedOutByCurrentUser", "False");
      }
      CQConnectorUtil.WriteStringToLog(new java.lang.StringBuilder("{parseJson} isFile ").append(isFile).append(" isCheckedOutByCurrentUser  ").append(isCheckedOutByCurrentUser).toString());
      // The dependents lookup needs a request, so it runs only for files that the current user
      // holds checked out; every other case gets "False".
      if (isFile && isCheckedOut && isCheckedOutByCurrentUser) {
        CQNode node = new CQNode(cmsSession, null, parentNodePath, userId);
        if (node.getFmDependents() != null && node.getFmDependents().size() > 0) {
          parentElement.setAttribute("showDownloadDepMenu", "True");
        }
        else {
          parentElement.setAttribute("showDownloadDepMenu", "False");
        }
      }
      else {
        parentElement.setAttribute("showDownloadDepMenu", "False");
      }
      // Attributes are already written, but returning false tells the caller not to attach this
      // element.
      if (showDamFileOnly() && !isDamFolder(parentNodePath, primaryType, isFile)) {
        return false;
      }
      return true;
    }
    catch (org.w3c.dom.DOMException exception) {
      CQConnectorUtil.WriteStringToLog(exception.getMessage());
      return true;
    }
  }
  /// <summary>
  /// Object entries are parsed with isNested false into the same parentElement, so their children
  /// are attached to it. A string entry equal to MIX_VERSIONABLE under jcr:mixinTypes sets version
  /// "Latest". Any exception is logged and the remaining entries are skipped.
  /// </summary>
  private void getArray(string cmsSession, string key, object value, org.w3c.dom.Element parentElement, org.w3c.dom.Document document, string parentNodePath, string userId, string primaryType, bool isFile) {
    try {
      org.json.simple.JSONArray jsonArray = (org.json.simple.JSONArray) value;
      for (int index = 0; index < jsonArray.size(); index++) {
        if (jsonArray.@get(index) is org.json.simple.JSONObject) {
          this.parseJson(cmsSession, (org.json.simple.JSONObject) jsonArray.@get(index), parentElement, document, parentNodePath, userId, primaryType, isFile, false);
        }
        else if (java.lang.String.instancehelper_equals(key, "jcr:mixinTypes") && java.lang.String.instancehelper_equals(java.lang.Object.instancehelper_toString(jsonArray.@get(index)), MIX_VERSIONABLE)) {
          parentElement.setAttribute("version", "Latest");
        }
      }
    }
    catch (System.Exception exception) {
      CQConnectorUtil.WriteStackToLog(exception);
    }
  }
  /// <summary>
  /// Returns the first child element whose name sorts after nodeName, ignoring case, or null to
  /// append. getElementsByTagName searches all descendants, so deeper elements are passed over.
  /// The order stays sorted only while every insert goes through this method.
  /// </summary>
  private org.w3c.dom.Element findNodeToInsertBefore(org.w3c.dom.Element parentElement, string nodeName) {
    // With sorting off, null makes the caller append children in key iteration order.
    if (!m_SortChildren) {
      return null;
    }
    try {
      org.w3c.dom.NodeList childNodes = parentElement.getElementsByTagName("node");
      for (int index = 0; index < childNodes.getLength(); index++) {
        org.w3c.dom.Element childElement = (org.w3c.dom.Element) childNodes.item(index);
        string childName = childElement.getAttributes().getNamedItem("name").getNodeValue();
        // The parent check restricts matches to direct children. Example: inserting "beta" among
        // "alpha" and "Gamma" returns the "Gamma" element, because the comparison ignores case.
        if (childElement.getParentNode() == parentElement && java.lang.String.instancehelper_compareToIgnoreCase(childName, nodeName) > 0) {
          return childElement;
        }
      }
    }
    catch (System.Exception exception) {
      CQConnectorUtil.WriteStackToLog(exception);
    }
    return null;
  }
  /// <summary>
  /// The first call for a session asks the server and stores the answer in the shared map. Later
  /// calls for that session reuse it, so a change on the server is not seen for the rest of the
  /// session.
  /// </summary>
  public static bool CQIsCustomPackageInstalled(string cmsSession) {
    java.util.HashMap sessionPackageMap = CQConnectorUtil.m_sessionCustomPackageInstalledMap;
    if (sessionPackageMap.containsKey(cmsSession)) {
      return ((java.lang.Boolean) sessionPackageMap.@get(cmsSession)).booleanValue();
    }
    bool isInstalled = MyHttpClient.IsCustomPackageInstalled(cmsSession);
    sessionPackageMap.put(cmsSession, java.lang.Boolean.valueOf(isInstalled));
    return isInstalled;
  }
}
