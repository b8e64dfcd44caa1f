/*
 * These are plain holders for launch settings. LaunchingArgs gathers the app or play store data
 * and the mode switches for one launch, and UriProtocolData pairs an extension id with a JSON
 * string.
 */
namespace Communicator.Objects
{
    internal class UriProtocolData
    {
        public string ExtensionId { get; set; }

        public string UrlJson { get; set; }
    }

    public class LaunchingArgs
    {
        public Common.Objects.ApplicationData ApplicationData { get; set; }
        public Common.Objects.PlayStoreData PlayStoreData { get; set; }
        public bool EditMode { get; set; }
        public bool HiddenMode { get; set; }
        /// <summary>
        /// Defaults to true, so the main form shows unless a caller clears it.
        /// </summary>
        public bool ShowMainForm { get; set; } = true;
        public bool ShoudExit { get; set; }
        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        public string StartupPackageName { get; set; } = string.Empty;
        public int ParentWindow { get; set; }
        public bool LaunchedFromProtocol { get; set; }
        public string JsonFile { get; set; }
        public bool LaunchFromWeb { get; set; }
        public string LocalAppDataPath { get; set; }
    }
}
