/*
 * Creates folders and uploads files on a content server over HTTP, using the per-session client,
 * target host, optional request config and execution context stored in m_SessionHttpClientMap, so
 * a session must be registered there before any of these methods is called. CreateFolder posts
 * form fields that set a node's primary type, PutNodeContentAEM posts a multipart form to a fixed
 * listener endpoint, and PutNodeContent sends the raw file with an HTTP PUT to the node's own
 * path. All three treat any status from 200 to 399 as success and read the response body on both
 * outcomes. A NoSuchElementException gets one retry when retry is true; every other exception, and
 * every other status, returns false.
 */
using System;
using org.apache.http.client;
using org.apache.http.client.methods;
using org.apache.http.client.config;
using org.apache.http.impl.client;
using org.apache.http.impl.conn;
using org.apache.http.entity;
using org.apache.http;
using java.lang;
using java.util;
using org.apache.http.client.entity;
using org.apache.http.message;
using org.apache.http.util;
using org.apache.http.protocol;
using System.IO;
using java.io;
using org.apache.http.entity.mime;
using org.apache.http.entity.mime.content;
using java.util.concurrent;
using org.apache.commons.httpclient.util; 

public partial class MyHttpClient
{
    public static bool CreateFolder(System.String session,
                System.String parent,
                System.String folder,
                bool isDAM,bool retry)
        {
            try
            {
                // Client, host, config and context all come from the same session entry. If the
                // session has no usable entry, the exception is caught below and the method
                // returns false.
                CloseableHttpClient httpclient = ((HttpRequestInfo)m_SessionHttpClientMap.get(session)).getClient();
                HttpHost targetHost = ((HttpRequestInfo)m_SessionHttpClientMap.get(session)).getTargetHost();

                // encodeQuery escapes characters that are not allowed in a URI, so a folder named
                // "my docs" is sent as my%20docs.
                System.String uri= URIUtil.encodeQuery(targetHost.toURI() + parent + "/" + folder);
                
                HttpPost httppost = new HttpPost(uri);
                java.util.ArrayList paramsList = new java.util.ArrayList();
                paramsList.add(new BasicNameValuePair("_charset_", "utf-8"));
                
                // A DAM folder is typed as an ordered folder and also gets a jcr:content child of
                // unstructured type. Any other folder gets only the plain folder type.
                if (isDAM)
                {
                    paramsList.add(new BasicNameValuePair("./jcr:primaryType", CQConnectorInterface.SLING_ORDERED_FOLDER));
                    paramsList.add(new BasicNameValuePair("./jcr:content/jcr:primaryType", CQConnectorInterface.NT_UNSTRUCTURED));
                    
                }
                else
                {
                    paramsList.add(new BasicNameValuePair("./jcr:primaryType", CQConnectorInterface.NT_FOLDER));
                }

                // The fields go out as an application/x-www-form-urlencoded body, and _charset_
                // tells the server to decode them as UTF-8.
                httppost.setEntity(new UrlEncodedFormEntity(paramsList));

                CQConnectorUtil.WriteStringToLog("{CreateFolder} HttpPost uri " + uri);
                CQConnectorUtil.WriteStringToLog("{CreateFolder} HttpPost BasicNameValuePair ./jcr:primaryType " + CQConnectorInterface.SLING_ORDERED_FOLDER);
                CQConnectorUtil.WriteStringToLog("{CreateFolder} HttpPost BasicNameValuePair ./jcr:content/jcr:primaryType" + CQConnectorInterface.NT_UNSTRUCTURED);
                CQConnectorUtil.WriteStringToLog("{CreateFolder} HttpPost if not dam BasicNameValuePair ./jcr:primaryType" + CQConnectorInterface.NT_FOLDER);
                // The request config is optional. When it is null, the request runs with the
                // client's own defaults.
                RequestConfig config = ((HttpRequestInfo)m_SessionHttpClientMap.get(session)).getRequestConfig();
                if (config != null)
                {
                    httppost.setConfig(config);
                }
                
                //处理请求
                HttpResponse response = httpclient.execute(targetHost, httppost, ((HttpRequestInfo)m_SessionHttpClientMap.get(session)).getContext());

                //通过response对象取得STATUS
                try
                {
                    // The reason phrase is logged inside its own try, so a failure while logging
                    // cannot skip the status check.
                    CQConnectorUtil.WriteStringToLog("createfolder :: response " + response.getStatusLine().getReasonPhrase());

                }
                catch (System.Exception ex)
                {
                    CQConnectorUtil.WriteStackToLog(ex);
                }

                int statusCode = response.getStatusLine().getStatusCode();
              
                CQConnectorUtil.WriteStringToLog("Create Folder: Response status is: " + statusCode, parent + "/" + folder);

                // 2xx and 3xx count as success: 201 or 302 returns true, while 404 or 500 falls
                // through to false.
                if (statusCode >= 200 && statusCode < 400 )
                {
                    // The response body is consumed in both branches so the connection can be
                    // released for the next request on this session.
                    EntityUtils.consume(response.getEntity());
                    CQConnectorUtil.WriteStringToLog("Create Folder: Response is OK", parent + "/" + folder);
                    return true;
                }
                else
                {
                    EntityUtils.consume(response.getEntity());
                }
            }
            catch (java.util.NoSuchElementException ex)
            {
                CQConnectorUtil.WriteStackToLog(ex, folder);

                // The recursive call passes retry as false, so there is at most one extra attempt.
                if (retry)
                {
                    CQConnectorUtil.WriteStringToLog("Retry Create Folder: ", folder);
                    return CreateFolder(
                        session,
                        parent,
                        folder,
                        isDAM,false);
                }
            }
            catch(System.Exception ex)
            {
                CQConnectorUtil.WriteStackToLog(ex, parent + "/" + folder);
            }

            // This line is reached on a status outside 200–399, on any other exception, or when a
            // NoSuchElementException comes with retry off.
            CQConnectorUtil.WriteStringToLog("!!! Create Folder: Response is BAD !!!", parent + "/" + folder);
          
            return false;
        }

     

