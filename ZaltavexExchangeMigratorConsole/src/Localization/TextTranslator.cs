/*
 * Holds a lazily created, single shared map from text keys to localized sentences, loaded once
 * from an XML stream. Initialize must be called before GetText can return real text. Unknown keys
 * come back as "ERR: " followed by the key, so missing entries show up on screen instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Zaltavex.ExchangeMigratorDefs.Exceptions;
using Zaltavex.GarviTra.Log;

namespace Zaltavex.ExchangeMigratorConsole.Localization
{
    public class TextTranslator
    {
        /// <summary>
        /// Private so that only Nested can create the one instance.
        /// </summary>
        private TextTranslator()
        {
        }

        public static TextTranslator Instance
        {
            get
            {
                return Nested.instance;
            }
        }

        public bool IsInitialized
        {
            get { return m_isInitialized; }
        }

        public void Initialize(Stream stream)
        {
            // The flag is set before loading, so a later call is ignored even when the first load
            // threw.
            if (!m_isInitialized)
            {
                m_isInitialized = true;
                InitializeTextDecoder(stream);
            }
        }

        public string GetText(string constant)
        {
            string ret = "";
            // A missing key returns a marker instead of throwing; GetText("Title") with no entry
            // returns "ERR: Title".
            if (!m_sentences.TryGetValue(constant, out ret))
            {
                return "ERR: " + constant;
            }

            return ret;
        }

        private void InitializeTextDecoder(Stream stream)
        {
            try
            {
                var xDoc = new XmlDocument();
                // With no resolver, external DTDs and entities referenced by the document are not
                // fetched.
                xDoc.XmlResolver = null;
                xDoc.Load(stream);
                XmlNodeList childNodes = xDoc.ChildNodes;
                // The entries are the root element's children, after any XML declaration. Each
                // entry uses its first attribute as the key and its inner text as the value.
                if (childNodes != null && childNodes.Count > 0 && childNodes[0].ChildNodes != null)
                {
                    foreach (XmlNode node in xDoc.DocumentElement.ChildNodes)
                    {
                        // Text and comment nodes have no attributes and are skipped. An entry like
                        // <s id="Hello">Hi</s> maps "Hello" to "Hi" whatever the attribute is
                        // named.
                        XmlAttributeCollection attributes = node.Attributes;
                        if (attributes != null && attributes.Count > 0)
                        {
                            string key = attributes[0].InnerText;
                            string text = node.InnerText;

                            // A duplicate key makes Add throw, which the catch below turns into a
                            // GuiException.
                            m_sentences.Add(key, text);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Every load failure is logged in full and reported to the caller only as a
                // generic GuiException.
                Logger.Instance.WriteLog(LogLevel.Error, string.Format("Unable to initialize text decoder. Error: {0}", ex.ToString()));
                throw new GuiException(@"File with localization is corrupted");
            }
        }

        private bool m_isInitialized;

        private Dictionary<string, string> m_sentences = new Dictionary<string,string>();

        /// <summary>
        /// The static constructor runs on the first read of Instance, so the translator is created
        /// once, on first use.
        /// </summary>
        private class Nested
        {
            internal static readonly TextTranslator instance;

            static Nested()
            {
                instance = new TextTranslator();
            }
        }
    }
}
