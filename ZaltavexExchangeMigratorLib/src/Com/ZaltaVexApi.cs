/*
 * Builds admin-API requests as iq XML, sends them with the session of the Authentication made in
 * the constructor, and reads the answers with namespace-aware XPath. Element and Items build the
 * parameters and leave out null or empty values, and Texts pulls the text of matching answer
 * nodes. Every command except SetProperty goes through Send. Send turns the error body of a failed
 * HTTP call into an answer, then throws for an error-typed answer or any error element.
 * SetProperty goes through the shared PropertyAccess instance with the same session instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Xml;
using Zaltavex.ExchangeMigratorDefs.Utils;
using Zaltavex.GarviTra.Api;
using Zaltavex.GarviTra.Log;

namespace Zaltavex.ExchangeMigratorLib.Com
{
    /// <summary>
    /// Admin API of a ZaltaVex server: logs in through Authentication and sends the iq commands the
    /// library needs. A type='error' answer or an HTTP error throws with the server's message.
    /// </summary>
    public class ZaltaVexApi
    {
        private Authentication m_auth;
        private Logger.Helper m_log = new Logger.Helper("ZaltaVexApi");

        public ZaltaVexApi(LoginCredentials credentials)
        {
            // Each instance holds one Authentication, and its Sid goes into every request.
            m_auth = new Authentication(credentials.Username, credentials.Password, credentials.Hostname, credentials.HttpPort.ToString());
        }

        /// <summary>
        /// Sets a string property of the logged-in admin account (server-wide C_ properties).
        /// </summary>
        public void SetProperty(string name, string value)
        {
            PropertyAccess.Instance.Initialize(m_auth.Sid, m_auth);
            // The value is wrapped with its property class; an empty value sends no val element,
            // because Element drops it.
            PropertyAccess.Instance.SetAccountProperty(name, "<classname>tpropertystring</classname>" + Element("val", value));
        }

        public List<string> GetDomains()
        {
            // Empty parameters give an empty commandparams element; the path resolves to
            // //zaltavex:item/zaltavex:name.
            return Texts(Send("getdomainsinfolist", ""), "item/zaltavex:name");
        }

        public void CreateDomain(string domain)
        {
            Send("createdomain", Element("domainstr", domain));
        }

        /// <summary>
        /// True when the domain holds an account with this email address.
        /// </summary>
        public bool AccountExists(string email)
        {
            string domain = email.Substring(email.IndexOf('@') + 1);
            XmlDocument answer = Send("getaccountsinfolist", Element("domainstr", domain) + "<filter>" + Element("namemask", email) + "</filter>");
            // The returned list is checked for an exact case-insensitive match, so the namemask
            // filter alone does not decide.
            return Texts(answer, "item/zaltavex:email").Any(e => e.Equals(email, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// type is user, group, mailinglist or resource; null or empty values are left out.
        /// </summary>
        public void CreateAccount(string domain, string name, string type, string fullName, string description, string password,
            IEnumerable<string> aliases, IEnumerable<string> members, string remoteAddress)
        {
            Send("createaccount", Element("domainstr", domain) + Element("name", name) + Element("type", type) +
                Element("fullname", fullName) + Element("description", description) + Element("password", password) +
                Items("aliases", aliases) + Items("members", members) + Element("remoteaddress", remoteAddress));
        }

        public void SetAccountMembers(string email, IEnumerable<string> members)
        {
            // Unlike CreateAccount, this always sends the members wrapper, so an empty or null
            // list sends an empty members element.
            Send("setaccountmembers", Element("accountemail", email) + "<members>" + Items(members) + "</members>");
        }

        private static string Element(string name, string value)
        {
            // SecurityElement.Escape replaces &, <, >, " and ' with entities, so a value cannot
            // change the structure of the request.
            return string.IsNullOrEmpty(value) ? "" : string.Format("<{0}>{1}</{0}>", name, SecurityElement.Escape(value));
        }

        private static string Items(IEnumerable<string> values)
        {
            return string.Concat((values ?? Enumerable.Empty<string>()).Select(v => Element("item", v)));
        }

        private static string Items(string name, IEnumerable<string> values)
        {
            string items = Items(values);
            // The wrapper is dropped when there are no items; for example, no aliases sends no
            // aliases element at all.
            return items.Length == 0 ? "" : string.Format("<{0}>{1}</{0}>", name, items);
        }

        private static List<string> Texts(XmlDocument answer, string path)
        {
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(answer.NameTable);
            // Answer elements are in the admin:iq:rpc namespace; Texts adds the prefix only to the
            // first step, so callers write it on the later steps.
            nsmgr.AddNamespace("zaltavex", "admin:iq:rpc");
            return answer.SelectNodes("//zaltavex:" + path, nsmgr).Cast<XmlNode>().Select(n => n.InnerText).ToList();
        }

        private XmlDocument Send(string command, string parameters)
        {
            // Parameters are inserted as they are and must already be XML, as built by Element and
            // Items.
            string xml = string.Format("<iq sid='{0}' format='application/xml'><query xmlns='admin:iq:rpc'><commandname>{1}</commandname>" +
                "<commandparams>{2}</commandparams></query></iq>", m_auth.Sid, command, parameters);
            XmlDocument answer;
            try
            {
                answer = m_auth.ResponseRequestFromApi(xml);
            }
            catch (WebException ex) when (ex.Response != null)
            {
                // HTTP errors carry an iq error body; its text is the reason.
                answer = new XmlDocument();
                try
                {
                    using (var reader = new StreamReader(ex.Response.GetResponseStream(), Encoding.UTF8))
                        answer.LoadXml(reader.ReadToEnd());
                }
                catch (XmlException)
                {
                    // A body that is not XML rethrows the caught WebException.
                    throw ex;
                }
                // A well-formed body without error elements also rethrows the original
                // WebException, keeping its HTTP status and response.
                if (Texts(answer, "error").Count == 0)
                    throw;
            }

            if (answer.DocumentElement == null)
                throw new Exception(command + ": no answer from the ZaltaVex server");

            List<string> errors = Texts(answer, "error");
            // Either marker counts as failure; the first error text becomes the exception message,
            // and the log gets all of them.
            if (answer.DocumentElement.GetAttribute("type") == "error" || errors.Count > 0)
            {
                m_log.WriteLog(LogLevel.Error, command + " failed: " + string.Join("; ", errors));
                throw new Exception(errors.Count > 0 ? errors[0] : command + " failed");
            }
            return answer;
        }
    }
}
