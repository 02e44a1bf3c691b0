/*
 * Implements the node "show" views of the connector. The four CRXNodeShowVersion, Dependents,
 * Checkout and Children methods look the node up through CQNode and MyHttpClient, build a DOM
 * whose single "root" element collects the results, and write it as indented UTF-8 XML to a
 * uniquely named file under the TEMP directory. They return that file's path, not the XML itself.
 * The search, metadata and properties views instead return strings produced by other helpers. On
 * an exception most methods log the stack with nodePath, pass the message to SetErrorMessage and
 * return null, so callers must check for null before using the result.
 */
using System;
using javax.xml.parsers;
using javax.xml.transform;
using javax.xml.transform.dom;
using javax.xml.transform.stream;
using org.apache.commons.io;
using org.w3c.dom;

public partial class CQConnectorInterface : java.lang.Object
{
    /// <summary>
    /// Lists the node's versions: one "node" element for the current working copy, then one per
    /// entry in its version history. Returns null both when the node does not exist and when
    /// anything throws, but only the failure case sets an error message.
    /// </summary>
    public virtual string CRXNodeShowVersion(string cmsSession, string nodePath)
    {
        ClearOperationState();
        try
        {
            string userId = MyHttpClient.GetUserID(cmsSession);
            CQNode node = new CQNode(cmsSession, null, nodePath, userId);
            if (!node.exists())
            {
                return null;
            }
            DocumentBuilderFactory documentBuilderFactory = DocumentBuilderFactory.newInstance();
            DocumentBuilder documentBuilder = documentBuilderFactory.newDocumentBuilder();
            Document document = documentBuilder.newDocument();
            Element rootElement = document.createElement("root");
            document.appendChild(rootElement);
            CQConnectorUtil.WriteStringToLog("{ShowVersion} Get Node Name", nodePath);
            string name = node.getName();
            CQConnectorUtil.WriteStringToLog("{ShowVersion} Get Node Name", nodePath, true);
            CQConnectorUtil.WriteStringToLog("{ShowVersion} Get Node Path", nodePath);
            string path = node.getPath();
            CQConnectorUtil.WriteStringToLog("{ShowVersion} Get Node Path", nodePath, true);
            // The file type is the text after the last dot. "report.final.pdf" gives "pdf". A name
            // with no dot gives LastIndexOf = -1, so Substring(0) returns the whole name as the
            // type.
            int startIndex = name.LastIndexOf(".");
            string fileType = name.Substring(startIndex + 1);
            node.getBaseVersion();
            Element nodeElement = document.createElement("node");
            // The working-copy element is always first. It is marked version "latest" and, unlike
            // the history entries below, carries no createdon or versionlabel attribute.
            nodeElement.setAttribute("isLatestVersion", "True");
            nodeElement.setAttribute("serverpath", path);
            nodeElement.setAttribute("name", name);
            if (node.isCheckedOut())
            {
                nodeElement.setAttribute("ischeckedout", "True");
            }
            else
            {
                nodeElement.setAttribute("ischeckedout", "False");
            }
            nodeElement.setAttribute("version", "latest");
            nodeElement.setAttribute("filetype", fileType);
            if (node.isCheckedOutByCurrentUser())
            {
                nodeElement.setAttribute("isCheckedOutByCurrentUser", "True");
            }
            else
            {
                nodeElement.setAttribute("isCheckedOutByCurrentUser", "False");
            }
            rootElement.appendChild(nodeElement);
            // When this returns null the history block is skipped and the XML holds only the
            // working-copy element.
            string anyVersionNodePath = MyHttpClient.GetAnyVersionNodePath(cmsSession, nodePath);
            java.util.List versionLabels = null;
            // Labels come from the custom package's endpoint when it is installed. Otherwise they
            // are read from the version history further down, so versionLabels stays null if no history is
            // found.
            if (CQIsCustomPackageInstalled(cmsSession))
            {
                versionLabels = MyHttpClient.GetAnyVersionCommentsNodePath(cmsSession, nodePath);
            }
            if (anyVersionNodePath != null)
            {
                CQNode versionHistoryNode = new CQNode(cmsSession, null, anyVersionNodePath, userId);
                // Climbs one path segment at a time, e.g. "/x/y/z" then "/x/y" then "/x". It stops
                // at the first node typed NT_VERSIONHISTORY or the first path that does not exist;
                // in that second case exists() is false below and no history entries are written.
                while (versionHistoryNode.exists() && !versionHistoryNode.getNodeType().Equals(NT_VERSIONHISTORY))
                {
                    versionHistoryNode = new CQNode(cmsSession, null, versionHistoryNode.getPath().Substring(0, versionHistoryNode.getPath().LastIndexOf("/")), userId);
                }
                // A version-history node with no children produces no entries at all.
                if (versionHistoryNode.exists() && !versionHistoryNode.getChildren().isEmpty())
                {
                    // Without the custom package the labels are gathered from the history node
                    // itself. With it they were already fetched by the endpoint call above, so
                    // this branch does not overwrite them.
                    if (!CQIsCustomPackageInstalled(cmsSession))
                    {
                        versionLabels = getAllVersionLabels(cmsSession, versionHistoryNode);
                    }
                    java.util.Iterator iterator = versionHistoryNode.getChildren().iterator();
                    while (iterator.hasNext())
                    {
                        string childName = (string)iterator.next();
                        // The labels child and the root-version child are not real versions and
                        // are skipped. Every other child name becomes the element's version
                        // attribute.
                        if (!childName.Equals(JCR_VERSION_LABELS))
                        {
                            if (childName.Equals(JCR_VERSION_ROOT))
                            {
                                continue;
                            }
                            CQNode versionNode = new CQNode(cmsSession, null, versionHistoryNode.getPath() + "/" + childName, userId);
                            nodeElement = document.createElement("node");
                            nodeElement.setAttribute("isLatestVersion", "False");
                            nodeElement.setAttribute("serverpath", path);
                            nodeElement.setAttribute("name", name);
                            nodeElement.setAttribute("version", childName);
                            CQConnectorUtil.WriteStringToLog("{ShowVersion} Version Node Property jcr:created", nodePath);
                            nodeElement.setAttribute("createdon", versionNode.getCreated());
                            CQConnectorUtil.WriteStringToLog("{ShowVersion} Version Node Property jcr:created", nodePath, true);
                            // The check-out attributes on every history entry are read from the
                            // current node, not the version node, so all entries repeat the
                            // working copy's state.
                            if (node.isCheckedOut())
                            {
                                nodeElement.setAttribute("ischeckedout", "True");
                            }
                            else
                            {
                                nodeElement.setAttribute("ischeckedout", "False");
                            }
                            // The label text for this entry is found by matching the version
                            // node's UUID against the label list gathered earlier.
                            nodeElement.setAttribute("versionlabel", getVersionLabels(versionLabels, versionNode.getUUID()));
                            nodeElement.setAttribute("filetype", fileType);
                            CQConnectorUtil.WriteStringToLog("{ShowVersion} Version Node Is CheckedOut By Current User", nodePath);
                            if (node.isCheckedOutByCurrentUser())
                            {
                                nodeElement.setAttribute("isCheckedOutByCurrentUser", "True");
                            }
                            else
                            {
                                nodeElement.setAttribute("isCheckedOutByCurrentUser", "False");
                            }
                            CQConnectorUtil.WriteStringToLog("{ShowVersion} Version Node Is CheckedOut By Current User", nodePath, true);
                            rootElement.appendChild(nodeElement);
                        }
                    }
                }
            }
            // Serialization settings shared by all four file-producing views: UTF-8, keep the XML
            // declaration, indent. The indent width of 2 is set under both the Xalan key and the
            // XSLT key so it takes effect with either transformer implementation.
            TransformerFactory transformerFactory = TransformerFactory.newInstance();
            Transformer transformer = transformerFactory.newTransformer();
            transformer.setOutputProperty("encoding", "utf-8");
            transformer.setOutputProperty("omit-xml-declaration", "no");
            transformer.setOutputProperty("indent", "yes");
            transformer.setOutputProperty("{http://xml.apache.org/xalan}indent-amount", "2");
            transformer.setOutputProperty("{http://xml.apache.org/xslt}indent-amount", "2");
            DOMSource domSource = new DOMSource(document);
            // The output file sits in the directory named by the TEMP environment variable. The
            // caller receives its path and is responsible for reading it.
            java.io.File file = new java.io.File(generateUniqueXmlFileName(java.lang.System.getenv("TEMP")));
            StreamResult streamResult = new StreamResult(file);
            transformer.transform(domSource, streamResult);
            return file.toString();
        }
        catch (Exception ex)
        {
            // Every failure ends here. The stack is logged against nodePath, the message is stored
            // for the caller, and null is returned.
            CQConnectorUtil.WriteStackToLog(ex, nodePath);
            SetErrorMessage(java.lang.Throwable.instancehelper_getMessage(ex));
            return null;
        }
    }

