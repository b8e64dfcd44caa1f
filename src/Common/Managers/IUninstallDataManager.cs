/*
 * Declares the contract for the stored uninstall record: ReadFile and WriteFile load and save a
 * whole UninstallData, AddFileIfNotExist, AddExeNameIfNotExist and SetShortcutUrl edit a record
 * the caller passes, and AddAppIdToUninstallData takes only an id and a path.
 */
using log4net;
using Common.Objects;
using ServiceStack.Text;

namespace Common.Managers
{
    public interface IUninstallDataManager
    {
        string UninstallDataPath { get; }
        UninstallData ReadFile();
        bool WriteFile(UninstallData uninstallData);
        void AddFileIfNotExist(UninstallData uninstallData, string filePath, string appId = "");
        void AddExeNameIfNotExist(UninstallData uninstallData, string exeName);
        void SetShortcutUrl(UninstallData uninstallData, string shortcutUrl, UninstallDataManager.SetRule setRule);
        bool AddAppIdToUninstallData(string appId, string desktopShortcutPath);
    }
}
