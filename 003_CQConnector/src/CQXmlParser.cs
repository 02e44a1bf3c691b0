/*
 * Reads XML with the Java DOM API into the values the connector works with: lists of CQFileNode
 * entries, each a node name with its relative dependent paths; the same lists grouped under target
 * folders; a package version from a package listing string; and cache settings from the preference
 * file. Every parse builds its DocumentBuilder from NewDocumentBuilderFactory. parseXML and
 * parseFolderXML share the same per-node extraction and differ only in how they group nodes.
 * GetCacheInitDetails writes its results into static fields of CQConnectorUtil, which
 * InMemoryCache reads for its expiry times.
 */
using System;
using java.io;
using java.util;
using javax.xml.parsers;
using javax.xml.xpath;
using org.w3c.dom;
using org.xml.sax;

public class CQXmlParser
{
    /// <summary>
    /// Turns off external general and parameter entities and loading of external DTDs, so documents
    /// that refer to outside entities or a DTD are parsed without including them.
    /// </summary>
    private static DocumentBuilderFactory NewDocumentBuilderFactory()
    {
        DocumentBuilderFactory factory = DocumentBuilderFactory.newInstance();
        factory.setFeature("http://xml.org/sax/features/external-general-entities", false);
        factory.setFeature("http://xml.org/sax/features/external-parameter-entities", false);
        factory.setFeature("http://apache.org/xml/features/nonvalidating/load-external-dtd", false);
        return factory;
    }

    //Parse XML Content for the file list
    public static ArrayList parseXML(String xmlFile)
    {
        // Returns one CQFileNode per "node" element. A missing file gives an empty list, and any
        // exception gives the entries completed before it was thrown.
        ArrayList filelist = new ArrayList();
        File file = new File(xmlFile);
        if (file.exists())
        {
            try
            {
                DocumentBuilderFactory dbFactory = NewDocumentBuilderFactory();
                DocumentBuilder dBuilder = dbFactory.newDocumentBuilder();
                Document doc = dBuilder.parse(file);

                // getElementsByTagName finds "node" elements at any depth, in document order.
                NodeList nList = doc.getElementsByTagName("node");
                //Loop through all nodes
                for (int temp = 0; temp < nList.getLength(); temp++)
                {
                    Node nNode = nList.item(temp);
                    // The name is the trimmed value of the first child, so each node must begin
                    // with its text. An empty node, or one whose first child is an element, throws
                    // here and ends the whole parse in the catch below.
                    String nodeName = nNode.getFirstChild().getNodeValue().Trim();
                    CQConnectorUtil.WriteStringToLog("XML PARSE: New node", nodeName);
                    ArrayList nodeDependentList = new ArrayList();

                    //This is the node.
                    //Now get the contents of it.
                    //Look through the direct children of this node to search for uri nodes
                    for (Node childNode = nNode.getFirstChild(); childNode != null; childNode = childNode.getNextSibling())
                    {
                        //Dependent jcr_path is found
                        if (childNode.getNodeType() == Node.__Fields.ELEMENT_NODE)
                        {
                            //Reinstate any escape chars with their corresponding values ie replacing percentage with 25 as xsl only replaces % char in result.
                            String dependent = childNode.getFirstChild().getNodeValue().Trim().Replace("%20", " ").Replace("%", "%25").Replace("+","%2b");
                            // Only "%20" is really decoded, because every other "%" and "+" is
                            // escaped first. Traced: "a%20b+c%41" becomes "a b+c%41", then "a
                            // b+c%2541", then "a b%2bc%2541", and decodes to "a b+c%41".
                            dependent = java.net.URLDecoder.decode(dependent, "UTF-8");
                            File depFile = new File(dependent);
                            // Dependents that are absolute paths are logged and left out of the
                            // node's list.
                            if (depFile.isAbsolute())
                            {
                                CQConnectorUtil.WriteStringToLog("XML PARSE: Dependent not added", dependent);
                                continue;
                            }
                            CQConnectorUtil.WriteStringToLog("XML PARSE: Dependent added", dependent);
                            // Separators are normalised, so "dir\sub\a.dita" is stored as
                            // "dir/sub/a.dita".
                            nodeDependentList.add(dependent.Replace('\\', '/'));
                        }
                    }
                    filelist.add(new CQFileNode(nodeName, nodeDependentList));
                }
            }
            catch (Exception e)
            {
                // The whole parse shares one catch, so a bad node anywhere stops every later node
                // from being read.
                CQConnectorUtil.WriteStackToLog(e, xmlFile);
            }
        }
        return filelist;
    }

