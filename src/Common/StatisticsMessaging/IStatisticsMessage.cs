/*
 * Declares the fields all statistics messages share, identity, addresses, source, platform and
 * emulator details, plus an internal queue contract with start, timed stop, generic Dispatch and
 * Send, and one send method per message kind.
 */
using System;
using System.IO.Pipes;
using ServiceStack;
using log4net;

namespace Common.StatisticsMessaging
{
    public interface IStatisticsMessage
    {
        string Hwid { get; set; }
        string InstallId { get; set; }

        string MacAddress { get; set; }
        string IpAddressLocal { get; set; }

        /// <summary>
        /// Get-only here, so the interface cannot assign the date; each implementation supplies it.
        /// </summary>
        DateTime Date { get; }

        string SourceUrl { get; set; }

        bool? Virtualization { get; set; }
        string Platform { get; set; }
        string Version { get; set; }

        string EmulatorType { get; set; }

        string GoogleAnalyticsId { get; set; }
    }

    /// <summary>
    /// No access modifier, so this queue interface is internal to its assembly.
    /// </summary>
    interface IStatisticsMessagingQueue
    {
        string Name { get; }

        void Start();
        void Stop(int timeout);

        bool Dispatch(IStatisticsMessage message);
        void Send(IStatisticsMessage message);

        bool SendAction(ActionMessage message);
        bool SendInstallApp(InstallAppMessage message);
        bool SendException(ExceptionMessage message);

        bool SendActivity(ActivityMessage message);
        bool SendSysInfo(SysInfoMessage message);
    }

    public enum UploadFileType
    {
        DotNetLog,
        MsiLog,
        ArtifactsLog
    }
}
