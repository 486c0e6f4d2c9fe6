namespace Shell32
{
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Folder Interface
    /// </summary>
    [ComImport, TypeIdentifier, DefaultMember("Title")]
    [Guid("BBCBDE60-C3FF-11CE-8350-444553540000")]
    public interface Folder
    {

        /// <summary>
        /// Folder Item List
        /// </summary>
        /// <returns>Folder items</returns>
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x60020004)]
        FolderItems Items();

    }

    /// <summary>
    /// Folder item
    /// </summary>
    [ComImport, TypeIdentifier, DefaultMember("Name"), Guid("FAC32C80-CBE4-11CE-8350-444553540000")]
    public interface FolderItem
    {

        /// <summary>
        /// Gets Link
        /// </summary>
        object GetLink { [DispId(0x60020005)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }

    }

    /// <summary>
    /// Folder Items
    /// </summary>
    [Guid("744129E0-CBE5-11CE-8350-444553540000"), ComImport]
    [TypeIdentifier]
    public interface FolderItems : IEnumerable
    {
        /// <summary>
        /// gets Item
        /// </summary>
        /// <param name="index">folder item</param>
        /// <returns>folder item</returns>
        [DispId(0x60020003)]
        [return: MarshalAs(UnmanagedType.Interface)]
        FolderItem Item([MarshalAs(UnmanagedType.Struct), In, Optional] object index);
    }

    /// <summary>
    /// Shell Link Interface
    /// </summary>
    [ComImport, Guid("317EE249-F12E-11D2-B1E4-00C04F8EEB3E"), TypeIdentifier]
    public interface IShellLinkDual2 : IShellLinkDual
    {

        /// <summary>
        /// Gets Path
        /// </summary>
        string Path { [DispId(0x60020000)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x60020000)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// Save param
        /// </summary>
        /// <param name="vWhere">struct vwhere</param>
        [DispId(0x6002000f)]
        new void Save([MarshalAs(UnmanagedType.Struct), Optional, In] object vWhere);
    }
}
