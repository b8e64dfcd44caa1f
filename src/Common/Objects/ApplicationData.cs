using System.Collections.Generic;

namespace Common.Objects
{
    /// <summary>
    /// UrlJson names the server copy of the document; it may hold the templates of CommonAppDataManager.
    /// </summary>
    public class ApplicationDataBase
    {
        public string UrlJson { get; set; }
    }

    /// <summary>
    /// The app JSON a game is launched from (local file, web or URI protocol).
    /// </summary>
    public class ApplicationData : ApplicationDataBase
    {
        public string ApkPackageName { get; set; }
        public string AppName { get; set; }
        public string SiteName { get; set; }
        public string ApkUrl { get; set; }
        public string MD5Hash { get; set; }
        public bool ApkNeedReinstall { get; set; }
        public bool ForceInstallApk { get; set; }
        public string IconUrl { get; set; }
        public string ApkImageUrl { get; set; }
        public string GameIntroVideoUrl { get; set; }
        public string LoginScreenPicture { get; set; }
        public string ReferrerUrl { get; set; }
        public string GoogleAnalyticsId { get; set; }
        public string Orientation { get; set; }
        public bool Inactive { get; set; }
        public bool NeedGoogleAccount { get; set; }
        public List<string> EmulatorCommands { get; set; }
        public OpenWindowOnClose OpenWindowOnClose { get; set; }
        public List<AdditionalFile> AdditionalFiles { get; set; }
        public List<SplitFile> SplitFiles { get; set; }
    }

    /// <summary>
    /// An expansion (obb) file; the player expects the Android name Type.Version.package.obb.
    /// </summary>
    public class AdditionalFile
    {
        public string Url { get; set; }
        public string Type { get; set; }
        public int Version { get; set; }

        public string GetFilename(string packageName)
        {
            return $"{Type}.{Version}.{packageName}.obb";
        }
    }

    public class SplitFile
    {
        public string Url { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// A page the player opens when the game window is closed.
    /// </summary>
    public class OpenWindowOnClose
    {
        public string Url { get; set; }
    }

    public class PlayStoreData : ApplicationDataBase
    {
    }

    /// <summary>
    /// The values a template URL is filled with.
    /// </summary>
    public class CommonAppData
    {
        public string AppId { get; set; }
        public string Source { get; set; }
    }
}