    /// <summary>
    /// Returns a CustomPair whose value is the dependants list and whose key says whether the node
    /// has dependants. A lookup happens only when the custom package is installed and the
    /// lowercased extension is in TraverserExtension. GetResolveOneLevelDepOnOrOf then chooses the
    /// single-level BFS call or the full BFS call; in every other case the result is an empty list
    /// with key false.
    /// </summary>
    public static CustomPair CheckandGetFMDependants(string cmsSession, string parentNodePath)
    {
        java.util.List list = new java.util.ArrayList();
        bool hasDependants = false;
        if (CQIsCustomPackageInstalled(cmsSession))
        {
            // For example "/content/dam/a.INDD" gives "indd", so the extension check ignores
            // letter case.
            string extension = FilenameUtils.getExtension(parentNodePath).ToLower();
            bool isTraversable = CQConnectorUtil.TraverserExtension.contains(extension);
            if (CQConnectorUtil.GetResolveOneLevelDepOnOrOf())
            {
                if (isTraversable)
                {
                    list = MyHttpClient.GetAllDependantsByBFSLevel1(cmsSession, parentNodePath);
                    // Only a list with two or more entries counts as having dependants. Size 0 or
                    // 1 gives false, size 3 gives true. The single-level branch and the full
                    // branch apply the same rule.
                    if (list.size() <= 0)
                    {
                        hasDependants = false;
                    }
                    else if (list.size() == 1)
                    {
                        hasDependants = false;
                    }
                    else
                    {
                        hasDependants = true;
                    }
                }
                else
                {
                    hasDependants = false;
                }
            }
            else if (isTraversable)
            {
                list = MyHttpClient.GetAllDependantsByBFS(cmsSession, parentNodePath);
                if (list.size() <= 0)
                {
                    hasDependants = false;
                }
                else if (list.size() == 1)
                {
                    hasDependants = false;
                }
                else
                {
                    hasDependants = true;
                }
            }
            else
            {
                hasDependants = false;
            }
        }
        // A pair is always returned, never null. If no lookup ran, its list is the empty ArrayList
        // created at the start.
        CustomPair result = new CustomPair();
        result.value = list;
        result.key = hasDependants;
        return result;
    }

