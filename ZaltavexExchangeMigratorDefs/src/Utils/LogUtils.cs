/*
 * Builds readable text dumps for logging. One method dumps an exception chain with its stack
 * traces. The other dumps an Exchange Web Services response with its error code, message, detail
 * pairs and error property names and types.
 */
using Microsoft.Exchange.WebServices.Data;
using System;
using System.Collections.Generic;

namespace Zaltavex.ExchangeMigratorDefs.Utils
{
    public class LogUtils
    {
        /// <summary>
        /// Recurses down InnerException, so a chain of three exceptions gives three
        /// message-and-stack blocks, the second and third each prefixed by "Inner exception". A
        /// null argument throws on ex.Message.
        /// </summary>
        public static string DumpException(Exception ex)
        {
            string buffer = string.Empty;
            buffer += ex.Message + " in:\n\n" + ex.StackTrace + "\n";
            if(ex.InnerException != null)
            {
                buffer += "\nInner exception " + DumpException(ex.InnerException);
            }
            return buffer;
        }

        public static string DumpExServerResponse(ServiceResponse response)
        {
            string buffer = String.Format("({0}) {1}\n", response.ErrorCode, response.ErrorMessage);
            // Each section header is written only when its collection is non-null and has entries,
            // so a response with neither gives just the code-and-message line.
            if (response.ErrorDetails != null && response.ErrorDetails.Count > 0)
            {
                buffer += "\nError details: \n\n";
                foreach (KeyValuePair<string, string> item in response.ErrorDetails)
                {
                    buffer += "\t" + item.Key + " => " + item.Value + "\n";
                }
            }
            if (response.ErrorProperties != null && response.ErrorProperties.Count > 0)
            {
                buffer += "\nError properties:\n\n";
                foreach (PropertyDefinitionBase item in response.ErrorProperties)
                {
                    // The name stays empty for definitions that are neither PropertyDefinition nor
                    // ExtendedPropertyDefinition, and then only the type is shown.
                    string name = string.Empty;
                    PropertyDefinition normalDef = item as PropertyDefinition;
                    if(normalDef != null)
                    {
                        name = normalDef.Name;
                    }
                    else
                    {
                        ExtendedPropertyDefinition extDef = item as ExtendedPropertyDefinition;
                        if( extDef != null)
                        {
                            name = extDef.Name;
                        }
                    }
                    buffer += String.Format("Name: {0}, type: {1}\n", name, item.Type);
                }
            }
            return buffer;
        }
    }
}
