/*
 * Central names and paths for the installed product, derived from ProductName and standard Windows
 * folders.
 */
using System;
using System.IO;

namespace Communicator.Platform
{
    public class ProductSettings
    {
        /// <summary>
        /// This field can be reassigned, but the readonly paths below are computed from it once,
        /// when the class is first used, so assigning a new name later does not change them.
        /// </summary>
        public static string ProductName = "BelvoTo";
        public static readonly string InstallPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), ProductName);
        public static readonly string LocalAppDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), ProductName);
        public static readonly string DesktopDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
        /// <summary>
        /// Uninstall data lives under the per-user local app data folder, not the install folder.
        /// </summary>
        public static readonly string UninstallDataFilePath = Path.Combine(LocalAppDataPath, "UninstallData.xml");
        public static readonly string CommunicatorPath = Path.Combine(InstallPath, "Communicator.exe");

        public const string AppGuid = "C272F223-9A83-4C83-BE19-702562D31F17";
        public const string Platform = "Windows";
        public const string PlayStoreFilename = "playstore.json";
    }
}
