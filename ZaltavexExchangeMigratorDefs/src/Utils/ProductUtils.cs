/*
 * Builds a product label from the version resource of the running executable, located by joining
 * the app base directory with the app domain's friendly name.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Zaltavex.ExchangeMigratorDefs.Utils
{
    public class ProductUtils
    {
        public static string GetProductName()
        {
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AppDomain.CurrentDomain.FriendlyName));
            // Gives the product name and version separated by a space; the fallback text is used
            // only when info is null.
            if (info != null)
            {
                return info.ProductName + " " + info.ProductVersion;
            }
            return "Unknown Migrator Console";
        }
    }
}