    /// <summary>
    /// Builds the dependency XML for nodePath and passes allDependents straight to
    /// getDependencyData. Unlike the version and checkout views, it does not check that the node
    /// exists before starting.
    /// </summary>
    public virtual string CRXNodeShowDependents(string cmsSession, string nodePath, bool allDependents)
    {
        CQConnectorUtil.WriteStringToLog("{CRXNodeShowDependents} nodePath " + nodePath);
        ClearOperationState();
        try
        {
            string userId = MyHttpClient.GetUserID(cmsSession);
            CQNode parentCQNode = new CQNode(cmsSession, null, nodePath, userId);
            DocumentBuilderFactory documentBuilderFactory = DocumentBuilderFactory.newInstance();
            DocumentBuilder documentBuilder = documentBuilderFactory.newDocumentBuilder();
            Document document = documentBuilder.newDocument();
            Element element = document.createElement("root");
            document.appendChild(element);
            CQConnectorUtil.WriteStringToLog("{ShowDependents} Get Dependency Data", nodePath);
            // getDependencyData fills this set with Element objects created from the document. The
            // set's iteration order decides the order of children under root.
            ConcurrentHashSet concurrentHashSet = new ConcurrentHashSet();
            // The executor must be started before the dependency walk and shut down afterwards,
            // even when the walk throws. The cyclic-dependency map is cleared so the next call
            // does not see nodes from this one as already visited.
            initExecutor();
            try
            {
                // The finally block runs whether or not the walk throws, so the executor is always
                // shut down and the cyclic-dependency map cleared before control leaves. The next
                // call therefore starts with a fresh map.
                getDependencyData(parentCQNode, cmsSession, document, allDependents, concurrentHashSet);
            }
            finally
            {
                exitExecutor();
                ClearCyclicDependancyMapDep();
            }
            // Elements are attached to root only here, after the executor has been shut down.
            // While the walk runs, the DOM tree itself is not changed.
            java.util.Iterator iterator = concurrentHashSet.iterator();
            while (iterator.hasNext())
            {
                Element current = (Element)iterator.next();
                element.appendChild(current);
            }
            CQConnectorUtil.WriteStringToLog("{ShowDependents} Get Dependency Data", nodePath, true);
            TransformerFactory newInstance = TransformerFactory.newInstance();
            Transformer transformer = newInstance.newTransformer();
            transformer.setOutputProperty("encoding", "utf-8");
            transformer.setOutputProperty("omit-xml-declaration", "no");
            transformer.setOutputProperty("indent", "yes");
            transformer.setOutputProperty("{http://xml.apache.org/xalan}indent-amount", "2");
            transformer.setOutputProperty("{http://xml.apache.org/xslt}indent-amount", "2");
            DOMSource domSource = new DOMSource(document);
            java.io.File file = new java.io.File(generateUniqueXmlFileName(java.lang.System.getenv("TEMP")));
            StreamResult streamResult = new StreamResult(file);
            transformer.transform(domSource, streamResult);
            return file.toString();
        }
        catch (Exception ex)
        {
            CQConnectorUtil.WriteStackToLog(ex, nodePath);
            SetErrorMessage(java.lang.Throwable.instancehelper_getMessage(ex));
            return null;
        }
    }

