/*
 * Wraps XmlSerializer in generic serialize and deserialize helpers. Each method catches any
 * exception, logs it through one shared logger, and returns an empty string or default(T) instead
 * of throwing. Callers must check for those values to detect failure.
 */
using Zaltavex.GarviTra.Log;
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Zaltavex.ExchangeMigratorDefs.Utils
{
    public class XmlUtils
    {
        private static Logger.Helper m_log = new Logger.Helper("XmlUtils");

        public static string Serialize<T>(T instance, string name, bool indent)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                StringBuilder buffer = new StringBuilder();

                // Omitting the XML declaration makes the output a bare element, and the indent
                // flag controls only its layout.
                XmlWriter writer = XmlWriter.Create(buffer, new XmlWriterSettings() { OmitXmlDeclaration = true, Indent = indent });
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                // Mapping the empty prefix to the empty namespace stops the serializer from adding
                // its default xsi and xsd namespace declarations to the root element.
                ns.Add("", "");

                serializer.Serialize(writer, instance, ns);
                m_log.WriteLog(LogLevel.Normal, name + " serialized to memory.");

                return buffer.ToString();
            }
            catch (Exception ex)
            {
                m_log.WriteLog(LogLevel.Error, "Attempt to serialize " + name + " failed. Error: " + ex.Message);
                return String.Empty;
            }
        }

        /// <summary>
        /// The StreamReader is disposed in finally, which also closes the passed stream, so the
        /// caller cannot reuse that stream afterward, whether deserializing succeeded or failed.
        /// </summary>
        public static T Deserialize<T>(Stream str)
        {
            TextReader reader = null;
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                reader = new StreamReader(str);
                return (T)serializer.Deserialize(reader);
            }
            catch (Exception ex)
            {
                m_log.WriteLog(LogLevel.Error, "Failed to deserialize XML. Error: " + ex.Message);
                return default(T);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                }
            }
        }

        /// <summary>
        /// Opens the file by path and disposes the reader in finally. A missing or unreadable file
        /// is logged with its name and gives default(T).
        /// </summary>
        public static T Deserialize<T>(string filename)
        {
            TextReader reader = null;
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                reader = new StreamReader(filename);
                return (T)serializer.Deserialize(reader);
            }
            catch (Exception ex)
            {
                m_log.WriteLog(LogLevel.Error, "Failed to deserialize " + filename + ". Error: " + ex.Message);
                return default(T);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                }
            }
        }
    }
}
