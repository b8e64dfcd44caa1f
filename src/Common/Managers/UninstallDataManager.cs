/*
 * Persists the uninstall record as XML at the single path given to the constructor, and offers
 * helpers that add shortcuts, files and executable names to it without duplicates. Callers read
 * the record with ReadFile, change it in memory with the Add and Set helpers, then save it with
 * WriteFile. AddAppIdToUninstallData runs that whole read, change and write cycle for one
 * shortcut. App ids, file paths and exe names are compared ignoring case, so entries that differ
 * only in case count as one.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Common.Objects;
using log4net;

namespace Common.Managers
{
    /// <summary>
    /// Keeps the uninstall record (shortcuts, files, executables) in an XML file.
    /// </summary>
    public class UninstallDataManager : IUninstallDataManager
    {
        /// <summary>
        /// Chosen by the caller of SetShortcutUrl: Always overwrites the stored URL, while IfEmpty
        /// writes only when the stored URL is null or empty.
        /// </summary>
        public enum SetRule
        {
            Always,
            IfEmpty
        }

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// One serializer for UninstallData, shared by every instance for both reading and writing.
        /// </summary>
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(UninstallData));

        public UninstallDataManager(string uninstallDataPath)
        {
            UninstallDataPath = uninstallDataPath;
        }

        public string UninstallDataPath { get; }

        /// <summary>
        /// A missing file reads as an empty record; an unreadable one as null.
        /// </summary>
        public UninstallData ReadFile()
        {
            if (!File.Exists(UninstallDataPath))
            {
                return new UninstallData();
            }

            try
            {
                using (var stream = File.OpenRead(UninstallDataPath))
                {
                    return (UninstallData)serializer.Deserialize(stream);
                }
            }
            catch (Exception e)
            {
                log.Error($"Can't read uninstall data '{UninstallDataPath}'.", e);
                // Returns null rather than an empty record, so callers can tell a damaged file
                // from a missing one and avoid writing over it.
                return null;
            }
        }

        public bool WriteFile(UninstallData uninstallData)
        {
            try
            {
                // Creates the parent folder first, since File.Create fails when it is missing.
                // GetFullPath matters for a bare file name: its directory name would otherwise be
                // empty, and CreateDirectory throws on an empty path.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(UninstallDataPath)));
                // File.Create truncates an existing file, so the whole record is replaced on every
                // write.
                using (var stream = File.Create(UninstallDataPath))
                {
                    serializer.Serialize(stream, uninstallData);
                }
                return true;
            }
            catch (Exception e)
            {
                log.Error($"Can't write uninstall data '{UninstallDataPath}'.", e);
                return false;
            }
        }

        public void AddFileIfNotExist(UninstallData uninstallData, string filePath, string appId = "")
        {
            // Matching ignores case, so C:\Game\a.exe and c:\game\A.EXE are one entry, and the
            // entry added first keeps its AppId.
            if (!uninstallData.Files.Any(f => string.Equals(f.FilePath, filePath, StringComparison.InvariantCultureIgnoreCase)))
            {
                uninstallData.Files.Add(new UninstallFile { AppId = appId, FilePath = filePath });
            }
        }

        public void AddExeNameIfNotExist(UninstallData uninstallData, string exeName)
        {
            if (!uninstallData.ExeNames.Contains(exeName, StringComparer.InvariantCultureIgnoreCase))
            {
                uninstallData.ExeNames.Add(exeName);
            }
        }

        public void SetShortcutUrl(UninstallData uninstallData, string shortcutUrl, SetRule setRule)
        {
            if (setRule == SetRule.Always || string.IsNullOrEmpty(uninstallData.ShortcutUrl))
            {
                uninstallData.ShortcutUrl = shortcutUrl;
            }
        }

        /// <summary>
        /// Records the shortcut of an app; false when the record can't be read or written.
        /// </summary>
        public bool AddAppIdToUninstallData(string appId, string desktopShortcutPath)
        {
            var data = ReadFile();
            if (data == null)
            {
                // When the record can't be read, nothing is written, so the unreadable file stays
                // as it is.
                return false;
            }

            if (!data.Shortcuts.Any(s => string.Equals(s.AppId, appId, StringComparison.InvariantCultureIgnoreCase)))
            {
                data.Shortcuts.Add(new Shortcut { AppId = appId, FilePath = desktopShortcutPath, Type = UninstallShortcutType.Application });
            }

            return WriteFile(data);
        }
    }
}