    /// <summary>
    /// Uploads a local file through the fixed /bin/referencelistener endpoint, which receives the
    /// target node path in the "path" part. It returns true on status 200–399.
    /// </summary>
    public static bool PutNodeContentAEM(System.String cmsSession,
            System.String uri,
            System.String fileName, bool retry, System.String comment)
    {
        try
        {
            CloseableHttpClient httpclient = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getClient();
            HttpHost targetHost = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getTargetHost();
          
            // Only the endpoint goes into the request URL. The uri argument travels in the form
            // body instead.
            System.String uriq = URIUtil.encodeQuery(targetHost.toURI() + "/bin/referencelistener","utf-8");
            // encodeQuery leaves '+' unescaped, so it is rewritten to %2b to keep it as a literal
            // character: a+b becomes a%2bb.
            System.String uri2= java.lang.String.instancehelper_replaceAll(uriq, "\\+","%2b");
            
            HttpPost httppost = new HttpPost(uri2);
            CQConnectorUtil.WriteStringToLog("{PutNodeContentAEM} HttpPost uri " + uri);

            java.io.File file = new java.io.File(fileName);

            // A missing local file returns false before any request is made.
            if (!file.exists())
            {
                CQConnectorUtil.WriteStringToLog("!!! [AEM]Put Content: File not exist !!!", file.getPath());

                return false;

            }
            // A null or empty comment falls back to "FrameMaker", so the comment part is never
            // empty.
            if (comment == null || java.lang.String.instancehelper_isEmpty(comment))
            {
                comment = "FrameMaker";
            }

                CQConnectorUtil.WriteStringToLog("[AEM] uri: "+uriq);

            // The multipart form carries the comment, a fixed operation "postdita", createrev
            // "true", the target path and the file itself.
            FileBody cont = new FileBody(file);
            MultipartEntity entity = new MultipartEntity();

            // The text parts are sent in UTF-8, so a path or comment outside ASCII arrives whole.
            entity.addPart("comment", new StringBody(comment, java.nio.charset.Charset.forName("UTF-8")));
            // These two fixed values are plain ASCII, so they are created without an explicit
            // charset.
            entity.addPart("operation", new StringBody("postdita"));
            entity.addPart("createrev", new StringBody("true"));
            entity.addPart("path", new StringBody(uri, java.nio.charset.Charset.forName("UTF-8")));
            entity.addPart("file", cont);
           
            httppost.setEntity(entity);

            CQConnectorUtil.WriteStringToLog("{PutNodeContentAEM} HttpPost enitty comment operation createrev path file " 
              +    comment + "postdita "
                    +"true " + uri + cont.getFilename());


            RequestConfig config = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getRequestConfig();
            if (config != null)
            {
                httppost.setConfig(config);
            }
            
            //处理请求
            HttpResponse response = httpclient.execute(targetHost, httppost, ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getContext());
            
            //通过response对象取得STATUS
            try
            {
                CQConnectorUtil.WriteStringToLog("putnodecontentaem :: response " + response.getStatusLine().getReasonPhrase());

            }
            catch (System.Exception ex)
            {
                CQConnectorUtil.WriteStackToLog(ex);
            }

            CQConnectorUtil.WriteStringToLog("[AEM] Response status is: " + response);

            int statusCode = response.getStatusLine().getStatusCode();
            CQConnectorUtil.WriteStringToLog("[AEM]Put Content response = " + statusCode, uri);

            if (statusCode >= 200 && statusCode < 400)
            {
                // On success, any response body is printed to standard output and then consumed.
                // With no body, the response itself is printed.
                HttpEntity resEntity = response.getEntity();

                   // do something useful with the response
                    if (resEntity != null)
                    {
                        java.lang.System.@out.println(ConvertStreamToString(resEntity.getContent()));
                        EntityUtils.consume(resEntity);
                    }
                    else
                    {
                        java.lang.System.@out.println(response);
                        httppost.expectContinue();
                    }
                CQConnectorUtil.WriteStringToLog("[AEM]Put Content Success", uri);
                return true;
            }
            else
            {
                EntityUtils.consume(response.getEntity());
            }
        }
        catch (java.util.NoSuchElementException ex)
        {
            CQConnectorUtil.WriteStackToLog(ex, uri);

            // The recursive call passes retry as false and keeps the comment, including a
            // "FrameMaker" default already applied.
            if (retry)
            {
                CQConnectorUtil.WriteStringToLog("[AEM]Retry Put Content: ", uri);
                return PutNodeContentAEM(cmsSession,
                 uri,
                  fileName, false, comment);
            }
        }
        catch (System.Exception ex)
        {
            CQConnectorUtil.WriteStackToLog(ex, uri);
        }

        CQConnectorUtil.WriteStringToLog("!!![AEM] Put Content Failed: Response is BAD !!!", uri);

        return false;
    }


