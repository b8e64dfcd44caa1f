using Common.Objects;

namespace Communicator.Emulator.VirtualBox
{
    internal class ElranexPlayerAppByPackageNameParams : ElranexPlayerParams
    {
        public string PackageName { get; set; }

        public string InstId { get; set; }

        public string Hwid { get; set; }

        public string MACAddress { get; set; }

        public string IpAddressLocal { get; set; }

        public string SourceUrl { get; set; }

        /// <summary>
        /// Nullable, but ElranexPlayerClient always sends a value, using false when none was given.
        /// </summary>
        public bool? Virtualization { get; set; }

        public string Platform { get; set; }

        /// <summary>
        /// ElranexPlayerClient replaces a null value with an empty string before sending.
        /// </summary>
        public string GameIntroVideoPath { get; set; }

        public string LoginScreenPicture { get; set; }

        public string PlayStoreJsonPath { get; set; }
        public string GoogleAnalyticsId { get; set; }

        public string ApkFilename { get; set; }

        public bool ApkDownloaded { get; set; }

        public string AppJsonFilename { get; set; }

        public bool ForceInstallApk { get; set; }
    }
}