    /// <summary>
    /// Writes the checked-out files found under nodePath as XML. Returns null without an error
    /// message if the node does not exist.
    /// </summary>
    public virtual string CRXNodeShowCheckout(string cmsSession, string nodePath)
    {
        CQConnectorUtil.WriteStringToLog("{CRXNodeShowCheckout} nodePath " + nodePath);
        ClearOperationState();
        try
        {
            CQNode cQNode = new CQNode(cmsSession, null, nodePath, MyHttpClient.GetUserID(cmsSession));
            CQConnectorUtil.WriteStringToLog("{CRXNodeShowCheckout} cqRootNode " + cQNode.getPath());
            if (!cQNode.exists())
            {
                return null;
            }
            DocumentBuilderFactory documentBuilderFactory = DocumentBuilderFactory.newInstance();
            DocumentBuilder documentBuilder = documentBuilderFactory.newDocumentBuilder();
            Document document = documentBuilder.newDocument();
            Element element = document.createElement("root");
            document.appendChild(element);
            CQConnectorUtil.WriteStringToLog("{ShowDependents} Get Checked Out Files", nodePath);
            // getCheckoutFiles appends its results directly under the root element passed in. The
            // document is serialized only after it returns.
            getCheckoutFiles(cmsSession, cQNode, document, element);
            CQConnectorUtil.WriteStringToLog("{ShowDependents} Get Checked Out Files", nodePath, true);
            TransformerFactory transformerFactory = TransformerFactory.newInstance();
            Transformer transformer = transformerFactory.newTransformer();
            transformer.setOutputProperty("encoding", "utf-8");
            transformer.setOutputProperty("omit-xml-declaration", "no");
            transformer.setOutputProperty("indent", "yes");
            transformer.setOutputProperty("{http://xml.apache.org/xalan}indent-amount", "2");
            transformer.setOutputProperty("{http://xml.apache.org/xslt}indent-amount", "2");
            DOMSource domSource = new DOMSource(document);
            java.io.File file = new java.io.File(generateUniqueXmlFileName(java.lang.System.getenv("TEMP")));
            StreamResult streamResult = new StreamResult(file);
            transformer.transform(domSource, streamResult);
            CQConnectorUtil.WriteStringToLog("{CRXNodeShowCheckout} xmlFile " + file.toString());
            return file.toString();
        }
        catch (Exception ex)
        {
            CQConnectorUtil.WriteStackToLog(ex, nodePath);
            SetErrorMessage(java.lang.Throwable.instancehelper_getMessage(ex));
            return null;
        }
    }

