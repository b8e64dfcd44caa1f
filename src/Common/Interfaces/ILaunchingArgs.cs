/*
 * Declares settable launch arguments: a local data path, hwid, install id, Play Store JSON,
 * source, app id, analytics id and the LaunchingCommand to perform.
 */
namespace Common.Interfaces
{
	public interface ILaunchingArgs
	{
		string LocalAppDataPath { get; set; }
		string Hwid { get; set; }
		string InstallId { get; set; }
		string PlaystoreJson { get; set; }
		string Source { get; set; }
		string AppId { get; set; }
		LaunchingCommand Command { get; set; }
		string GoogleAnalyticsId { get; set; }
	}
}