    /// <summary>
    /// Writes the local file's bytes directly to the node at uri with an HTTP PUT, with no form
    /// fields. It returns true on status 200–399.
    /// </summary>
    public static bool PutNodeContent(System.String cmsSession,
            System.String uri,
            System.String fileName, bool retry)
    {
        try
        {
            CloseableHttpClient httpclient = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getClient();
            HttpHost targetHost = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getTargetHost();

            // Here uri is appended to the host to form the request URL itself, unlike the AEM
            // variant, which sends it as a form field.
            System.String uri1=URIUtil.encodeQuery(targetHost.toURI() + uri, "utf-8");
            // '+' becomes %2b, as in the AEM upload, so a plus sign in the node path is not read
            // as a space.
            System.String uri2= java.lang.String.instancehelper_replaceAll(uri1, "\\+","%2b");
            
            HttpPut httpput = new HttpPut(uri2);
            CQConnectorUtil.WriteStringToLog("{PutNodeContent} HttpPost uri " + uri);

            java.io.File file = new java.io.File(fileName);

            if (!file.exists())
            {
                CQConnectorUtil.WriteStringToLog("!!! Put Content: File not exist !!!", file.getPath());

                return false;

            }

            // The whole file is the request body, sent as a file entity with no content type
            // given.
            FileEntity entity = new FileEntity(file);
            CQConnectorUtil.WriteStringToLog("{PutNodeContent} HttpPost entity " + fileName);
            
            httpput.setEntity(entity);
            RequestConfig config = ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getRequestConfig();
            if (config != null)
            {
                httpput.setConfig(config);
            }
            
            //处理请求
            HttpResponse response = httpclient.execute(targetHost, httpput, ((HttpRequestInfo)m_SessionHttpClientMap.get(cmsSession)).getContext());
            
            //通过response对象取得STATUS
            try
            {
                CQConnectorUtil.WriteStringToLog("putnodecontent :: response " + response.getStatusLine().getReasonPhrase());

            }
            catch (System.Exception ex)
            {
                CQConnectorUtil.WriteStackToLog(ex);
            }

            int statusCode = response.getStatusLine().getStatusCode();


            CQConnectorUtil.WriteStringToLog("Put Content response = " + statusCode, uri);

            // Any status from 200 to 399 is success. The body is printed and consumed as in the
            // AEM upload.
            if (statusCode >= 200 && statusCode < 400)
            {
                HttpEntity resEntity = response.getEntity();

                // do something useful with the response
                if (resEntity != null)
                {
                    java.lang.System.@out.println(ConvertStreamToString(resEntity.getContent()));
                    EntityUtils.consume(resEntity);
                }
                else
                {
                    java.lang.System.@out.println(response);
                    httpput.expectContinue();

                }
                CQConnectorUtil.WriteStringToLog("Put Content Success", uri);
                return true;

            }
            else
            {
                EntityUtils.consume(response.getEntity());
            }
        }
        catch (java.util.NoSuchElementException ex)
        {
            CQConnectorUtil.WriteStackToLog(ex, uri);

            // Only one retry is possible, because the recursive call turns retry off.
            if (retry)
            {
                CQConnectorUtil.WriteStringToLog("Retry Put Content: ", uri);
                return PutNodeContent(cmsSession,
                 uri,
                  fileName, false);
            }
        }
        catch (System.Exception ex)
        {
            CQConnectorUtil.WriteStackToLog(ex, uri);
        }

        // This line is reached on a bad status, on an unhandled exception, or after a
        // NoSuchElementException with retry off.
        CQConnectorUtil.WriteStringToLog("!!! Put Content Failed: Response is BAD !!!", uri);

        return false;
    }
}
