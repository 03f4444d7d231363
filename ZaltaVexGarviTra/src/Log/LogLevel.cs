namespace Zaltavex.GarviTra.Log
{
    public enum LogLevel : int
    {
        ExtendPriority = 0,
        DebugPriority = 1,
        LowPriority = 2,
        NormalPriority = 3,
        HighPriority = 4,
        Error = 5,

        VERBOSE = ExtendPriority,
        Detailed = ExtendPriority,
        Debug = DebugPriority,
        MessageSetDebug = DebugPriority,
        Low = LowPriority,
        INF = NormalPriority,
        INFO = NormalPriority,
        Normal = NormalPriority,
        High = HighPriority,
        Errors = Error,
        ERROR = Error,
        FATAL = Error,
        FATAL_ERROR = Error,
    }
}
