/*
 * Defines what goes over the player connection. A command pairs a command type with an optional
 * ElranexPlayerParams subclass that carries that command's data. A response reports a state, an
 * optional reason and a description. ElranexPlayerClient pairs each command type with one params
 * type and sends StopPlayer and ShowPlayerWindow with no params.
 */
using System.Collections.Generic;
using Common.Objects;

namespace Communicator.Emulator.VirtualBox
{
    #region Commands

    public class ElranexPlayerCommand
    {
        public ElranexPlayerCommandTypes Cmd { get; set; }

        public ElranexPlayerParams Params { get; set; }
    }

    /// <summary>
    /// Empty base so that Params can hold any command's parameter set.
    /// </summary>
    public abstract class ElranexPlayerParams
    {
    }

    /// <summary>
    /// Sent only with StartPlayer; Workspace receives the client's LocalAppDataPath.
    /// </summary>
    internal class ElranexPlayerStartupParams : ElranexPlayerParams
    {
        public string Workspace { get; set; }

        public string StatisticsUrl { get; set; }

        public string GoogleAdsId { get; set; }
    }

    /// <summary>
    /// Parameters of StartApplication, filled by ElranexPlayerClient.RunApplication.
    /// </summary>
    public class ElranexPlayerApplicationParams : ElranexPlayerParams
    {
        public string ApkFilename { get; set; }

        public List<string> ObbFilenames { get; set; }

        public List<string> SplitFilenames { get; set; }

        public bool ApkDownloaded { get; set; }

        public string PackageName { get; set; }

        public string SiteName { get; set; }

        public string Caption { get; set; }

        public string IconFilename { get; set; }

        public string Orientation { get; set; }

        /// <summary>
        /// ElranexPlayerClient always sends true.
        /// </summary>
        public bool FullScreenMode { get; set; }

        /// <summary>
        /// ElranexPlayerClient always sends false here, whatever the caller passes.
        /// </summary>
        public bool NeedReinstall { get; set; }

        public bool EditMode { get; set; }
        
        public string AppJsonFilename { get; set; }

        public string InstId { get; set; }

        public string Hwid { get; set; }

        public string MACAddress { get; set; }

        public string IpAddressLocal { get; set; }

        public string SourceUrl { get; set; }

        /// <summary>
        /// Nullable, but ElranexPlayerClient always sends a value, false when none was given.
        /// </summary>
        public bool? Virtualization { get; set; }

        public string Platform { get; set; }
        
        public string GameTitle { get; set; }

        public OpenWindowOnClose OpenWindowOnClose { get; set; }       

        public string GameIntroVideoPath { get; set; }

        public string LoginScreenPicture { get; set; }

        /// <summary>
        /// ElranexPlayerClient derives this from the icon and download inputs rather than taking it
        /// from the caller.
        /// </summary>
        public bool NeedCreateShortcut { get; set; }

        public string PlayStoreJsonPath { get; set; }
        public string GoogleAnalyticsId { get; set; }
        public string ApkUrl { get; set; }
        public bool ForceInstallApk { get; set; }
        
    }
    #endregion

    #region Responses

    public class ElranexPlayerResponse
    {
        public ElranexPlayerStates State { get; set; }
        
        /// <summary>
        /// Null when the player gives no reason; the client then passes the enum's default value to
        /// its failure events.
        /// </summary>
        public ElranexPlayerReason? Reason { get; set; }

        public string Description { get; set; }
    }

    #endregion
}
