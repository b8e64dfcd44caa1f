/*
 * Gathers, once, the facts that identify this machine and installation, stamps them onto every
 * message, and hands each message to an HTTP queue that sends in the background. The constructor
 * starts the queue, so messages can be sent right away, and Stop is needed to flush what is still
 * queued. Settable properties such as SourceUrl, ApkPackageName and ExtensionId are read at send
 * time, so a change affects only later messages. Activity timing is kept in memory per name:
 * StartTrackActivity and StopTrackActivity fill a start and stop pair that GetActivityTime reads
 * back.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using Common.Constants;
using Common.Interfaces;
using Common.Utils;
using log4net;

namespace Common.StatisticsMessaging
{
    /// <summary>
    /// Sends the launcher's actions, exceptions and activity to the statistics server through a queue.
    /// </summary>
    public class Statistics : IStatistics
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly IStatisticsMessagingQueue queue;
        private readonly string application;
        /// <summary>
        /// For each activity name, [0] is the start time and [1] the stop time, both in UTC.
        /// DateTime.MinValue marks a time that is not yet set.
        /// </summary>
        private readonly ConcurrentDictionary<string, DateTime[]> activities = new ConcurrentDictionary<string, DateTime[]>();

        public Statistics(string statisticsUrl, string version, string platform, string application, string hwid, string installId, string installPath)
        {
            StatisticsUrl = statisticsUrl;
            Version = version;
            Platform = platform;
            this.application = application;
            Hwid = hwid;
            InstallId = installId;
            // Only interfaces that are up and not loopback count, so a loopback address is never
            // reported.
            var interfaces = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .ToList();
            // Takes the first IPv4 unicast address across those interfaces. When there is none,
            // the value is an empty string, so messages never carry null here.
            IpAddress = interfaces
                .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                .FirstOrDefault(a => a.Address.AddressFamily == AddressFamily.InterNetwork)?.Address.ToString() ?? string.Empty;
            // Takes the first non-empty hardware address, formatted by PhysicalAddress.ToString as
            // hex digits without separators. Interfaces without a hardware address give an empty
            // string and are skipped.
            MacAddress = interfaces
                .Select(n => n.GetPhysicalAddress().ToString())
                .FirstOrDefault(a => a.Length > 0) ?? string.Empty;
            queue = new HttpStatisticsMessagingQueue(statisticsUrl);
            queue.Start();
        }

        public string IpAddress { get; }
        public string MacAddress { get; }
        public string SourceUrl { get; set; }
        public string GoogleAnalyticsId { get; set; }
        public string Hwid { get; }
        public string Version { get; }
        public string Platform { get; }
        public string InstallId { get; }
        public string ExtensionId { get; set; }
        public string EmulatorType => "Vbox";
        public string StatisticsUrl { get; }
        public string ApkPackageName { get; set; }
        /// <summary>
        /// This is always null, so every message reports Virtualization as unknown.
        /// </summary>
        public bool? IsVirtualizationEnabled => null;

        public void InstallApp(string gameTitle)
        {
            Send(new InstallAppMessage { GameTitle = gameTitle });
        }

        public void ActionLog(Status status, string apkPackageName = null)
        {
            // A non-null apkPackageName overrides the ApkPackageName property for this one message
            // only.
            Send(new ActionMessage { Status = status }, apkPackageName);
        }

        public void SendException(Exception exp)
        {
            if (exp != null)
            {
                // StackTrace is filled from exp.ToString(), which also holds the type, the message
                // and any inner exceptions, not only the trace.
                Send(new ExceptionMessage { ExceptionType = exp.GetType().FullName, Message = exp.Message, StackTrace = exp.ToString() });
            }
        }

        /// <summary>
        /// Uploads a file at once (not queued) to &lt;statisticsUrl&gt;/file?type=...
        /// </summary>
        public void SendFile(string filePath, UploadFileType fileType)
        {
            if (File.Exists(filePath))
            {
                // This upload runs on the caller's thread and bypasses the queue. A missing file
                // sends nothing, and the result of Post is not passed on.
                HttpStatisticsMessagingQueue.Post($"{StatisticsUrl?.TrimEnd('/')}/file?type={fileType}&hwid={Hwid}", "application/octet-stream", File.ReadAllBytes(filePath));
            }
        }

        public void SendSysInfo(SysInfo sysInfo)
        {
            Send(new SysInfoMessage { SysInfo = sysInfo });
        }

        public void SendActivity(string apkPackageName, string gameTitle, DateTime startDate, DateTime stopDate, string type)
        {
            Send(new ActivityMessage { GameTitle = gameTitle, StartDate = startDate, StopDate = stopDate, Type = type }, apkPackageName);
        }

        public void StartTrackActivity(string activityName)
        {
            // Starting an activity again replaces its pair, which resets any earlier stop time to
            // MinValue.
            activities[activityName] = new[] { DateTime.UtcNow, DateTime.MinValue };
        }

        public void StopTrackActivity(string activityName)
        {
            // Stopping an activity that was never started does nothing. A second stop overwrites
            // the first stop time.
            if (activities.TryGetValue(activityName, out var times))
            {
                times[1] = DateTime.UtcNow;
            }
        }

        public void GetActivityTime(string activityName, out DateTime startDate, out DateTime stopDate)
        {
            activities.TryGetValue(activityName, out var times);
            // An unknown name yields MinValue for both dates. An activity that was started but not
            // stopped yields its start time and MinValue.
            startDate = times?[0] ?? DateTime.MinValue;
            stopDate = times?[1] ?? DateTime.MinValue;
        }

        /// <summary>
        /// Sends what is queued, waiting at most delayMs.
        /// </summary>
        public void Stop(int delayMs = 8000)
        {
            // By default this waits up to 8 seconds. After the call, the queue takes no more
            // messages.
            queue.Stop(delayMs);
        }

        private void Send(StatisticsMessage message, string apkPackageName = null)
        {
            message.Hwid = Hwid;
            message.InstallId = InstallId;
            message.MacAddress = MacAddress;
            message.IpAddressLocal = IpAddress;
            message.SourceUrl = SourceUrl;
            message.Virtualization = IsVirtualizationEnabled;
            message.Platform = Platform;
            message.Version = Version;
            message.EmulatorType = EmulatorType;
            message.GoogleAnalyticsId = GoogleAnalyticsId;
            message.Application = application;
            // The per-call package name wins, and null falls back to the property.
            message.ApkPackageName = apkPackageName ?? ApkPackageName;
            message.ExtensionId = ExtensionId;
            queue.Send(message);
        }
    }
}
