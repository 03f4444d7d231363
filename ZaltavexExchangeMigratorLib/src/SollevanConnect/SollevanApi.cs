/*
 * Holds one session with the Sollevan Connect admin API. The static Login builds a client from the
 * settings and logs in. Login stores the session token, which Request then sends on every later
 * call. Request POSTs a JSON body when one is given and sends a plain GET otherwise, and it parses
 * each reply as a JSON object. GetList reads one array field from a GET reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;
using Zaltavex.ExchangeMigratorJournal.Settings;

namespace Zaltavex.ExchangeMigratorLib.SollevanConnect
{
    /// <summary>
    /// Client of the Sollevan Connect admin API: JSON over HTTP(S). Login gives a session that
    /// every later request sends in the X-Session header. A failed request throws with the
    /// server's error text.
    /// </summary>
    public class SollevanApi
    {
        private readonly string m_baseUrl;
        private string m_session;

        public SollevanApi(string host, int port, bool useTls)
        {
            m_baseUrl = string.Format("{0}://{1}:{2}/api/", useTls ? "https" : "http", host, port);
        }

        public static SollevanApi Login()
        {
            var settings = MigratorSettings.Instance;
            var api = new SollevanApi(settings.SollevanHost, settings.SollevanAdminPort, settings.SollevanAdminUseTls);
            api.Login(settings.SollevanUsername, settings.SollevanPassword);
            return api;
        }

        public void Login(string user, string password)
        {
            // The login request itself goes out without a session header; the reply's "session"
            // field must be a string.
            m_session = (string)Request("login", new Dictionary<string, object> { { "user", user }, { "password", password } })["session"];
        }

        public List<Dictionary<string, object>> GetList(string path, string listName)
        {
            var list = new List<Dictionary<string, object>>();
            // Passing a null body makes this a GET; each array entry must be a JSON object, or the
            // cast throws.
            foreach (object entry in (IEnumerable)Request(path, null)[listName])
            {
                list.Add((Dictionary<string, object>)entry);
            }
            return list;
        }

        private Dictionary<string, object> Request(string path, Dictionary<string, object> body)
        {
            var serializer = new JavaScriptSerializer();
            var request = (HttpWebRequest)WebRequest.Create(m_baseUrl + path);
            request.Timeout = 30000;
            if (m_session != null)
            {
                request.Headers["X-Session"] = m_session;
            }
            // Without a body the request keeps the default GET method.
            if (body != null)
            {
                byte[] data = Encoding.UTF8.GetBytes(serializer.Serialize(body));
                request.Method = "POST";
                request.ContentType = "application/json";
                request.ContentLength = data.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
            }

            try
            {
                using (var response = request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    return serializer.Deserialize<Dictionary<string, object>>(reader.ReadToEnd());
                }
            }
            catch (WebException ex) when (ex.Response != null)
            {
                string text;
                using (var reader = new StreamReader(ex.Response.GetResponseStream()))
                {
                    text = reader.ReadToEnd();
                }
                object error = null;
                try
                {
                    // A reply that is not JSON throws ArgumentException, which is ignored, so the
                    // message falls back to the WebException text.
                    serializer.Deserialize<Dictionary<string, object>>(text)?.TryGetValue("error", out error);
                }
                catch (ArgumentException)
                {
                }
                // The original WebException is kept as the inner exception.
                throw new Exception(error as string ?? ex.Message, ex);
            }
        }
    }
}
