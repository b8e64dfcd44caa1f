using System;

namespace Common.Utils
{
    /// <summary>
    /// The system facts sent with a SysInfoMessage.
    /// </summary>
    public class SysInfo
    {
        public string Os { get; set; } = Environment.OSVersion.VersionString;
        public int ProcessorCount { get; set; } = Environment.ProcessorCount;
        public bool Is64Bit { get; set; } = Environment.Is64BitOperatingSystem;
    }
}
