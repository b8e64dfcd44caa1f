/*
 * Declares a COM view of a shell shortcut for reading and setting its target, arguments, icon,
 * working directory and window style, and for saving it; the declared accessors and Save have no
 * managed body, so the runtime routes each call to the COM object, and [TypeIdentifier] with the
 * Guid lets the runtime treat this declaration as the same type as other declarations of that
 * interface.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;


namespace IWshRuntimeLibrary
{
    /// <summary>
    /// This is a COM import. The Guid, the DispIds and the member order must match the shell's
    /// IWshShortcut, or calls bind to the wrong slot; the _VtblGap members hold the slots of the
    /// members not declared here (Hotkey get and set, RelativePath set, Load).
    /// </summary>
    [ComImport]
    [DefaultMember("FullName")]
    [Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B")]
    [TypeIdentifier]
    public interface IWshShortcut
    {
        /// <summary>
        /// DispId 0 together with DefaultMember makes FullName the default member; it is get-only
        /// here.
        /// </summary>
        [DispId(0)]
        string FullName { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        [DispId(1000)]
        string Arguments { [return: MarshalAs(UnmanagedType.BStr)] [DispId(1000)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [param: MarshalAs(UnmanagedType.BStr), In] [DispId(1000)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

        [DispId(1001)]
        string Description { [return: MarshalAs(UnmanagedType.BStr)] [DispId(1001)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [param: MarshalAs(UnmanagedType.BStr), In] [DispId(1001)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

        /// <summary>
        /// The trailing number is the slot count: two, the Hotkey getter and setter, whose DispId
        /// 1002 falls between Description at 1001 and IconLocation at 1003.
        /// </summary>
        void _VtblGap1_2();

        [DispId(1003)]
        string IconLocation { [return: MarshalAs(UnmanagedType.BStr)] [DispId(1003)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [param: MarshalAs(UnmanagedType.BStr), In] [DispId(1003)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

        /// <summary>
        /// One slot, the RelativePath setter at DispId 1004, between IconLocation and TargetPath.
        /// </summary>
        void _VtblGap2_1();

        [DispId(1005)]
        string TargetPath { [return: MarshalAs(UnmanagedType.BStr)] [DispId(1005)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [param: MarshalAs(UnmanagedType.BStr), In] [DispId(1005)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

        [DispId(1006)]
        int WindowStyle { [DispId(1006)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [param: In] [DispId(1006)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

        [DispId(1007)]
        string WorkingDirectory { [return: MarshalAs(UnmanagedType.BStr)] [DispId(1007)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [param: MarshalAs(UnmanagedType.BStr), In] [DispId(1007)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

        /// <summary>
        /// One slot, for Load, between WorkingDirectory and Save.
        /// </summary>
        void _VtblGap3_1();

        /// <summary>
        /// Property setters change only the in-memory shortcut; Save writes them to the file.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(2001)]
        void Save();
    }
}