    /// <summary>
    /// Lists the node's children. It fetches the Sling JSON rendering with depth selector ".1",
    /// which returns the node plus one level of children, and converts it to XML through parseJson.
    /// </summary>
    public virtual string CRXNodeShowChildren(string cmsSession, string nodePath)
    {
        CQConnectorUtil.WriteStringToLog("{CRXNodeShowChildren} nodePath " + nodePath);
        ClearOperationState();
        try
        {
            string nodeJson = MyHttpClient.GetMetaDataInfoAsString(cmsSession, nodePath + ".1.json");
            // An empty or missing response means nothing to show. It returns null without setting
            // an error message.
            if (nodeJson == null || nodeJson.Length == 0)
            {
                return null;
            }
            // If the response is not a JSON object, the cast or the parser throws. That exception
            // is handled by the catch below like any other failure.
            org.json.simple.JSONObject json = (org.json.simple.JSONObject)new org.json.simple.parser.JSONParser().parse(nodeJson);
            Document document = DocumentBuilderFactory.newInstance().newDocumentBuilder().newDocument();
            Element element = document.createElement("root");
            document.appendChild(element);
            parseJson(cmsSession, json, element, document, nodePath, MyHttpClient.GetUserID(cmsSession), null, false, false);
            Transformer transformer = TransformerFactory.newInstance().newTransformer();
            transformer.setOutputProperty("encoding", "utf-8");
            transformer.setOutputProperty("omit-xml-declaration", "no");
            transformer.setOutputProperty("indent", "yes");
            transformer.setOutputProperty("{http://xml.apache.org/xalan}indent-amount", "2");
            transformer.setOutputProperty("{http://xml.apache.org/xslt}indent-amount", "2");
            java.io.File file = new java.io.File(generateUniqueXmlFileName(java.lang.System.getenv("TEMP")));
            transformer.transform(new DOMSource(document), new StreamResult(file));
            CQConnectorUtil.WriteStringToLog("{CRXNodeShowChildren} xmlFile " + file.toString());
            return file.toString();
        }
        catch (Exception ex)
        {
            CQConnectorUtil.WriteStackToLog(ex, nodePath);
            SetErrorMessage(java.lang.Throwable.instancehelper_getMessage(ex));
            return null;
        }
    }

    /// <summary>
    /// Runs a full-text search under nodePath and returns whatever createSearchResult builds from
    /// the JSON response. A null path or search string returns null before the try, without an
    /// error message.
    /// </summary>
    public virtual string CRXNodeShowResult(string cmsSession, string nodePath, string searchString)
    {
        ClearOperationState();
        if (nodePath == null || searchString == null)
        {
            return null;
        }
        try
        {
            java.lang.StringBuilder stringBuilder = new java.lang.StringBuilder();
            string userId = MyHttpClient.GetUserID(cmsSession);
            CQNode cQNode = new CQNode(cmsSession, null, nodePath, userId);
            if (IsValidFileNodeType(cQNode.getNodeType()))
            {
                CQConnectorUtil.WriteStringToLog("{ShowResult} Get Parent", nodePath);
                // If the node is a file, the search runs on its parent folder instead. For example
                // "/content/dam/f/a.pdf" searches "/content/dam/f"; a parent that does not exist
                // gives null.
                CQNode cQNode2 = new CQNode(cmsSession, null, nodePath.Substring(0, nodePath.LastIndexOf("/")), userId);
                if (!cQNode2.exists())
                {
                    return null;
                }
                cQNode = cQNode2;
                CQConnectorUtil.WriteStringToLog("{ShowResult} Get Parent", nodePath, true);
            }
            // The predicates are assembled as one ampersand-separated query string.
            // p.hitwriter=full asks for full hit data, and p.limit=-1 with p.offset=0 requests
            // every hit from the first onward.
            stringBuilder.append("p.hitwriter=full&");
            CQConnectorUtil.WriteStringToLog("{ShowResult} Node allows DAM", nodePath);
            // The search is restricted to main dam:Asset nodes only when the search root is a DAM
            // asset. Otherwise every node type under the path can match.
            if (cQNode.isDamAsset())
            {
                stringBuilder.append("mainasset=true&");
                stringBuilder.append("type=dam:Asset&");
            }
            CQConnectorUtil.WriteStringToLog("{ShowResult} Node allows DAM", nodePath, true);
            // Results come back ordered by path.
            stringBuilder.append("orderby=path&");
            stringBuilder.append("path=" + cQNode.getPath() + "&");
            stringBuilder.append("fulltext=" + searchString + "&");
            stringBuilder.append("p.limit=-1&");
            stringBuilder.append("p.offset=0");
            CQConnectorUtil.WriteStringToLog("{ShowResult} Execute Query", nodePath);
            string jsonString = executeQuery(cmsSession, stringBuilder);
            CQConnectorUtil.WriteStringToLog("{ShowResult} Execute Query", nodePath, true);
            // An empty response body is treated as no results and returns null.
            if (jsonString.Length == 0)
            {
                return null;
            }
            CQConnectorUtil.WriteStringToLog("{ShowResult} Create search result", nodePath);
            string searchResult = createSearchResult(cmsSession, jsonString);
            CQConnectorUtil.WriteStringToLog("{ShowResult} Create search result", nodePath, true);
            return searchResult;
        }
        catch (Exception ex)
        {
            CQConnectorUtil.WriteStackToLog(ex, nodePath);
            SetErrorMessage(java.lang.Throwable.instancehelper_getMessage(ex));
        }
        return null;
    }

