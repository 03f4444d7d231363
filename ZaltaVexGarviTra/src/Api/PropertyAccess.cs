/*
 * Reads and changes account properties and mail rules on the server through one shared
 * Authentication. Callers take the single instance from Instance and call Initialize with a
 * session id and the Authentication. Only after that do the query methods work, since they all
 * need the stored credentials. Each method formats an iq request with the session id and the
 * escaped account email, posts it through ResponseRequestFromApi and reads the reply by XPath in
 * the admin:iq:rpc namespace. Lookups that find nothing mostly fall back to empty strings or false
 * rather than throwing, because a failed reply comes back as an empty document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Xml;
namespace Zaltavex.GarviTra.Api
{
    public class PropertyAccess
    {
        /// <summary>
        /// Session id written into the sid attribute of every request built here.
        /// </summary>
        private static string m_sid;
        private Credential m_credentials;
        private Authentication m_auth;

        /// <summary>
        /// The empty static constructor stops the runtime from creating instance before Nested is
        /// first touched, so the singleton is built on the first read of Instance.
        /// </summary>
        class Nested
        {
          static Nested()
          {
          }

          internal static readonly PropertyAccess instance = new PropertyAccess();
        }

        public static PropertyAccess Instance
        {
            get
            {
                return Nested.instance;
            }
        }
        /// <summary>
        /// Stores the values without contacting the server and returns true. A null auth throws
        /// while Credential is read, and that error is rethrown as an ArgumentException carrying
        /// its message.
        /// </summary>
        public bool Initialize(string sid, Authentication auth)
        {
            try
            {
                m_sid = sid;
                m_auth = auth;
                m_credentials = m_auth.Credential;
                return true;
            }
            catch (Exception ex)
            {
                throw new ArgumentException(string.Format("Unable to initialize Api Zaltavex Properties: {0}", ex.Message));
            }
        }

        public string GetAccountType()
        {
            // MailAddress supplies the domain part of the email as Host, and throws
            // FormatException if the email is not a valid address.
            var address = new System.Net.Mail.MailAddress(m_credentials.Email);
            string xml = string.Format("<iq sid='{0}' format='application/xml'><query xmlns='admin:iq:rpc'>" +
                "<commandname>getaccountsinfolist</commandname>" +
                "<commandparams><domainstr>{1}</domainstr>" +
                "<filter><namemask>{2}</namemask></filter></commandparams></query></iq>", m_sid, SecurityElement.Escape(address.Host), SecurityElement.Escape(m_credentials.Email));
            var resultXml = m_auth.ResponseRequestFromApi(xml);

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(resultXml.NameTable);
            nsmgr.AddNamespace("zaltavex", "admin:iq:rpc");
            // The request filters accounts of that domain by a name mask equal to the full email.
            // The reply's admintype text is returned, or an empty string if it is absent.
            return resultXml.SelectSingleNode("//zaltavex:admintype", nsmgr)?.InnerText ?? string.Empty;
        }


        /// <summary>
        /// Requests one property of the logged-in account. Returns either the joined items of a
        /// string-list property or the text of the element named by param.
        /// </summary>
        public string GetProperty(string property, string param)
        {
            string xml = string.Format("<iq sid='{0}' type='get' format='application/xml'><query xmlns='admin:iq:rpc'>" +
                "<commandname>getmyproperties</commandname>" +
                "<commandparams>" +
                "<accountemail>{1}</accountemail>" +
                "<accountpropertylist>" +
                "<item><propname>{2}</propname></item></accountpropertylist>" +
                "<accountpropertyset>3</accountpropertyset></commandparams></query></iq>", m_sid, SecurityElement.Escape(m_credentials.Email), SecurityElement.Escape(property));
            var resultXml = m_auth.ResponseRequestFromApi(xml);

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(resultXml.NameTable);
            nsmgr.AddNamespace("zaltavex", "admin:iq:rpc");
            string classname = resultXml.SelectSingleNode("//zaltavex:classname", nsmgr)?.InnerText;
                
            // Class names are compared case-insensitively; a missing classname goes to the else
            // branch.
            if (classname?.ToLower() == "tpropertystringlist")
            {
               string value = string.Empty;
               // Replaces the reply with just its first val element, so the item search below
               // cannot pick up item elements from elsewhere in the reply.
               resultXml.LoadXml(resultXml.SelectSingleNode("//zaltavex:val", nsmgr).OuterXml);
               XmlNodeList nodes = resultXml.SelectNodes("//zaltavex:item", nsmgr);
                
               for (int i = 0; i < nodes.Count; i++)
               {
                   var node = nodes[i];
                   // Each item is followed by a newline, so items "a" and "b" give "a\nb\n", and
                   // no items give an empty string.
                   value += node.InnerText + "\n";
               }
               return value;
            }
            else
            {
                // param is an element name in the namespace. The first match anywhere in the reply
                // is read, and no match gives an empty string.
                return resultXml.SelectSingleNode("//zaltavex:" + param, nsmgr)?.InnerText ?? string.Empty;
            }
        }

                
        /// <summary>
        /// Reads one property with getaccountproperties. For each name in param it returns the text
        /// of the first reply element with that name, or an empty string; repeated names in param
        /// share one key.
        /// </summary>
        public Dictionary<string, string> GetAccountProperty(string property, List<string> param)
        {
            Dictionary<string, string> ret = new Dictionary<string, string>();
            string xml = string.Format("<iq sid='{0}' format='application/xml'><query xmlns='admin:iq:rpc'>" +
                "<commandname>getaccountproperties</commandname>" +
                "<commandparams>" +
                "<accountemail>{1}</accountemail>" +
                "<accountpropertylist>" +
                "<item><propname>{2}</propname></item></accountpropertylist>" +
                "<accountpropertyset>0</accountpropertyset></commandparams></query></iq>", m_sid, SecurityElement.Escape(m_credentials.Email), SecurityElement.Escape(property));
            var resultXml = m_auth.ResponseRequestFromApi(xml);

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(resultXml.NameTable);
            nsmgr.AddNamespace("zaltavex", "admin:iq:rpc");
            foreach(string p in param)
            {
               ret[p] = resultXml.SelectSingleNode("//zaltavex:" + p, nsmgr)?.InnerText ?? string.Empty;
            }
            return ret;
        }

        /// <summary>
        /// Requests several properties in one getmyproperties call and maps each returned property
        /// name to its value.
        /// </summary>
        public Dictionary<string, string> GetAccountProperties(List<string> properties, string param)
        {
            Dictionary<string, string> ret = new Dictionary<string, string>();
            string propertyItems = string.Empty;
            // An empty list sends an empty accountpropertylist.
            foreach (string p in properties)
            {
                propertyItems += string.Format("<item><propname>{0}</propname></item>", SecurityElement.Escape(p));
            }

            string xml = string.Format("<iq sid='{0}' format='application/xml'><query xmlns='admin:iq:rpc'>" +
                "<commandname>getmyproperties</commandname>" +
                "<commandparams>" +
                "<accountemail>{1}</accountemail>" +
                "<accountpropertylist>{2}</accountpropertylist>" +
                "<accountpropertyset>3</accountpropertyset></commandparams></query></iq>", m_sid, SecurityElement.Escape(m_credentials.Email), propertyItems);
            var resultXml = m_auth.ResponseRequestFromApi(xml);

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(resultXml.NameTable);
            nsmgr.AddNamespace("zaltavex", "admin:iq:rpc");
            XmlNodeList valueNodes = resultXml.SelectNodes("//zaltavex:" + param, nsmgr);
            XmlNodeList nameNodes = resultXml.SelectNodes("//zaltavex:propname", nsmgr);
            XmlNodeList classNodes = resultXml.SelectNodes("//zaltavex:classname", nsmgr);

            // Value nodes are consumed in order, but only by properties whose class is not
            // tpropertynovalue. For names A, B and C with classes x, tpropertynovalue and y, A
            // gets value 0, B gets an empty string and C gets value 1.
            int valueIndex = 0;
            for (int i = 0; i < nameNodes.Count; i++)
            {
                // Expects exactly one classname per propname, in the same order, because index i
                // is used on both lists. A repeated property name overwrites the earlier entry.
                if (classNodes[i].InnerText.ToLower() != "tpropertynovalue")
                {
                    ret[nameNodes[i].InnerText] = valueNodes[valueIndex].InnerText;
                    valueIndex++;
                }
                else
                {
                    ret[nameNodes[i].InnerText] = "";
                }
            }
            return ret;
        }

        /// <summary>
        /// Writes one account property with propertyright 2. Returns true only when the reply's
        /// result is "1"; a reply without a result element throws ZaltavexApiException.
        /// </summary>
        public bool SetAccountProperty(string property, string value)
        {
            string xml = string.Format("<iq sid='{0}'><query xmlns='admin:iq:rpc'><commandname>setaccountproperties</commandname>" +
                "<commandparams><accountemail>{1}</accountemail>" +
                "<propertyvaluelist>" +
                "<item><apiproperty><propname>{2}</propname></apiproperty>" +
                "<propertyval>{3}</propertyval><propertyright>{4}</propertyright></item>" +
                "</propertyvaluelist></commandparams></query></iq>", m_sid, SecurityElement.Escape(m_credentials.Email), SecurityElement.Escape(property), value, 2);

            var resultXml = m_auth.ResponseRequestFromApi(xml);
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(resultXml.NameTable);
            nsmgr.AddNamespace("zaltavex", "admin:iq:rpc");
            string result = resultXml.SelectSingleNode("//zaltavex:result", nsmgr)?.InnerText;
            if (result == null)
            {
                throw new ZaltavexApiException("Property result not found in XML setaccountproperties");
            }
            return result == "1";
        }

        /// <summary>
        /// Appends rule ids to values page by page and returns that same list. When a call gets
        /// exactly countInBatch ids, it calls itself with offset set to the number collected so far
        /// and count raised by that number. For example, a first call with offset 0 and count 10
        /// that returns 10 ids is followed by offset 10 and count 20. Items already in values count
        /// toward the next offset, and a shorter page ends the recursion.
        /// </summary>
        public List<string> GetRuleIds(ref List<string> values, int offset = 0, int countInBatch = 10)
        {
            string xml = string.Format("<iq sid='{0}' format='application/xml'><query xmlns='admin:iq:rpc'><commandname>" +
                "getrulesinfolist</commandname><commandparams><who>{1}</who>" +
                "<offset>{2}</offset>" +
                "<count>{3}</count></commandparams></query></iq>", m_sid, SecurityElement.Escape(m_credentials.Email), offset, countInBatch);
            XmlDocument resultXml = m_auth.ResponseRequestFromApi(xml);

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(resultXml.NameTable);
            nsmgr.AddNamespace("zaltavex", "admin:iq:rpc");
            XmlNodeList nodes = resultXml.SelectNodes("//zaltavex:ruleid", nsmgr);
            for (int i = 0; i < nodes.Count; i++)
            {
                values.Add(nodes[i].InnerText);
            }

            if (nodes.Count == countInBatch)
            {
                GetRuleIds(ref values, values.Count, countInBatch + values.Count);
            }
            return values;
        }

        /// <summary>
        /// Fetches one rule and returns its conditions and actions under the keys "conditions" and
        /// "actions", each a list of element-name-to-value maps. title defaults to an empty string.
        /// active is true only when the reply's active text is "1", so a missing element gives
        /// false.
        /// </summary>
        public Dictionary<string, List<Dictionary<string, object>>> GetRuleItem(string id, out string title, out bool active)
        {
            Dictionary<string, List<Dictionary<string, object>>> retRule = new Dictionary<string, List<Dictionary<string, object>>>();
            retRule["conditions"] = new List<Dictionary<string, object>>();
            retRule["actions"] = new List<Dictionary<string, object>>();
            title = string.Empty;
            active = true;
            string xml = string.Format("<iq sid='{0}' format='application/xml'><query xmlns='admin:iq:rpc'><commandname>getrule</commandname><commandparams><who>{1}</who><ruleid>{2}</ruleid></commandparams></query></iq>", m_sid, SecurityElement.Escape(m_credentials.Email), SecurityElement.Escape(id));
            XmlDocument resultXml = m_auth.ResponseRequestFromApi(xml);
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(resultXml.NameTable);
            nsmgr.AddNamespace("zaltavex", "admin:iq:rpc");
            title = resultXml.SelectSingleNode("//zaltavex:title", nsmgr)?.InnerText ?? string.Empty;
            active = resultXml.SelectSingleNode("//zaltavex:active", nsmgr)?.InnerText == "1";

            XmlNodeList nodesCond = resultXml.SelectNodes("//zaltavex:conditions", nsmgr);
            XmlNodeList nodesActions = resultXml.SelectNodes("//zaltavex:actions", nsmgr);
            for (int b = 0; b < nodesCond.Count; b++)
            {
                XmlDocument doc1 = new XmlDocument();
                // Each conditions block is reparsed under a new unprefixed root so its items can
                // be selected on their own. The child elements of each item form one map, and a
                // later child with the same name overwrites an earlier one.
                doc1.LoadXml(string.Format("<conditions>{0}</conditions>", nodesCond[b].InnerXml));

                XmlNamespaceManager nsmgr1 = new XmlNamespaceManager(doc1.NameTable);
                nsmgr1.AddNamespace("zaltavex", "admin:iq:rpc");
                XmlNodeList nodes = doc1.SelectNodes("//zaltavex:item", nsmgr1);
                for (int i = 0; i < nodes.Count; i++)
                {
                    Dictionary<string, object> condDict = new Dictionary<string, object>();
                    foreach (XmlNode node in nodes[i].ChildNodes)
                    {
                        condDict[node.Name] = node.InnerText;
                    }
                    retRule["conditions"].Add(condDict);
                }
            }

            retRule["actions"].Clear();
            for (int a = 0; a < nodesActions.Count; a++)
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(string.Format("<actions>{0}</actions>", nodesActions[a].InnerXml));

                XmlNamespaceManager nsmgr1 = new XmlNamespaceManager(doc.NameTable);
                nsmgr1.AddNamespace("zaltavex", "admin:iq:rpc");
                XmlNodeList nodes1 = doc.SelectNodes("//zaltavex:item", nsmgr1);
                for (int i = 0; i < nodes1.Count; i++)
                {
                    // Only items directly under the wrapper root count as actions. Items nested
                    // deeper, such as those inside a header list, are read by the branch below
                    // instead.
                    if (nodes1[i].ParentNode.Name == "actions")
                    {
                        Dictionary<string, object> actionDict = new Dictionary<string, object>();
                        foreach (XmlNode node in nodes1[i].ChildNodes)
                        {
                            // A child that follows a sibling whose text is TRuleEditHeaderAction
                            // holds a list of items. It is therefore parsed into a list of maps
                            // rather than stored as text.
                            if ((node.PreviousSibling != null) && (node.PreviousSibling.InnerText == "TRuleEditHeaderAction"))
                            {
                                XmlDocument doc2 = new XmlDocument();
                                doc2.LoadXml(node.OuterXml);
                                XmlNamespaceManager nsmgr2 = new XmlNamespaceManager(doc2.NameTable);
                                nsmgr2.AddNamespace("zaltavex", "admin:iq:rpc");
                                XmlNodeList nodes2 = doc2.SelectNodes("//zaltavex:item", nsmgr2);
                                List<Dictionary<string, object>> headerValues = new List<Dictionary<string, object>>();
                                for (int c = 0; c < nodes2.Count; c++)
                                {
                                    Dictionary<string, object> condValues = new Dictionary<string, object>();
                                    foreach (XmlNode node1 in nodes2[c].ChildNodes)
                                    {
                                        // Trailing colons are trimmed, so "Subject:" becomes
                                        // "Subject".
                                        condValues[node1.Name] = node1.InnerText.TrimEnd(':');
                                    }
                                    headerValues.Add(condValues);
                                }
                                actionDict[node.Name] = headerValues;
                            }
                            else
                            {
                                actionDict[node.Name] = node.InnerText;
                            }
                        }
                        retRule["actions"].Add(actionDict);
                    }
                }
            }
            return retRule;
        }

        /// <summary>
        /// Returns true only when the reply's result is "1". Unlike SetAccountProperty, a missing
        /// result gives false rather than an exception.
        /// </summary>
        public bool DeleteRuleById(string id)
        {
            string xml = string.Format("<iq sid='{0}' format='application/xml'><query xmlns='admin:iq:rpc'><commandname>deleterule</commandname><commandparams><who>{1}</who><ruleid>{2}</ruleid></commandparams></query></iq>", m_sid, SecurityElement.Escape(m_credentials.Email), SecurityElement.Escape(id));
            var resultXml = m_auth.ResponseRequestFromApi(xml);

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(resultXml.NameTable);
            nsmgr.AddNamespace("zaltavex", "admin:iq:rpc");
            return resultXml.SelectSingleNode("//zaltavex:result", nsmgr)?.InnerText == "1";
        }

        /// <summary>
        /// rule is placed as is inside rulesettings, so callers pass the settings as an XML
        /// fragment. The result is read the same way as in DeleteRuleById.
        /// </summary>
        public bool AddRule(string rule)
        {
            string xml = string.Format("<iq sid='{0}' format='application/xml'><query xmlns='admin:iq:rpc'><commandname>addrule</commandname><commandparams><who>{1}</who>" +
                "<rulesettings>{2}</rulesettings></commandparams></query></iq>", m_sid, SecurityElement.Escape(m_credentials.Email), rule);
            var resultXml = m_auth.ResponseRequestFromApi(xml);

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(resultXml.NameTable);
            nsmgr.AddNamespace("zaltavex", "admin:iq:rpc");
            return resultXml.SelectSingleNode("//zaltavex:result", nsmgr)?.InnerText == "1";
        }
    }
}
