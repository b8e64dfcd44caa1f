/*
 * Fetches an app's APK, additional and split files into one folder, skipping files already
 * present, and reports progress and per-file results. StartDownloadAsync runs Download on a worker
 * task. Download builds (URL, local name) pairs, keeps the missing ones, sums their sizes with
 * GetSize, then streams each file to a ".part" file and renames it. A failed file is recorded in
 * its DownloadResult and the loop moves on. Cancellation escapes to StartDownloadAsync, which logs
 * it and raises DownloadCompleted with whatever results were gathered.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Common.Constants;
using Common.Objects;
using Common.StatisticsMessaging;
using log4net;

namespace Downloader.Gidora
{
    public class DownloadProgressEventArgs : EventArgs
    {
        public long DownloadedBytes { get; set; }
        public long TotalBytes { get; set; }
    }

    public class DownloadResult
    {
        public string Url { get; set; }
        public string FilePath { get; set; }
        /// <summary>
        /// Counts bytes written for this file so far; after cancellation or an error it holds a
        /// partial count.
        /// </summary>
        public long BytesDownloaded { get; set; }
        /// <summary>
        /// Stays null on success and is set only for non-cancellation failures, so null alone does
        /// not prove the file finished.
        /// </summary>
        public Exception Error { get; set; }
    }

    public class DownloadCompletedEventArgs : EventArgs
    {
        public List<DownloadResult> Results { get; set; }
    }

    /// <summary>
    /// Fetches an app's APK, additional (obb) and split files into its folder, skipping the files
    /// already there. A file is written under a temporary name and renamed when complete.
    /// </summary>
    public class DownloadManager
    {
        private const int BufferSize = 81920;
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly Statistics stats;
        private readonly ApplicationData applicationData;
        private readonly string folder;

        public event EventHandler<DownloadProgressEventArgs> ProgressChanged;
        public event EventHandler<DownloadCompletedEventArgs> DownloadCompleted;

        public DownloadManager(Statistics stats, ApplicationData applicationData, string folder)
        {
            this.stats = stats;
            this.applicationData = applicationData;
            this.folder = folder;
        }

        /// <summary>
        /// Downloads on a worker task; DownloadCompleted is raised in every case, failures included.
        /// </summary>
        public Task StartDownloadAsync(CancellationToken token)
        {
            return Task.Run(() =>
            {
                var results = new List<DownloadResult>();
                try
                {
                    Download(results, token);
                }
                catch (Exception e)
                {
                    log.Error("Downloading failed.", e);
                    stats?.SendException(e);
                }
                finally
                {
                    // Runs even after cancellation or a failure before the loop. In those cases
                    // the list may be empty, or end with an entry whose Error is null but whose
                    // file was never completed.
                    DownloadCompleted?.Invoke(this, new DownloadCompletedEventArgs { Results = results });
                }
            });
        }

        private void Download(List<DownloadResult> results, CancellationToken token)
        {
            var files = new List<KeyValuePair<string, string>>();
            if (!string.IsNullOrEmpty(applicationData.ApkUrl))
            {
                files.Add(new KeyValuePair<string, string>(applicationData.ApkUrl, Path.GetFileName(applicationData.ApkUrl)));
            }
            // A null list counts as empty. Each pair's Key is the URL and its Value is the file
            // name inside the folder.
            files.AddRange((applicationData.AdditionalFiles ?? new List<AdditionalFile>())
                .Select(f => new KeyValuePair<string, string>(f.Url, f.GetFilename(applicationData.ApkPackageName))));
            files.AddRange((applicationData.SplitFiles ?? new List<SplitFile>())
                .Select(f => new KeyValuePair<string, string>(f.Url, f.Name)));

            // Only the final name is checked, so a leftover ".part" file does not count as present
            // and is overwritten by File.Create.
            var missing = files.Where(f => !File.Exists(Path.Combine(folder, f.Value))).ToList();
            log.Info($"{files.Count} files of '{applicationData.ApkPackageName}', {missing.Count} to download.");
            if (missing.Count == 0)
            {
                return;
            }

            Directory.CreateDirectory(folder);
            stats?.ActionLog(Status.DownloadApkBegin, applicationData.ApkPackageName);
            // Each missing file costs one HEAD request before any download starts. Unknown sizes
            // add 0, so the total can be lower than the bytes actually fetched.
            long total = missing.Sum(f => GetSize(f.Key));
            long downloaded = 0;
            foreach (var file in missing)
            {
                var result = new DownloadResult { Url = file.Key, FilePath = Path.Combine(folder, file.Value) };
                results.Add(result);
                try
                {
                    string partPath = result.FilePath + ".part";
                    using (var response = WebRequest.Create(file.Key).GetResponse())
                    using (var input = response.GetResponseStream())
                    using (var output = File.Create(partPath))
                    {
                        var buffer = new byte[BufferSize];
                        int read;
                        while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            // Checked only after a read returns data, so a stalled read is not
                            // interrupted. The exception skips the per-file catch and leaves the
                            // ".part" file on disk.
                            token.ThrowIfCancellationRequested();
                            output.Write(buffer, 0, read);
                            result.BytesDownloaded += read;
                            downloaded += read;
                            // The Math.Max keeps TotalBytes at or above DownloadedBytes. For
                            // example, if every HEAD failed, total is 0, and after 8192 bytes read
                            // both values are 8192.
                            ProgressChanged?.Invoke(this, new DownloadProgressEventArgs { DownloadedBytes = downloaded, TotalBytes = Math.Max(total, downloaded) });
                        }
                    }
                    // File.Move fails when the target exists, so any existing file is removed
                    // first. File.Delete does not throw when the file is absent.
                    File.Delete(result.FilePath);
                    File.Move(partPath, result.FilePath);
                    log.Info($"Downloaded '{file.Key}' to '{result.FilePath}', {result.BytesDownloaded} bytes.");
                }
                catch (Exception e) when (!(e is OperationCanceledException))
                {
                    result.Error = e;
                    log.Error($"Can't download '{file.Key}'.", e);
                    stats?.SendException(new Exception($"Can't download '{file.Key}'.", e));
                }
            }

            // The completion action is logged only when no attempted file failed. The early return
            // above skips both the begin and completion actions.
            if (results.All(r => r.Error == null))
            {
                stats?.ActionLog(Status.CompleteApkDownload, applicationData.ApkPackageName);
            }
        }

        private static long GetSize(string url)
        {
            try
            {
                var request = WebRequest.Create(url);
                request.Method = "HEAD";
                using (var response = request.GetResponse())
                {
                    // ContentLength is -1 when the server sends no length, so this turns it into
                    // 0.
                    return Math.Max(response.ContentLength, 0);
                }
            }
            catch (Exception e)
            {
                log.Warn($"Can't get the size of '{url}'. {e.Message}");
                return 0;
            }
        }
    }
}
