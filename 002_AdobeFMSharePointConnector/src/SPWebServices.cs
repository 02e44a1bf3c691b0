/*
 * Hand-written SOAP proxies for three SharePoint web services, built on the framework's
 * SoapHttpClientProtocol. The base constructor points each proxy at its service under the web URL
 * and gives it the repository's credentials. Each method calls Invoke with its arguments in
 * declared order and casts the returned values by position. Invoke looks up the calling method's
 * attributes by the name it is given, so that string has to match the method name.
 */
using System.Net;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml;

namespace Adobe.FM.SharePoint.Connector
{
    // SOAP clients for the SharePoint web services the connector calls under <web>/_vti_bin/.
    // A SOAP fault from the server is thrown as SoapException.

    internal abstract class SPWebService : SoapHttpClientProtocol
    {
        /// <summary>
        /// The namespace and SOAPAction prefix the three services share; each action is this prefix
        /// plus the operation name.
        /// </summary>
        public const string SoapNamespace = "http://schemas.microsoft.com/sharepoint/soap/";

        protected SPWebService(SPRepository repository, string strWebUrl, string strService)
        {
            this.Url = strWebUrl.TrimEnd('/') + "/_vti_bin/" + strService;
            // SPRepository builds a new NetworkCredential on each read, so every proxy holds its
            // own credential object.
            this.Credentials = repository.Credentials;
        }
    }

    [WebServiceBinding(Name = "WebsSoap", Namespace = SoapNamespace)]
    internal class SPWebsService : SPWebService
    {
        /// <summary>
        /// SPRepository.GetWebUrlForUrl creates this proxy against the server host, not against a
        /// particular web.
        /// </summary>
        public SPWebsService(SPRepository repository, string strWebUrl) : base(repository, strWebUrl, "Webs.asmx")
        {
        }

        [SoapDocumentMethod(SoapNamespace + "WebUrlFromPageUrl", RequestNamespace = SoapNamespace, ResponseNamespace = SoapNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string WebUrlFromPageUrl(string pageUrl)
        {
            // The single returned value is the URL of the web that contains the page.
            return (string)this.Invoke("WebUrlFromPageUrl", new object[] { pageUrl })[0];
        }
    }

    [WebServiceBinding(Name = "SiteDataSoap", Namespace = SoapNamespace)]
    internal class SPSiteDataService : SPWebService
    {
        public SPSiteDataService(SPRepository repository, string strWebUrl) : base(repository, strWebUrl, "SiteData.asmx")
        {
        }

        [SoapDocumentMethod(SoapNamespace + "GetURLSegments", RequestNamespace = SoapNamespace, ResponseNamespace = SoapNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool GetURLSegments(string strURL, out string strWebID, out string strBucketID, out string strListID, out string strItemID)
        {
            // results[0] holds the operation's return value and results[1] to results[4] hold the
            // out parameters in declared order; any other order would assign the IDs to the wrong
            // outputs.
            object[] results = this.Invoke("GetURLSegments", new object[] { strURL });
            strWebID = (string)results[1];
            strBucketID = (string)results[2];
            strListID = (string)results[3];
            strItemID = (string)results[4];
            return (bool)results[0];
        }
    }

    [WebServiceBinding(Name = "ListsSoap", Namespace = SoapNamespace)]
    internal class SPListsService : SPWebService
    {
        public SPListsService(SPRepository repository, string strWebUrl) : base(repository, strWebUrl, "Lists.asmx")
        {
        }

        [SoapDocumentMethod(SoapNamespace + "GetList", RequestNamespace = SoapNamespace, ResponseNamespace = SoapNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode GetList(string listName)
        {
            // Returns the list's schema as XML, which CreateDepFieldOnList searches for fields and
            // for the List element's Version attribute.
            return (XmlNode)this.Invoke("GetList", new object[] { listName })[0];
        }

        [SoapDocumentMethod(SoapNamespace + "UpdateList", RequestNamespace = SoapNamespace, ResponseNamespace = SoapNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode UpdateList(string listName, XmlNode listProperties, XmlNode newFields, XmlNode updateFields, XmlNode deleteFields, string listVersion)
        {
            // Arguments are sent in this order; CreateDepFieldOnList passes null for the
            // properties, updated fields and deleted fields it leaves unchanged.
            return (XmlNode)this.Invoke("UpdateList", new object[] { listName, listProperties, newFields, updateFields, deleteFields, listVersion })[0];
        }
    }
}
