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
    }
}
