/*
 * Declares read-only product settings: identity, platform and version strings, the store file
 * name, and install, data, desktop, taskbar, uninstall-data, communicator and user profile paths.
 */
namespace Playstore.Interfaces
{
    public interface IProductSettings
    {
        string AppGuid { get; }
        string Platform { get; }

        string PlayStoreFilename { get; }
        string ProductName { get; }
        string ProductVersion { get; }

        string InstallPath { get; }
        string LocalAppDataPath { get; }
        string DesktopPath { get; }
        string TaskbarPath { get; }
        string UninstallDataFilePath { get; }
        string CommunicatorPath { get; }
        string UserProfilePath { get; }
    }
}
