/*
 * Imports GetCurrentThreadId, which returns the native operating system thread id, not the managed
 * thread id.
 */
using System.Runtime.InteropServices;

namespace ZaltaVex.OutlookConnectorTools.Threads {
	public static class ThreadTools {
		[DllImport("kernel32.dll")]
		public static extern uint GetCurrentThreadId();
	}
}
