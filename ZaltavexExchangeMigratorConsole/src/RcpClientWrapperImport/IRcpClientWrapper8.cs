/*
 * COM interop declaration of the RCP client wrapper interface, matched by GUID. TypeIdentifier
 * marks it as an embedded type equivalent to the COM type, and its strings are marshalled as BSTR.
 */
namespace RcpClientWrapperImport
{
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  [ComImport, Guid("2C3DA1BB-654E-4268-84CB-7F5FAA939DFA"), TypeIdentifier]
  public interface IRcpClientWrapper8
  {
    [DispId(0xcd), MethodImpl(MethodImplOptions.InternalCall)]
    void SetLogCallback([In, MarshalAs(UnmanagedType.Interface)] ILogCallback logCallback);
    [DispId(0xd0), MethodImpl(MethodImplOptions.InternalCall)]
    void GetMyName([In, Out, MarshalAs(UnmanagedType.BStr)] ref string name);
    /// <summary>
    /// With PreserveSig, the native bool return is passed back as is and is not turned into an
    /// HRESULT exception.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xd4)]
    bool GetMyVersion([MarshalAs(UnmanagedType.BStr)] out string version);
}
}
