using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Principal;
using log4net;

namespace Common.Utils
{
    public static class Utility
    {
        /// <summary>
        /// First argument of the launcher's own process that only shows a message box.
        /// </summary>
        public const string MessageBoxArgument = "--message-box";

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        [DllImport("shell32.dll")]
        private static extern void SHChangeNotify(int eventId, uint flags, IntPtr item1, IntPtr item2);

        private const int SHCNE_ASSOCCHANGED = 0x08000000;

        /// <summary>
        /// The machine's id for the statistics and the player: a GUID kept in the data folder.
        /// </summary>
        public static string GetHwid(string dataFolder)
        {
            return ReadOrCreateId(Path.Combine(dataFolder, "hwid"));
        }

        /// <summary>
        /// The id of this installation: a GUID kept in the data folder.
        /// </summary>
        public static string GetInstallId(string dataFolder)
        {
            return ReadOrCreateId(Path.Combine(dataFolder, "installid"));
        }

        private static string ReadOrCreateId(string path)
        {
            if (File.Exists(path) && Guid.TryParse(File.ReadAllText(path).Trim(), out var id))
            {
                return id.ToString("D");
            }

            Directory.CreateDirectory(Path.GetDirectoryName(path));
            string newId = Guid.NewGuid().ToString("D");
            File.WriteAllText(path, newId);
            return newId;
        }

        /// <summary>
        /// Shows a message box in a process of its own, so it stays on screen after this one exits.
        /// </summary>
        public static void ShowMessageBoxProcess(string caption, string text)
        {
            try
            {
                Process.Start(new ProcessStartInfo
                {
                    FileName = Assembly.GetEntryAssembly().Location,
                    Arguments = $"{MessageBoxArgument} {Quote(caption)} {Quote(text)}",
                    UseShellExecute = false
                });
            }
            catch (Exception e)
            {
                log.Error($"Can't show the message '{caption}': '{text}'.", e);
            }
        }

        private static string Quote(string value)
        {
            return "\"" + (value ?? string.Empty).Replace("\"", "'").TrimEnd('\\') + "\"";
        }

        /// <summary>
        /// Tells the shell that icons changed, so a rewritten shortcut shows its new icon.
        /// </summary>
        public static void RefreshShortcuts(bool quietMode)
        {
            try
            {
                SHChangeNotify(SHCNE_ASSOCCHANGED, 0, IntPtr.Zero, IntPtr.Zero);
            }
            catch (Exception e)
            {
                if (!quietMode)
                {
                    log.Warn("Can't refresh shortcuts.", e);
                }
            }
        }

        public static bool IsRunningUnderAdmin()
        {
            try
            {
                return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
            }
            catch (Exception e)
            {
                log.Warn("Can't check administrator rights.", e);
                return false;
            }
        }

        public static bool IsPlayerRunning()
        {
            return Process.GetProcessesByName("mobiplayer").Length > 0;
        }
    }
}
