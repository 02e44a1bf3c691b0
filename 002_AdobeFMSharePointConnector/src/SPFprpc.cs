/*
 * Updates a SharePoint document's metadata through the FrontPage RPC protocol. SetDocumentMetaInfo
 * builds a bracketed meta-info vector from an SPDocumentInfo, escaping each value, then
 * form-encodes it together with the method and document name. Post sends that body with network
 * credentials built from the stored user, password and domain, and returns the server's answer as
 * text. A status item in the answer is turned into a SoapException.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Web.Services.Protocols;

namespace Adobe.FM.SharePoint.Connector
{
    /// <summary>
    /// FrontPage Server Extensions RPC client (POSTs to /_vti_bin/_vti_aut/author.dll). An error
    /// status in the server's answer is thrown as SoapException.
    /// </summary>
    internal class SPFprpc
    {
        #region Private Members
        private string m_strUserName;
        private string m_strPassword;
        private string m_strSPHost;
        private string m_strDomain;
        private string m_strUserDisplayName;
        #endregion

        public SPFprpc(string strUserName, string strPassword, string strSPHost, string strDomain, string strUserDisplayName)
        {
            m_strUserName = strUserName;
            m_strPassword = strPassword;
            m_strSPHost = strSPHost.TrimEnd('/');
            m_strDomain = strDomain;
            m_strUserDisplayName = strUserDisplayName;
        }

        /// <summary>
        /// Sets the document's modified-by, modified time and the given properties ("set document
        /// meta-info"); the file name is the document's URL or its server-relative path.
        /// </summary>
        public void SetDocumentMetaInfo(string strFileName, SPDocumentInfo docInfo)
        {
            StringBuilder metaInfo = new StringBuilder("[");
            // Entries are separated by ';' and each one reads name;type|value. This is why Escape
            // puts a backslash before those delimiters when they appear inside a value.
            metaInfo.Append("vti_modifiedby;SR|").Append(Escape(docInfo.ModifiedBy));
            // InvariantCulture keeps the month abbreviation in English on any machine; the offset
            // is literal text, so the stored time is sent as it is.
            metaInfo.Append(";vti_timelastmodified;TR|").Append(docInfo.ModifiedDate.ToString("dd MMM yyyy HH:mm:ss -0000", CultureInfo.InvariantCulture));
            foreach (SPDocumentProperty prop in docInfo.Properties)
            {
                // Custom properties follow the two fixed entries, with both name and value
                // escaped; a null value is sent as empty.
                metaInfo.Append(';').Append(Escape(prop.Name)).Append(";SW|").Append(Escape(prop.Value));
            }
            metaInfo.Append(']');

            string strDocName = strFileName;
            Uri uri;
            if (Uri.TryCreate(strFileName, UriKind.Absolute, out uri))
            {
                strDocName = Uri.UnescapeDataString(uri.AbsolutePath);
            }
            // The leading slash is trimmed so the name is relative to service_name "/", and each
            // value is percent-encoded; for example, "/Docs/My File.fm" is sent as
            // "Docs%2FMy%20File.fm".
            string strBody = "method=" + Uri.EscapeDataString("set document meta-info:12.0.0.000")
                + "&service_name=" + Uri.EscapeDataString("/")
                + "&document_name=" + Uri.EscapeDataString(strDocName.TrimStart('/'))
                + "&meta_info=" + Uri.EscapeDataString(metaInfo.ToString());

            string strAnswer = Post(strBody);
            // Success is detected only by the absence of a "<li>status=" item; any answer without
            // one counts as success.
            int nStatus = strAnswer.IndexOf("<li>status=", StringComparison.Ordinal);
            if (nStatus >= 0)
            {
                string strMsg = strAnswer.Substring(nStatus);
                int nMsg = strMsg.IndexOf("<li>msg=", StringComparison.Ordinal);
                // Takes the text after "<li>msg=" (8 characters) up to the end of that line; with
                // no msg item, everything from the status item onward becomes the message.
                strMsg = nMsg < 0 ? strMsg : strMsg.Substring(nMsg + 8).Split('\n')[0];
                throw new SoapException(strMsg, SoapException.ServerFaultCode);
            }
        }

        private string Post(string strBody)
        {
            // Each call goes to author.dll under the trimmed host.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(m_strSPHost + "/_vti_bin/_vti_aut/author.dll");
            request.Method = "POST";
            request.Credentials = new NetworkCredential(m_strUserName, m_strPassword, m_strDomain);
            request.ContentType = "application/x-www-form-urlencoded";
            request.Headers["X-Vermeer-Content-Type"] = "application/x-www-form-urlencoded";
            // After percent-encoding the body is pure ASCII, so its UTF-8 bytes match its
            // characters one for one.
            byte[] data = Encoding.UTF8.GetBytes(strBody);
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
            }
            // GetResponse throws WebException for an HTTP error status, so only a successful HTTP
            // answer reaches the status check.
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        // Characters that delimit a meta-info vector are escaped with a backslash.
        private static string Escape(string strValue)
        {
            StringBuilder sb = new StringBuilder();
            // A null value is treated as an empty string.
            foreach (char c in strValue ?? string.Empty)
            {
                // Backslash, semicolon, pipe, both brackets and the equals sign each get a
                // backslash before them; for example, "a;b" becomes "a\;b".
                if ("\\;|[]=".IndexOf(c) >= 0)
                {
                    sb.Append('\\');
                }
                sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
