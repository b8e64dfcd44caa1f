/*
 * Runs the artifacts_reporter tool from the install's utils folder to zip the app's own logs into
 * the temp folder, waits for it, and uploads the zip through statistics. It can also copy the zip
 * to a desktop folder under a UTC timestamped name. It returns false when the tool is missing,
 * exits with a nonzero code, or anything before the desktop copy throws. A failed desktop copy is
 * only logged.
 */
using Common.Interfaces;
using Common.StatisticsMessaging;
using log4net;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Common.Utils
{
    public class ArtifactsCollector
    {
        public static bool CollectArtifacts(IStatistics stats, string installPath, string userProfilePath, string desktopPath = null)
        {
            try
            {
                var exePath = Path.Combine(Path.Combine(installPath, "utils"), "artifacts_reporter.exe");
                var zipFileName = "artifacts.zip";

                // The trailing backslash is removed so that the quoted --dir argument does not end
                // in \", which Windows command-line parsing would read as an escaped quote.
                var tmpDir = Path.GetTempPath().TrimEnd('\\');
                var zipPath = Path.Combine(tmpDir, zipFileName);

                if (!File.Exists(exePath))
                {
                    log.Error($"Artifacts reporter can't be found at {exePath}");
                    return false;
                }

                // When not running as admin, the tool is started through shell execute with the
                // runas verb, which asks for elevation. A Verb only takes effect when
                // UseShellExecute is true. When already running as admin, it is started directly.
                var processInfo = !Utility.IsRunningUnderAdmin() ?
                    new ProcessStartInfo()
                    {
                        UseShellExecute = true,
                        CreateNoWindow = true,
                        FileName = exePath,
                        Arguments = $"--mode=only-own-logs --dir=\"{tmpDir}\" --user-profile-dir=\"{userProfilePath}\" --file={zipFileName}",
                        WorkingDirectory = tmpDir,
                        Verb = "runas",
                        WindowStyle = ProcessWindowStyle.Hidden
                    } :
                    new ProcessStartInfo()
                    {
                        UseShellExecute = false,
                        CreateNoWindow = true,
                        FileName = exePath,
                        Arguments = $"--mode=only-own-logs --dir=\"{tmpDir}\" --user-profile-dir=\"{userProfilePath}\" --file={zipFileName}",
                        WorkingDirectory = tmpDir
                    };

                using (var process = new Process() { StartInfo = processInfo })
                {
                    process.Start();
                    // Waits with no timeout, so the call blocks until the reporter exits.
                    process.WaitForExit();

                    var code = process.ExitCode;
                    if (code != 0)
                    {
                        log.Error($"Artifacts reporter returns code {code}");
                        return false;
                    }
                }

                // The zip is expected at the --dir and --file values given to the tool. No
                // existence check is made here, so a missing file surfaces through SendFile or the
                // outer catch.
                stats.SendFile(zipPath, UploadFileType.ArtifactsLog);

                if (string.IsNullOrEmpty(desktopPath))
                {
                    return true;
                }

                try
                {
                    if (Directory.Exists(desktopPath))
                    {
                        // The name follows the pattern Playstore_report_yyyy.MM.dd_HH-mm-ss.zip in
                        // UTC. File.Copy does not overwrite, so a second run in the same second
                        // fails here and is only logged.
                        File.Copy(zipPath, Path.Combine(desktopPath, $"Playstore_report_{DateTime.UtcNow:yyyy.MM.dd_HH-mm-ss}.zip"));
                    }
                }
                catch (Exception ex)
                {
                    log.Warn("Saving the report (on the desktop) error.", ex);
                }

                return true;
            }
            catch (Exception ex)
            {
                log.Error("Can't collect artifacts", ex);
            }

            return false;
        }

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
