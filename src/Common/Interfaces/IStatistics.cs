/*
 * Declares a statistics reporter. It exposes read-only machine and install identifiers (IP and MAC
 * address, hwid, install id, version, platform, emulator type, virtualization flag) and settable
 * source URL, analytics id, extension id and package name. Its methods log app installs, status
 * actions, exceptions, uploaded files, system info and named activities with start and stop times.
 * Stop takes a delay argument that defaults to 8000.
 */
using System;
using Common.Constants;

namespace Common.Interfaces
{
	public interface IStatistics
	{
		string IpAddress { get; }
		string MacAddress { get; }
		string SourceUrl { get; set; }
		string GoogleAnalyticsId { get; set; }
		string Hwid { get; }
		string Version { get; }
		string Platform { get; }
		string InstallId { get; }
		string ExtensionId { get; set; }
		string EmulatorType { get; }
		string StatisticsUrl { get; }
		string ApkPackageName { get; set; }
		bool? IsVirtualizationEnabled { get; }
		void InstallApp(string gameTitle);
		void ActionLog(Status status, string apkPackageName = null);
		void SendException(Exception exp);
		void SendFile(string filePath, Common.StatisticsMessaging.UploadFileType fileType);
		void SendSysInfo(Common.Utils.SysInfo sysInfo);
		void SendActivity(string apkPackageName, string gameTitle, DateTime startDate, DateTime stopDate, string type);
		void StartTrackActivity(string activityName);
		void StopTrackActivity(string activityName);
		void GetActivityTime(string activityName, out DateTime startDate, out DateTime stopDate);
		void Stop(int delayMs = 8000);
	}
}
