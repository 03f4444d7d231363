/*
 * Declares two native entry points: MAPIInitialize from MAPI32.DLL, and
 * CoMarshalInterThreadInterfaceInStream from ole32, which marshals a COM interface into a stream
 * for use on another thread. Both return HRESULT codes as int.
 */
using System;
using System.Runtime.InteropServices;

namespace Zaltavex.GarviTra.Interop
{
    public class Mapi
    {
        [DllImport("MAPI32.DLL", EntryPoint = "MAPIInitialize", CharSet = CharSet.Ansi)]
        public static extern int MAPIInitialize(IntPtr lpMapiInit);
    }

    public class Ole32
    {
        [DllImport("ole32.dll", EntryPoint = "CoMarshalInterThreadInterfaceInStream")]
        public static extern int CoMarshalInterThreadInterfaceInStream(
            [In] ref Guid riid,
            [In, MarshalAs(UnmanagedType.IUnknown)] object pUnk,
            out System.Runtime.InteropServices.ComTypes.IStream ppStm);        
    }
}
