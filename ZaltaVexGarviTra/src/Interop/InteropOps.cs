/*
 * Releases a COM wrapper once if the object is one, and always sets the caller's reference to
 * null.
 */
using System.Runtime.InteropServices;

namespace Zaltavex.GarviTra.Interop
{
    public static class InteropOps
    {
        public static void ComRelease(ref object comObject)
        {
            if (comObject != null && Marshal.IsComObject(comObject))
            {
                Marshal.ReleaseComObject(comObject);
            }
            comObject = null;
        }
    }
}
