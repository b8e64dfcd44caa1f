using System.Runtime.InteropServices;

namespace Shell32
{
    /// <summary>
    /// The shell link's base dispatch interface; IShellLinkDual2 declares the members it uses.
    /// </summary>
    [Guid("88A05C00-F000-11CE-8350-444553540000")]
    [ComImport]
    public interface IShellLinkDual
    {
    }

    /// <summary>
    /// What FolderItem.GetLink returns for a .lnk file.
    /// </summary>
    [Guid("317EE249-F12E-11D2-B1E4-00C04F8EEB3E")]
    [ComImport]
    public interface ShellLinkObject : IShellLinkDual2
    {
    }
}
