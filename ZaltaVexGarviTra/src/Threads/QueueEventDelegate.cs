/*
 * Event handler type taking a sender object and plain EventArgs.
 */
using System;

namespace Zaltavex.GarviTra.Threads
{
    public delegate void QueueEventDelegate(object sender, EventArgs args);
}
