/*
 * Small helpers shared by the console: reading embedded resource streams, formatting that never
 * throws, label suffixes, checks on profile names and paths for forbidden characters, and flagging
 * empty text boxes in pink. All members are static and keep no state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Zaltavex.GarviTra.Log;

namespace Zaltavex.ExchangeMigratorConsole.Tools
{
    public static class Utils
    {
        public static Stream GetStream(string name)
        {
            // GetCallingAssembly makes the lookup use the assembly of the method that called this
            // overload, not this one.
            return GetStream(name, Assembly.GetCallingAssembly());
        }

        public static Stream GetStream(string name, Assembly assembly)
        {
            Stream manifestResource = null;
            // A null assembly yields null, as does a resource name the assembly does not contain.
            if (assembly != null)
            {
                manifestResource = assembly.GetManifestResourceStream(name);
            }
            return manifestResource;
        }

        /// <summary>
        /// On any formatting error, it logs and returns the unformatted input. For example,
        /// ("Copied {0} of {1}", 5) returns "Copied {0} of {1}" instead of throwing.
        /// </summary>
        public static string SafeStringFormat(string inputString, params object[] paramObj)
        {
            try
            {
                    return string.Format(inputString, paramObj);
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLog(LogLevel.Error, string.Format("Error using format string: {0}. Error: {1}", inputString, ex.ToString()));
                return inputString;
            }
        }

        /// <summary>
        /// Extension method: "Name".Colon() gives "Name:", and Dots("Loading") gives "Loading ...".
        /// </summary>
        public static string Colon(this string text)
        {
            return string.Format("{0}:", text);
        }

        public static string Dots(string text)
        {
            return string.Format("{0} ...", text);
        }

        public static bool CheckProfileChars(string name)
        {
            // Profile names are checked like file names, with square brackets also forbidden.
            return CheckPathChars(name, false, new List<char>() { '[', ']' });
        }

        public static bool CheckPathChars( string path )
        {
            return CheckPathChars(path, false, null );
        }

        public static bool CheckPathChars( string path, bool fullPath)
        {
            return CheckPathChars(path, fullPath, null );
        }

        /// <summary>
        /// Returns false if path contains any character invalid in a file name, any extra character
        /// given, or the sequence "..". A full path may also use ':' and '\\', so "C:\\data\\out"
        /// passes when fullPath is true and fails when it is false. An empty path passes, and
        /// "a..b" fails even though it has no bad character.
        /// </summary>
        public static bool CheckPathChars(string path, bool fullPath, List<char> additionalChars)
        {
            bool ret = true;

            var chars = Path.GetInvalidFileNameChars();
            var charsLikeList = new List<char>(chars);
            if (additionalChars != null)
            {
                foreach (var item in additionalChars)
                {
                    // Skipping characters already present keeps each forbidden character once, so
                    // the single Remove calls below take it out completely.
                    if (!charsLikeList.Contains(item))
                    {
                        charsLikeList.Add(item);
                    }
                }
            }

            //Check wrong path chars
            if (fullPath)
            {
                if (charsLikeList.Contains(':'))
                {
                    charsLikeList.Remove(':');
                }
                if (charsLikeList.Contains('\\'))
                {
                    charsLikeList.Remove('\\');
                }
            }
            foreach (char invalidChar in charsLikeList)
            {
                if (path.Contains(invalidChar))
                {
                    ret = false;
                    break;
                }
            }

            if (path.Contains(@".."))
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Whitespace counts as filled. An empty box turns light pink and the method returns false;
        /// a filled one is reset to the normal window colour.
        /// </summary>
        public static bool VerifyTextBox(TextBox textBox)
        {
            var isFilled = !string.IsNullOrEmpty(textBox.Text);
            textBox.BackColor = isFilled ? System.Drawing.SystemColors.Window : System.Drawing.Color.LightPink;

            return isFilled;
        }

        /// <summary>
        /// Resets the highlight without checking the contents.
        /// </summary>
        public static void CleanTextBox(TextBox textBox)
        {
            textBox.BackColor = System.Drawing.SystemColors.Window;
        }
    }
}
