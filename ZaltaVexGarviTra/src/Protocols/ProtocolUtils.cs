using System;
using System.Globalization;

namespace Zaltavex.GarviTra.Protocols
{
    public static class ProtocolUtils
    {
        /// <summary>
        /// The versit (iCalendar) UTC form of a time, for example 20240131T235959Z.
        /// </summary>
        public static string GetVersitDateZulu(DateTime time)
        {
            return time.ToUniversalTime().ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture);
        }
    }
}
