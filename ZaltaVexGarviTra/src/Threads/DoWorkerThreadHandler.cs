/*
 * Declares a callback type that takes no parameters and returns nothing.
 */
namespace Zaltavex.GarviTra.Threads
{
    public delegate void DoWorkerThreadHandler();
}
