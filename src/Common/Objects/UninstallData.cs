/*
 * Holds the uninstall record: shortcuts and files tagged with an app id, executable names and a
 * shortcut URL, plus enums for shortcut kind, install status and window mode.
 */
using System.Collections.Generic;

namespace Common.Objects
{
    public enum InstallationHistoryStatus
    {
        None = 0,
        Installed
    }

    public enum UninstallShortcutType
    {
        Unknown = 0,
        Application,
        Playstore,
        Communicator,
        Url
    }

    public enum WindowMode
    {
        Window = 0,
        Fullscreen
    }

    public class UninstallData
    {
        /// <summary>
        /// New records start with empty lists, so items can be added at once; a setter can still
        /// replace a list with null.
        /// </summary>
        public List<Shortcut> Shortcuts { get; set; } = new List<Shortcut>();
        public List<UninstallFile> Files { get; set; } = new List<UninstallFile>();
        public List<string> ExeNames { get; set; } = new List<string>();
        public string ShortcutUrl { get; set; }
    }

    public class Shortcut
    {
        public string AppId { get; set; }
        public string FilePath { get; set; }
        public UninstallShortcutType Type { get; set; }
    }

    public class UninstallFile
    {
        public string AppId { get; set; }
        public string FilePath { get; set; }
    }
}
