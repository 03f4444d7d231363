using System;

namespace Zaltavex.ExchangeMigratorLib.Services
{
    public static class ExItem
    {
        /// <summary>
        /// Reading an EWS property that was not loaded throws; this returns defaultValue instead.
        /// </summary>
        public static T GetPropertyValue<T>(Func<T> accessor, T defaultValue = default(T))
        {
            try
            {
                return accessor();
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }
    }
}
