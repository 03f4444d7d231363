/*
 * Logs in to a server's XML RPC endpoint over HTTPS and keeps the resulting session. The
 * constructor builds the endpoint URL from the hostname and an optional port. GetAuth then sends
 * two requests in order: getauthtoken trades email and password for a token kept in
 * m_AuthenticationId, and authenticatetoken trades that token for a session id stored in Sid.
 * Every request, including those other classes send through ResponseRequestFromApi, is an XML POST
 * that carries the same credentials. Replies are read with the admin:iq:rpc namespace bound to the
 * zaltavex prefix.
 */
using Zaltavex.GarviTra.Log;
using System;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.Security;
using System.Text;
using System.Xml;

namespace Zaltavex.GarviTra.Api
{
    public class Authentication
    {
        /// <summary>
        /// Token returned by getauthtoken; GetSessionId puts it in its request, so it must be set
        /// before that call.
        /// </summary>
        private String m_AuthenticationId;

        public string Url { get; private set; }
        public string Sid { get; private set; }
        public Credential Credential { get; set; }
        public bool IsAuthorized { get; private set; }
        /// <summary>
        /// Both login requests run inside the constructor, so creating an instance blocks on the
        /// network and throws if either request fails. A port such as "9000" is appended as
        /// ":9000"; a null or empty port leaves the hostname unchanged.
        /// </summary>
        public Authentication(string email, string password, string hostname, string port, int authtype = 0, int persistentlogin = 1)
        {
            Credential = new Credential(email, password, hostname, authtype, persistentlogin);
            hostname += string.IsNullOrEmpty(port) ? "" : ":" + port;
            Url = string.Format(@"https://{0}/zaltavexapi/", hostname);
            GetAuth();
        }

        private void GetAuth()
        {
            try
            {
                m_AuthenticationId = GetAuthenticationId(Credential.Authtype, Credential.PersistentLogin);
                Sid = GetSessionId();
                // An empty or missing sid marks the session as not authorized without throwing.
                IsAuthorized = !string.IsNullOrEmpty(Sid);
            }
            catch (Exception ex)
            {
                // Any failure leaves IsAuthorized false and reaches the caller as a plain
                // Exception that keeps only the original message, not its type or stack.
                IsAuthorized = false;
                throw new Exception(ex.Message);
            }
        }
        private string GetAuthenticationId(int authtype, int persistentLogin)
        {
            // Email and password are escaped for XML; authtype and persistentlogin are written as
            // plain numbers.
            string xml = string.Format("<iq format='text/xml'><query xmlns='admin:iq:rpc'><commandname>getauthtoken</commandname><commandparams><email>{0}</email><password>{1}</password><authtype>{2}</authtype><persistentlogin>{3}</persistentlogin></commandparams></query></iq>", SecurityElement.Escape(Credential.Email), SecurityElement.Escape(Credential.Password), authtype, persistentLogin);
            var resultXml = ResponseRequestFromApi(xml);

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(resultXml.NameTable);
            nsmgr.AddNamespace("zaltavex", "admin:iq:rpc");
            try
            {
                // A missing authtoken element yields null through the null-conditional operator,
                // not an exception.
                return resultXml.SelectSingleNode("//zaltavex:authtoken", nsmgr)?.InnerText;
            }
            catch (Exception ex)
            {
                // Reached only if the XPath selection itself throws. Only authtype 0 together with
                // persistentlogin 0 rethrows; every other combination returns null.
                if(authtype == 0 && persistentLogin == 0)
                { 
                    throw new ZaltavexApiException("Property authtoken not found in XML getauthtoken", ex);
                }
                return null;
            }
        }

        private string GetSessionId()
        {
            string xml = string.Format("<iq><query xmlns='admin:iq:rpc'><commandname>authenticatetoken</commandname" +
                                    "><commandparams><token>{0}</token></commandparams></query></iq>", m_AuthenticationId);
            // The sid is an attribute of the unprefixed root iq element, so no namespace manager
            // is needed. A reply without that root throws ZaltavexApiException.
            return (ResponseRequestFromApi(xml).SelectSingleNode("iq") ?? throw new ZaltavexApiException("Property siq not found in XML authenticatetoken")).Attributes["sid"].Value;
        }

        /// <summary>
        /// Sends getauthchallenge with authtype 1 and returns the hashid text, or an empty string
        /// when the reply has none.
        /// </summary>
        private string GetHash()
        {
            string xml = "<iq><query xmlns='admin:iq:rpc'><commandname>getauthchallenge</commandname><commandparams> <authtype>1</authtype> </commandparams></query></iq>";
            var resultXml = ResponseRequestFromApi(xml);

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(resultXml.NameTable);
            nsmgr.AddNamespace("zaltavex", "admin:iq:rpc");
            return resultXml.SelectSingleNode("//zaltavex:hashid", nsmgr)?.InnerText ?? string.Empty;
        }

        /// <summary>
        /// Posts the UTF-8 bytes of xml to Url with a 15 second timeout and returns the parsed
        /// reply. A body that fails to parse is logged, and an empty document is returned. A status
        /// other than OK that gets this far also yields an empty document, so the callers' XPath
        /// lookups then find nothing.
        /// </summary>
        public XmlDocument ResponseRequestFromApi(string xml)
        {
            XmlDocument responseXml = new XmlDocument();
            byte[] reqBytes = Encoding.UTF8.GetBytes(xml);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url);

            request.Credentials = new NetworkCredential(Credential.Email, Credential.Password);
            request.CachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.Default);
            request.ContentType = "text/xml; encoding='utf-8'";
            request.Method = "POST";
            // ContentLength is the encoded byte count, not the character count, so multi-byte
            // characters in xml are sized correctly.
            request.ContentLength = reqBytes.Length;
            request.Timeout = 15000;

            Stream requestStream = request.GetRequestStream();
            requestStream.Write(reqBytes, 0, reqBytes.Length);
            requestStream.Close();
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            if (response.StatusCode == HttpStatusCode.OK)
            {
              try
              {
                  using (var reader = new StreamReader(response.GetResponseStream()))
                  {
                      responseXml.LoadXml(reader.ReadToEnd());
                  }
              }
              catch
              {
                  Logger.Instance.WriteLog("Error response of POST request from server");
              }
            }
            return responseXml;
        }
        
    }
}