    //Parse XML Content for the file list grouped by target folder
    public static List parseFolderXML(String xmlFile)
    {
        // Returns AbstractMap.SimpleEntry items, each pairing a target string with an ArrayList of
        // CQFileNode. A missing file gives an empty list.
        ArrayList folderList = new ArrayList();
        File file = new File(xmlFile);
        if (file.exists())
        {
            try
            {
                DocumentBuilderFactory dbFactory = NewDocumentBuilderFactory();
                DocumentBuilder dBuilder = dbFactory.newDocumentBuilder();
                Document doc = dBuilder.parse(file);

                NodeList nList = doc.getElementsByTagName("node");
                ArrayList filelist = new ArrayList();
                // Grouping state: target is the folder of the group being filled and filelist
                // holds its nodes. Only a node carrying a non-empty target attribute starts a new
                // group.
                String target = "";
                for (int temp = 0; temp < nList.getLength(); temp++)
                {
                    Node nNode = nList.item(temp);
                    // getAttribute returns an empty string when the attribute is absent, so such a
                    // node stays in the current group.
                    String nodeTarget = ((Element)nNode).getAttribute("target");
                    if (!String.IsNullOrEmpty(nodeTarget))
                    {
                        // Traced for nodes A, B(target=x), C, D(target=y) and E: A is collected
                        // while target is still empty and is never stored. B starts x, D stores
                        // (x,[B,C]), and the end stores (y,[D,E]). Repeating the same target later
                        // adds a second, separate entry.
                        if (!String.IsNullOrEmpty(target) && filelist.size() != 0)
                        {
                            AbstractMap.SimpleEntry entry = new AbstractMap.SimpleEntry(target, filelist);
                            folderList.add(entry);
                        }
                        target = nodeTarget;
                        filelist = new ArrayList();
                    }

                    // Same name and dependent extraction as parseXML.
                    String nodeName = nNode.getFirstChild().getNodeValue().Trim();
                    CQConnectorUtil.WriteStringToLog("XML PARSE: New node", nodeName);
                    ArrayList nodeDependentList = new ArrayList();

                    for (Node childNode = nNode.getFirstChild(); childNode != null; childNode = childNode.getNextSibling())
                    {
                        if (childNode.getNodeType() == Node.__Fields.ELEMENT_NODE)
                        {
                            // As in parseXML, "%20" becomes a space before the other escapes.
                            String dependent = childNode.getFirstChild().getNodeValue().Trim().Replace("%20", " ").Replace("%", "%25").Replace("+", "%2b");
                            dependent = java.net.URLDecoder.decode(dependent, "UTF-8");
                            File depFile = new File(dependent);
                            if (depFile.isAbsolute())
                            {
                                CQConnectorUtil.WriteStringToLog("XML PARSE: Dependent not added", dependent);
                                continue;
                            }
                            CQConnectorUtil.WriteStringToLog("XML PARSE: Dependent added", dependent);
                            nodeDependentList.add(dependent.Replace('\\', '/'));
                        }
                    }
                    filelist.add(new CQFileNode(nodeName, nodeDependentList));
                }
                // Stores the last open group, which no later target attribute would flush.
                if (!String.IsNullOrEmpty(target) && filelist.size() != 0)
                {
                    AbstractMap.SimpleEntry lastEntry = new AbstractMap.SimpleEntry(target, filelist);
                    folderList.add(lastEntry);
                }
            }
            catch (Exception e)
            {
                // Groups already flushed are returned, and the group being filled when the
                // exception hit is dropped.
                CQConnectorUtil.WriteStackToLog(e, xmlFile);
            }
        }
        return folderList;
    }