    /// <summary>
    /// Returns the metadata content for a node that exists and is a DAM asset. Any other node gives
    /// null with no error message; only an exception sets one.
    /// </summary>
    public virtual string CRXNodeShowMetadata(string cmsSession, string nodePath)
    {
        CQConnectorUtil.WriteStringToLog("{CRXNodeShowMetadata} nodePath " + nodePath);
        ClearOperationState();
        try
        {
            CQNode cQNode = new CQNode(cmsSession, null, nodePath, MyHttpClient.GetUserID(cmsSession));
            if (cQNode.exists() && cQNode.isDamAsset())
            {
                CQConnectorUtil.WriteStringToLog("{ShowMetadata} Get Metadata Info", nodePath);
                string content = MyHttpClient.GetMetaDataInfo(cmsSession, nodePath + CONTENT_METADATA_JSON, MyHttpClient._METADATA_);
                CQConnectorUtil.WriteStringToLog("{ShowMetadata} Get Metadata Info", nodePath, true);
                return content;
            }
        }
        catch (Exception ex)
        {
            CQConnectorUtil.WriteStackToLog(ex, nodePath);
            SetErrorMessage(java.lang.Throwable.instancehelper_getMessage(ex));
        }
        return null;
    }

    /// <summary>
    /// Returns the node's own properties using the ".0.json" selector, which excludes children. The
    /// call is not wrapped in try/catch, so exceptions from GetMetaDataInfo reach the caller
    /// instead of becoming an error message.
    /// </summary>
    public virtual string CRXNodeShowProperties(string cmsSession, string nodePath)
    {
        CQConnectorUtil.WriteStringToLog("{CRXNodeShowProperties} nodePath " + nodePath);
        ClearOperationState();
        return MyHttpClient.GetMetaDataInfo(cmsSession, nodePath + ".0.json", "nodeProperties.json");
    }

    public static object CRXGetNode(string cmsSession, string cmsObjectPath)
    {
        return null;
    }

    /// <summary>
    /// Reports whether the node is a DAM asset. It does not clear or set the operation state; an
    /// exception is only logged and yields false, so false covers both "not an asset" and "lookup
    /// failed".
    /// </summary>
    public virtual bool CQNodeSupportsDamAsset(string cmsSession, string nodePath)
    {
        try
        {
            CQNode cQNode = new CQNode(cmsSession, null, nodePath, MyHttpClient.GetUserID(cmsSession));
            return cQNode.isDamAsset();
        }
        catch (Exception ex)
        {
            CQConnectorUtil.WriteStackToLog(ex, nodePath);
            return false;
        }
    }
}
