using System;
using System.Runtime.InteropServices;

namespace CORE.Grasshopper
{
  // Marshal.GetActiveObject as the .NET Framework writes it (over OLE), for runtimes that lack or do not implement it.
  public static class Marshal2
  {
    internal const int MK_E_UNAVAILABLE = unchecked((int)0x800401E3);

    [DllImport("ole32.dll", PreserveSig = false)]
    private static extern void CLSIDFromProgIDEx([MarshalAs(UnmanagedType.LPWStr)] string progId, out Guid clsid);

    [DllImport("ole32.dll", PreserveSig = false)]
    private static extern void CLSIDFromProgID([MarshalAs(UnmanagedType.LPWStr)] string progId, out Guid clsid);

    [DllImport("oleaut32.dll", PreserveSig = false)]
    private static extern void GetActiveObject(ref Guid rclsid, IntPtr reserved, [MarshalAs(UnmanagedType.IUnknown)] out object ppunk);

    // The running instance registered for progId; throws COMException (MK_E_UNAVAILABLE) when none is.
    public static object GetActiveObject(string progId)
    {
      object obj = null;
      Guid clsid;

      try
      {
        try
        {
          CLSIDFromProgIDEx(progId, out clsid);
        }
        catch (Exception)
        {
          CLSIDFromProgID(progId, out clsid);
        }

        GetActiveObject(ref clsid, IntPtr.Zero, out obj);
      }
      catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
      {
        // No OLE here (Mono off Windows): no running object table, so nothing is registered under progId.
        throw new COMException("Operation unavailable (Exception from HRESULT: 0x800401E3 (MK_E_UNAVAILABLE))", MK_E_UNAVAILABLE);
      }

      return obj;
    }
  }
}