    /// <summary>
    /// Takes the package listing as an XML string, not a path. Returns the version text, or null
    /// when parsing fails or nothing matches.
    /// </summary>
    public static String GetVersionFromCQPackageList(String packmgr)
    {
        try
        {
            DocumentBuilderFactory dbFactory = NewDocumentBuilderFactory();
            dbFactory.setValidating(false);
            DocumentBuilder dBuilder = dbFactory.newDocumentBuilder();
            InputSource source = new InputSource(new StringReader(packmgr));
            Document doc = dBuilder.parse(source);
            // Selects the version child of every package element at any depth whose group child
            // equals the literal in the expression.
            XPathExpression expression = XPathFactory.newInstance().newXPath().compile("//package[group='com.adobe.fmdita']/version");
            NodeList nList = (NodeList)expression.evaluate(doc, XPathConstants.NODESET);
            // Only the first match is read. With no match the item is null, the text read throws,
            // and the catch returns null.
            Element versionElement = (Element)nList.item(0);
            return ((Node)versionElement).getTextContent();
        }
        catch (Exception e)
        {
            CQConnectorUtil.WriteStackToLog(e);
        }
        return null;
    }

    /// <summary>
    /// Loads three settings from the preference file into CQConnectorUtil, in order: cache
    /// capacity, single-level TTL and multi-level TTL. Only the first element of each name is read.
    /// An absent element leaves its field as it was.
    /// </summary>
    public static void GetCacheInitDetails()
    {
        String preferenceFile = CQConnectorUtil.CQPREFERENCEFILE;
        try
        {
            DocumentBuilderFactory dbFactory = NewDocumentBuilderFactory();
            DocumentBuilder dBuilder = dbFactory.newDocumentBuilder();
            Document doc = dBuilder.parse(preferenceFile);
            ((Node)doc.getDocumentElement()).normalize();
            if (doc != null)
            {
                NodeList capacityList = doc.getElementsByTagName("MaxCapacityOfUriCache");
                if (capacityList != null && capacityList.getLength() > 0)
                {
                    Element capacityElement = (Element)capacityList.item(0);
                    String capacityValue = capacityElement.getAttribute("value");
                    // An element present without a usable value attribute resets the field to this
                    // default, as the TTLs do with 1000 and 2000.
                    int capacity = 50000;
                    if (!String.IsNullOrEmpty(capacityValue))
                    {
                        // A non-numeric value throws, and the catch then skips every setting after
                        // this one. A bad capacity, for example, leaves both TTL fields unchanged.
                        capacity = java.lang.Integer.parseInt(capacityValue);
                    }
                    CQConnectorUtil.MaxCacheCapacity = java.lang.Integer.valueOf(capacity);
                }

                NodeList singleLevelList = doc.getElementsByTagName("SingleLevelTTL");
                if (singleLevelList != null && singleLevelList.getLength() > 0)
                {
                    Element singleLevelElement = (Element)singleLevelList.item(0);
                    String singleLevelValue = singleLevelElement.getAttribute("value");
                    // InMemoryCache.refer compares the TTLs with differences between epoch
                    // milliseconds, so these are milliseconds.
                    int singleLevelTTL = 1000;
                    if (!String.IsNullOrEmpty(singleLevelValue))
                    {
                        singleLevelTTL = java.lang.Integer.parseInt(singleLevelValue);
                    }
                    CQConnectorUtil.SingleLevelTTL = java.lang.Integer.valueOf(singleLevelTTL);
                }

                NodeList multiLevelList = doc.getElementsByTagName("MultiLevelTTL");
                if (multiLevelList != null && multiLevelList.getLength() > 0)
                {
                    Element multiLevelElement = (Element)multiLevelList.item(0);
                    String multiLevelValue = multiLevelElement.getAttribute("value");
                    int multiLevelTTL = 2000;
                    if (!String.IsNullOrEmpty(multiLevelValue))
                    {
                        multiLevelTTL = java.lang.Integer.parseInt(multiLevelValue);
                    }
                    CQConnectorUtil.MultiLevelTTL = java.lang.Integer.valueOf(multiLevelTTL);
                }
            }
        }
        catch (Exception e)
        {
            CQConnectorUtil.WriteStackToLog(e);
        }
    }
}
