using ServiceStack.DataAnnotations;

namespace Common.Objects
{
    /// <summary>
    /// None is zero, so a default-initialised value reads as not installed.
    /// </summary>
    public enum InstallationHistoryStatus
    {
        None = 0,
        Installed
    }

    /// <summary>
    /// Unknown is zero, so a record whose type was never set stays distinguishable from a real
    /// shortcut type.
    /// </summary>
    public enum UninstallShortcutType
    {
        Unknown = 0,
        Application,
        Playstore
    }

    public enum WindowMode
    {
        Window = 0,
        Fullscreen
    }
}
