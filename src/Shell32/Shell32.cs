/*
 * Declares COM views of shell folders, their item collections, single items and shortcut links; a
 * Folder yields FolderItems, an item is picked by index, its GetLink gives the link object, and
 * IShellLinkDual2 reads, edits and saves that link. Each member has no managed body; the runtime
 * forwards calls to the COM object by the stated DispIds.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace Shell32
{
    /// <summary>
    /// DefaultMember Title pairs with DispId 0 on Title, making it the default property.
    /// </summary>
    [Guid("BBCBDE60-C3FF-11CE-8350-444553540000")]
    [TypeIdentifier]
    [DefaultMember("Title")]
    [ComImport]
    public interface Folder
    {
        [DispId(0)]
        string Title { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(1610743812)]
        FolderItems Items();
    }

    [Guid("FAC32C80-CBE4-11CE-8350-444553540000")]
    [TypeIdentifier]
    [DefaultMember("Name")]
    [ComImport]
    public interface FolderItem
    {
        [DispId(0)]
        string Name { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [param: MarshalAs(UnmanagedType.BStr), In] [DispId(0)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

        /// <summary>
        /// Typed as object and marshalled as IDispatch, so using it as IShellLinkDual2 needs a
        /// cast, which for a COM object queries for that interface and throws InvalidCastException
        /// if it is not supported.
        /// </summary>
        [DispId(1610743813)]
        object GetLink { [return: MarshalAs(UnmanagedType.IDispatch)] [DispId(1610743813)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
    }

    /// <summary>
    /// Deriving from IEnumerable lets foreach walk the items; for a COM object the runtime serves
    /// GetEnumerator through the object's standard enumerator.
    /// </summary>
    [Guid("744129E0-CBE5-11CE-8350-444553540000")]
    [TypeIdentifier]
    [ComImport]
    public interface FolderItems : IEnumerable
    {
        /// <summary>
        /// index is marshalled as a VARIANT and marked optional, so a boxed number or other value
        /// can be passed, or it can be left out.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(1610743811)]
        FolderItem Item([In][MarshalAs(UnmanagedType.Struct)][Optional] object index);
    }

    [Guid("317EE249-F12E-11D2-B1E4-00C04F8EEB3E")]
    [TypeIdentifier]
    [ComImport]
    public interface IShellLinkDual2 : IShellLinkDual
    {
        [DispId(1610743808)]
        string Path { [return: MarshalAs(UnmanagedType.BStr)] [DispId(1610743808)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [param: MarshalAs(UnmanagedType.BStr), In] [DispId(1610743808)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

        [DispId(1610743810)]
        string Description { [return: MarshalAs(UnmanagedType.BStr)] [DispId(1610743810)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [param: MarshalAs(UnmanagedType.BStr), In] [DispId(1610743810)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

        [DispId(1610743812)]
        string WorkingDirectory { [return: MarshalAs(UnmanagedType.BStr)] [DispId(1610743812)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [param: MarshalAs(UnmanagedType.BStr), In] [DispId(1610743812)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

        [DispId(1610743814)]
        string Arguments { [return: MarshalAs(UnmanagedType.BStr)] [DispId(1610743814)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [param: MarshalAs(UnmanagedType.BStr), In] [DispId(1610743814)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

        [DispId(1610743818)]
        int ShowCommand { [DispId(1610743818)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [param: In] [DispId(1610743818)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

        /// <summary>
        /// bs is the icon file path and iIcon the icon's index within that file.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(1610743822)]
        void SetIconLocation([In][MarshalAs(UnmanagedType.BStr)] string bs, [In] int iIcon);

        /// <summary>
        /// Path and the other setters reach the link file only once Save runs; vWhere is an
        /// optional VARIANT, so callers may omit it.
        /// </summary>
        [DispId(1610743823)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Save([In][Optional][MarshalAs(UnmanagedType.Struct)] object vWhere);
    }
}
