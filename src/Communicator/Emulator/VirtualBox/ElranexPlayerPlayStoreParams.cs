namespace Communicator.Emulator.VirtualBox
{
    public class ElranexPlayerPlayStoreParams : ElranexPlayerParams
    {
        public string InstId { get; set; }

        public string Hwid { get; set; }

        public string MACAddress { get; set; }

        public string IpAddressLocal { get; set; }

        /// <summary>
        /// ElranexPlayerClient always sends a value, using false when none was given.
        /// </summary>
        public bool? CpuVirtualization { get; set; }

        public string LocalOsName { get; set; }

        public string LoginScreenPicture { get; set; }

        public string GameIntroVideoPath { get; set; }

        public string WindowIconPath { get; set; }

        /// <summary>
        /// ElranexPlayerClient sends an empty string in place of null.
        /// </summary>
        public string ConfigurationPath { get; set; }

        public string SourceUrl { get; set; }

        public string GoogleAnalyticsId { get; set; }
    }
}
