/*
 * Event handler type taking a sender and EventArgs, the same shape as QueueEventDelegate.
 */
using System;

namespace Zaltavex.GarviTra.Threads
{
    public delegate void FolderQueueEventDelegate(object sender, EventArgs args);
}
