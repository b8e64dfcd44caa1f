/*
 * Message types sent to the statistics server, one class per kind, all sharing the identifying
 * fields of StatisticsMessage. Statistics fills those shared fields just before queueing. The
 * queue then picks the endpoint from the concrete class and serializes the object to JSON, writing
 * enums as names.
 */
using System;
using Common.Constants;
using Common.Utils;

namespace Common.StatisticsMessaging
{
    /// <summary>
    /// What every message to the statistics server carries; Date is the time the message was made.
    /// </summary>
    public abstract class StatisticsMessage : IStatisticsMessage
    {
        public string Hwid { get; set; }
        public string InstallId { get; set; }
        public string MacAddress { get; set; }
        public string IpAddressLocal { get; set; }
        /// <summary>
        /// Stored in UTC. Because the property is getter-only, it is written to JSON but can't be
        /// changed after construction, so a delay in sending does not alter it.
        /// </summary>
        public DateTime Date { get; } = DateTime.UtcNow;
        public string SourceUrl { get; set; }
        /// <summary>
        /// Null stands for unknown, and Statistics always sets null.
        /// </summary>
        public bool? Virtualization { get; set; }
        public string Platform { get; set; }
        public string Version { get; set; }
        public string EmulatorType { get; set; }
        public string GoogleAnalyticsId { get; set; }
        public string Application { get; set; }
        public string ApkPackageName { get; set; }
        public string ExtensionId { get; set; }
    }

    public class ActionMessage : StatisticsMessage
    {
        public Status Status { get; set; }
    }

    public class InstallAppMessage : StatisticsMessage
    {
        public string GameTitle { get; set; }
    }

    public class ExceptionMessage : StatisticsMessage
    {
        public string ExceptionType { get; set; }
        public string Message { get; set; }
        public string StackTrace { get; set; }
    }

    public class ActivityMessage : StatisticsMessage
    {
        public string GameTitle { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime StopDate { get; set; }
        public string Type { get; set; }
    }

    public class SysInfoMessage : StatisticsMessage
    {
        public SysInfo SysInfo { get; set; }
    }
}
