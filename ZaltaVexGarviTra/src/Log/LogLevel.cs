/*
 * Log levels whose integer values rise from Detailed at 0 to Error at 5.
 */
namespace Zaltavex.GarviTra.Log
{
    public enum LogLevel : int
    {
        Detailed = 0,
        Debug = 1,
        Low = 2,
        Normal = 3,
        High = 4,
        Error = 5,
    }
}
