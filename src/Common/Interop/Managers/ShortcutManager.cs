/*
 * Creates or updates a desktop .lnk shortcut for an app and picks its target, working folder and
 * arguments from the shortcut type. It tries Shell32 first and falls back to the Windows Script
 * Host shortcut object when Shell32 returns false or throws; every failed combination is logged
 * and sent to statistics. Before writing, it skips creating a new shortcut when uninstall data
 * already lists the appId, and it rewrites a non-icon image file as an icon. After the attempt it
 * refreshes shortcuts and, on request, records the shortcut in uninstall data once per appId and
 * per path.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using Common.Extensions;
using Common.Interfaces;
using Common.Managers;
using Common.Objects;
using Common.Utils;
using Shell32;
using log4net;

namespace Common.Interop.Managers
{
    public class ShortcutManager : IShortcutManager
    {
        private readonly IStatistics statistics;
        private readonly IUninstallDataManager uninstallDataManager;
        private readonly string installPath;
        private readonly string desktopPath;
        /// <summary>
        /// Passed to Utility.RefreshShortcuts after every create or update attempt that gets past
        /// the uninstall-data check.
        /// </summary>
        private readonly bool isQuiteMode;

        public ShortcutManager(
            IStatistics statistics,
            IUninstallDataManager uninstallDataManager,
            string installPath, string desktopPath,
            bool? isQuiteMode = null)
        {
            this.statistics = statistics;
            this.uninstallDataManager = uninstallDataManager;
            this.installPath = installPath;
            this.desktopPath = desktopPath;
            // A null or false argument both give false, so only an explicit true turns quiet mode
            // on.
            this.isQuiteMode = isQuiteMode == true;
        }

        public string GetDektopShortcutPath(string name)
        {
            // The name goes through NormalizePath before ".lnk" is added. The result is a file
            // directly under desktopPath, and the same path is used to create, read back and
            // record the shortcut.
            return Path.Combine(this.desktopPath, name.NormalizePath() + ".lnk");
        }

        public void UpdateShortcut(string appId, string name, string iconPath, string jsonPath, ShortcutType shortcutType = ShortcutType.Communicator, bool updateUninstallData = false)
        {
            var shortcutPath = this.GetDektopShortcutPath(name);

            // Stays null if UpdateShortcutViaShell throws before returning. The catch block uses
            // this to tell whether Shell32 or the IWsh fallback failed.
            bool? shortcutResult = null;
            string workingDir = null;
            string targetPath = null;
            string arguments = null;
            // A type not listed here leaves targetPath, workingDir and arguments null, and they
            // are passed on that way.
            switch (shortcutType)
            {
                case ShortcutType.Url:
                    targetPath = "cmd.exe";
                    // Here jsonPath holds what cmd's start should open. The empty "" fills start's
                    // window-title slot, so the quoted value that follows is treated as the thing
                    // to open.
                    arguments = "/c start \"\" \"" + jsonPath + "\"";
                    break;

                case ShortcutType.Playstore:
                    workingDir = Path.Combine(this.installPath, "playstore");
                    targetPath = Path.Combine(workingDir, "playstore.exe");
                    arguments = " --playstore-json=\"" + jsonPath + "\"";
                    break;

                case ShortcutType.Communicator:
                    // Example: jsonPath C:\a b\app.json gives the arguments "\"C:\a b\app.json\"
                    // hide". The quotes keep a path with spaces as one argument.
                    arguments = "\"" + jsonPath + "\" hide";
                    targetPath = Path.Combine(this.installPath, "Communicator.exe");
                    break;
            }

            log.Info($"Create / update a shortcut. Path: '{shortcutPath}'. Target: '{targetPath}'. Working dir: '{workingDir}'. Icon: '{iconPath}'. Args: '{arguments}'. Name: '{name}'.");

            // A missing icon is only logged. The steps below still run, and PrepareIconBeforeUse
            // then fails quietly with a warning.
            if (!File.Exists(iconPath))
            {
                log.Error($"Shortcut icon '{iconPath}' doesn't exists.");
            }

            // An existing file is always updated. A new one is skipped only when uninstall data
            // already has the exact appId. This returns before the refresh and before any
            // uninstall-data write.
            if (!File.Exists(shortcutPath) && ExistSimilarInUninstallData(appId))
            {
                log.Warn($"Detected a similar shortcut for appId: '{appId}'. A new shortcut willn't be created.");
                return;
            }

            PrepareIconBeforeUse(iconPath);

            try
            {
                shortcutResult = UpdateShortcutViaShell(shortcutPath, targetPath, workingDir, iconPath, arguments, name);
                // False means Shell32 could not create or read back the file, and no exception was
                // thrown, so IWsh gets a turn.
                if (!shortcutResult.Value)
                {
                    log.Warn("Update shortcut via Shell returns false.");

                    bool useIWshResult = UpdateShortcutViaIWsh(shortcutPath, targetPath, workingDir, iconPath, arguments, name);
                    if (!useIWshResult)
                    {
                        this.SendError($"Can't create the shortcut (Shell = false, IWsh = false) by path '{shortcutPath}'.");
                    }
                }
            }
            catch (System.Exception ex1)
            {
                try
                {
                    // If shortcutResult has no value, Shell32 threw and IWsh has not run yet. If
                    // it has a value, Shell32 returned false and the IWsh call in the try block
                    // threw.
                    if (!shortcutResult.HasValue)
                    {
                        log.Warn("Update shortcut via Shell throws error.");

                        bool useIWshResult = UpdateShortcutViaIWsh(shortcutPath, targetPath, workingDir, iconPath, arguments, name);
                        if (!useIWshResult)
                        {
                            this.SendError($"Can't create the shortcut (Shell = error, IWsh = false) by path '{shortcutPath}'.", ex1);
                        }
                    }
                    else
                    {
                        this.SendError($"Can't create the shortcut (Shell = false, IWsh = error) by path '{shortcutPath}'.", ex1);
                    }
                }
                catch (System.Exception ex2)
                {
                    // Both exceptions go to SendError, which writes one log entry and one
                    // statistics report for each of them.
                    this.SendError($"Can't create the shortcut (Shell = error, IWsh = error) by path '{shortcutPath}'.", ex1, ex2);
                }
            }

            // Runs whether or not the shortcut was written, because failures above are reported
            // rather than rethrown.
            Utility.RefreshShortcuts(this.isQuiteMode);

            if (updateUninstallData)
            {
                // Only reached when the shortcut step did not return early. A failed write still
                // records the path.
                this.UpdateUninstallData(appId, shortcutPath, shortcutType);
            }
        }

        private void SendError(string message, params System.Exception[] exceptions)
        {
            // With no exceptions, one entry is made from the message alone. Otherwise one entry is
            // made for each exception, each wrapping it as the inner exception. A null statistics
            // object only skips the report.
            if (exceptions == null || exceptions.Length <= 0)
            {
                log.Error(message);
                this.statistics?.SendException(new System.Exception(message));
                return;
            }

            foreach (var exception in exceptions)
            {
                log.Error(message, exception);
                this.statistics?.SendException(new System.Exception(message, exception));
            }
        }

        /// <summary>
        /// Shell32 can only open an existing file, so an empty file is created first and then
        /// loaded as a link; one it can't load is deleted again, so the fallback writes a whole
        /// new shortcut. ShowCommand 0 sets no explicit window state.
        /// </summary>
        private bool UpdateShortcutViaShell(string shortcutPath, string targetPath, string workingDir, string iconPath, string arguments, string description = "")
        {
            var shortcut = this.GetExistingShortcutViaShell(shortcutPath);
            if (shortcut == null)
            {
                try
                {
                    File.Create(shortcutPath).Close();
                }
                catch (System.Exception ex)
                {
                    log.Error($"Can't create (via Shell32) the shortcut by path '{shortcutPath}'. {ex}");
                    return false;
                }

                try
                {
                    // The empty file just created is loaded as a shell link object. A load that
                    // throws still reaches the finally block below.
                    shortcut = this.GetExistingShortcutViaShell(shortcutPath);
                }
                finally
                {
                    if (shortcut == null)
                    {
                        // Removes the empty placeholder if it could not be loaded. The IWsh
                        // fallback then starts without it and writes a full new shortcut. If the
                        // load threw, that exception still goes on to UpdateShortcut.
                        File.Delete(shortcutPath);
                    }
                }

                if (shortcut == null)
                {
                    log.Error($"Can't read shortcut file '{shortcutPath}' after create (via Shell32).");
                    return false;
                }

                shortcut.Path = targetPath;
                shortcut.WorkingDirectory = workingDir;
                shortcut.Arguments = arguments;
                shortcut.Description = description;
                shortcut.ShowCommand = 0;
                shortcut.SetIconLocation(iconPath, 0);
                shortcut.Save();
            }
            else
            {
                // An existing shortcut keeps its target, working folder, description and show
                // setting. Only the arguments and the icon are replaced.
                shortcut.Arguments = arguments;
                shortcut.SetIconLocation(iconPath, 0);
                shortcut.Save();
            }

            return true;
        }

        private bool UpdateShortcutViaIWsh(string shortcutPath, string targetPath, string workingDir, string iconPath, string arguments, string description = "")
        {
            // A null result means no file exists at the path, so a new shortcut object is built
            // for it and its fields are set before Save writes the file.
            var shortcut = this.GetExistingShortcutViaIWsh(shortcutPath);
            if (shortcut == null)
            {
                var shell = new IWshRuntimeLibrary.WshShell();
                shortcut = shell.CreateShortcut(shortcutPath) as IWshRuntimeLibrary.IWshShortcut;
                if (shortcut == null)
                {
                    log.Error($"Can't create (via IWshRuntimeLibrary) the shortcut by path '{shortcutPath}'.");
                    return false;
                }

                shortcut.TargetPath = targetPath;
                shortcut.WorkingDirectory = workingDir;
                shortcut.Arguments = arguments;
                shortcut.Description = description;
                shortcut.WindowStyle = 0;
                shortcut.IconLocation = iconPath;
                shortcut.Save();
            }
            else
            {
                // As in the Shell32 path, an existing shortcut only gets new arguments and a new
                // icon.
                shortcut.Arguments = arguments;
                shortcut.IconLocation = iconPath;
                shortcut.Save();
            }

            return true;
        }

        /// <summary>
        /// Uses late binding on Shell.Application: it opens the parent folder as a namespace, finds
        /// the item by file name and asks for its link. A null at any step gives null, and so does
        /// a missing file.
        /// </summary>
        private ShellLinkObject GetExistingShortcutViaShell(string shortcutPath)
        {
            if (!File.Exists(shortcutPath))
            {
                return null;
            }

            var dir = Path.GetDirectoryName(shortcutPath);
            var fileName = Path.GetFileName(shortcutPath);

            var type = System.Type.GetTypeFromProgID("Shell.Application");
            object instance = System.Activator.CreateInstance(type);

            var folder = type.InvokeMember("NameSpace",
                BindingFlags.InvokeMethod,
                null,
                instance,
                new object[] { dir }) as Folder;

            var folderItem = folder?.Items()?.Item(fileName);

            return folderItem?.GetLink as ShellLinkObject;
        }

        /// <summary>
        /// Returns null for a missing file. Otherwise CreateShortcut loads the existing link at
        /// that path.
        /// </summary>
        private IWshRuntimeLibrary.IWshShortcut GetExistingShortcutViaIWsh(string shortcutPath)
        {
            if (!File.Exists(shortcutPath))
            {
                return null;
            }

            var shell = new IWshRuntimeLibrary.WshShell();
            return shell.CreateShortcut(shortcutPath) as IWshRuntimeLibrary.IWshShortcut;
        }

        private void UpdateUninstallData(string appId, string shortcutPath, ShortcutType shortcutType)
        {
            // Maps Playstore and Communicator to their matching uninstall types. Every other
            // shortcut type is recorded as Url.
            var type = shortcutType == ShortcutType.Playstore
                       ? UninstallShortcutType.Playstore
                       : shortcutType == ShortcutType.Communicator
                       ? UninstallShortcutType.Communicator
                       : UninstallShortcutType.Url;

            try
            {
                var data = this.uninstallDataManager.ReadFile();
                if (data?.Shortcuts == null)
                {
                    // Thrown into the catch below, so a missing Shortcuts list is reported through
                    // SendError and nothing is written.
                    throw new System.NullReferenceException("Uninstall Data has no Shortcuts section.");
                }

                // The appId match ignores case, and a null or empty appId skips this check. Either
                // way the path check still applies, so one file is never listed twice.
                if (!string.IsNullOrEmpty(appId) && data.Shortcuts.Any(x => string.Equals(x?.AppId, appId, System.StringComparison.InvariantCultureIgnoreCase)))
                {
                    log.Warn($"Existing Uninstall Data already have shortcut for appId='{appId}'.");
                    return;
                }

                if (data.Shortcuts.Any(x => string.Equals(x?.FilePath, shortcutPath, System.StringComparison.InvariantCultureIgnoreCase)))
                {
                    log.Warn($"Existing Uninstall Data already have reference to '{shortcutPath}' file.");
                    return;
                }

                data.Shortcuts.Add(new Shortcut
                {
                    AppId = appId,
                    FilePath = shortcutPath,
                    Type = type,
                });

                // Writes back the whole object just read, with the one new entry added.
                this.uninstallDataManager.WriteFile(data);
            }
            catch (System.Exception ex)
            {
                this.SendError("Error during updating of Uninstall Data.", ex);
            }
        }

        private bool ExistSimilarInUninstallData(string appId)
        {
            var data = this.uninstallDataManager.ReadFile();
            // A null data object or a null Shortcuts list gives false. The comparison is ordinal
            // and case-sensitive, unlike the check in UpdateUninstallData.
            return data?.Shortcuts?.Any(s => string.Equals(s?.AppId, appId)) == true;
        }

        /// <summary>
        /// Failures are only logged. The icon is converted in memory and written over the file
        /// only when the conversion succeeds, so a failed one leaves the image as it was.
        /// </summary>
        private void PrepareIconBeforeUse(string iconPath)
        {
            try
            {
                bool needToConvert = false;

                // The using block closes the image before any conversion starts, so the file is no
                // longer held open when File.WriteAllBytes replaces it.
                using (var image = System.Drawing.Image.FromFile(iconPath))
                {
                    if (image.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Icon))
                    {
                        log.Info($"The file '{iconPath}' is an icon format file.");
                    }
                    else
                    {
                        needToConvert = true;
                    }
                }

                if (needToConvert)
                {
                    log.Warn($"The file '{iconPath}' isn't an icon format file.");
                    log.Info($"Trying to convert the file '{iconPath}' to icon format.");
                    // The file is read fully into memory first, so the converter never reads the
                    // file it may later overwrite.
                    using (var imageStream = new MemoryStream(File.ReadAllBytes(iconPath)))
                    using (var iconStream = new MemoryStream())
                    {

                        if (PngIconConverter.ConvertToIcon(imageStream, iconStream))
                        {
                            File.WriteAllBytes(iconPath, iconStream.ToArray());
                            log.Info($"The file '{iconPath}' was successfully converted to an icon.");
                        }
                        else
                        {
                            log.Warn($"The file '{iconPath}' couldn't be converted to an icon.");
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                log.Warn($"Error checking / converting icon file format. {ex}");
            }
        }

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
