// Stands in for the rest of the Windows Shell automation interop (Shell, IShellLinkDual, ShellLinkObject)
// beside the partial interop in AgilityShell32.cs; it sits here, not in stubs/, since it builds on
// those types. COM can't run here: creating the Shell object fails, as on a machine without the Shell.
namespace Shell32
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Shell automation object
    /// </summary>
    [ComImport, Guid("D8F015C0-C278-11CE-A49E-444553540000")]
    public interface Shell
    {
        /// <summary>
        /// Gets the folder of a path
        /// </summary>
        [DispId(0x60020002)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Folder NameSpace([In, MarshalAs(UnmanagedType.Struct)] object vDir);
    }

    /// <summary>
    /// Shell link interface
    /// </summary>
    [ComImport, Guid("88A05C00-F000-11CE-8350-444553540000")]
    public interface IShellLinkDual
    {
        /// <summary>
        /// Saves the link
        /// </summary>
        [DispId(0x6002000f)]
        void Save([MarshalAs(UnmanagedType.Struct), Optional, In] object vWhere);
    }

    /// <summary>
    /// Shell link object
    /// </summary>
    [ComImport, Guid("11219420-1768-11D1-95BE-00609797EA4F")]
    public interface ShellLinkObject : IShellLinkDual2
    {
    }
}
