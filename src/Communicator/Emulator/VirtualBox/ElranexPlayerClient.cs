/*
 * Drives a player at the other end of a NetworkConnector and tracks its progress in ClientStatus.
 * Create opens the connection and sets Inited, Start asks for the player, and each later command
 * is sent only when the current status allows it. Replies come back through Connector_OnResponse,
 * which picks the next status from the current status and the reported state. ChangeStatus then
 * stores that status, sets the matching flag and raises events. Callers can block on
 * IsPlayerStatusChangedToWithTimeout, which polls ClientStatus while replies update it.
 */
using System.Linq;
using System.Reflection;
using System.Threading;
using Common.Extensions;
using log4net;
using System;
using System.Collections.Generic;
using Common.Utils;
using Common.Objects;

namespace Communicator.Emulator.VirtualBox
{
    /// <summary>
    /// One instance holds one connection. Create must run before any other method because every
    /// send goes through the connector it builds. The Is* flags are only ever set to true here, so
    /// one instance tracks a single player run.
    /// </summary>
    public class ElranexPlayerClient
    {

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Built by Create; every command method sends through it.
        /// </summary>
        private NetworkConnector connector;
        /// <summary>
        /// Current step of the protocol. Connector_OnResponse and the command methods compare
        /// against it to decide what is accepted, and IsPlayerStatusChangedToWithTimeout polls it.
        /// </summary>
        public ClientStatus ClientStatus { get; set; }
        /// <summary>
        /// Holds the description of the latest reply in any state, including replies the state
        /// machine ignores or only logs.
        /// </summary>
        public string LastPlayerMessage { get; set; }
        /// <summary>
        /// Set when the status reaches PlayerStarted and never cleared by this class, so Show still
        /// sends after the status moves on.
        /// </summary>
        public bool IsLoaded { get; set; }
        /// <summary>
        /// This flag and the ones below are set by ChangeStatus on entering the matching status.
        /// They are only ever set to true here, so a later status change leaves them set.
        /// </summary>
        public bool IsStopped { get; set; }
        public bool IsStartingFailed { get; set; }
        public bool IsStoppingFailed { get; set; }
        public bool IsShown { get; set; }
        public bool IsShownFailed { get; set; }
        public bool IsApplicationStartFailed { get; set; }
        /// <summary>
        /// Sent to the player as Workspace by Start, together with the next two values; all three
        /// are read only when Start sends its command.
        /// </summary>
        public string LocalAppDataPath { get; set; }
        public string StatisticsUrl { get; set; }
        public string GoogleAdsId { get; set; }

        /// <summary>
        /// Raised straight from the reply handler without a status change, so an install report
        /// does not disturb the launch sequence that follows.
        /// </summary>
        public event EventHandler ApplicationInstalled;
        /// <summary>
        /// Raised after the status becomes ApplicationStartFailed, carrying the reply's reason and
        /// description.
        /// </summary>
        public event EventHandler<DescribedEventArgs> ApplicationStartFailed;
        /// <summary>
        /// Raised by ChangeStatus each time the status is set to LoginWindowShown.
        /// </summary>
        public event EventHandler HideCommunicator;
        /// <summary>
        /// Raised after the status becomes PlayerStartingFailed; a reply with no reason yields the
        /// enum's default value.
        /// </summary>
        public event EventHandler<DescribedEventArgs> PlayerStartingFailed;
        /// <summary>
        /// Raised by ChangeStatus on entering LoginWindowClosedByUser. The reply handler has no
        /// branch for that status, so later replies are only logged.
        /// </summary>
        public event EventHandler<EventArgs> LoginWindowClosedByUser;

        /// <summary>
        /// Subscribes before connecting so a reply that follows the connection is not missed, then
        /// marks the client Inited. If Connect throws, the status is left as it was.
        /// </summary>
        public void Create(string host, int port)
        {
            connector = new NetworkConnector();
            connector.OnResponse += Connector_OnResponse;
            connector.Connect(host, port);
            ClientStatus = ClientStatus.Inited;
        }
       
        /// <summary>
        /// Works as a two-level dispatch: the outer switch is the status the client is in, and the
        /// inner one is the state the player reports. Each handled status lists the states it
        /// expects, and any other state moves to GeneralError. GeneralError itself has no branch,
        /// so after an unexpected reply every later reply is only logged.
        /// </summary>
        private void Connector_OnResponse(object sender, ElranexPlayerResponse e)
        {
            // The reason part is appended only when the reply carries one, so a reply without a
            // reason logs just its state and message.
            string reason = e.Reason.HasValue ? $", reason '{e.Reason.Value}'" : string.Empty;
            log.Info($"Received response '{e.State}', message '{e.Description}'{reason}");
            LastPlayerMessage = e.Description;
            switch (ClientStatus)
            {
                // Waiting for StartPlayer's answer. A stop failure is accepted here too, because
                // Stop can send while the player is starting.
                case ClientStatus.PlayerStarting:
                    switch (e.State)
                    {
                        case ElranexPlayerStates.PlayerStarted:
                            ChangeStatus(ClientStatus.PlayerStarted);
                            break;
                        case ElranexPlayerStates.StartPlayerFailed:
                            ChangeStatus(ClientStatus.PlayerStartingFailed);
                            PlayerStartingFailed?.Invoke(this, new DescribedEventArgs {Reason = e.Reason.GetValueOrDefault(), Description =e.Description});
                            break;
                        case ElranexPlayerStates.StopPlayerFailed:
                            ChangeStatus(ClientStatus.PlayerStoppedFailed);
                            break;
                        default:
                            ChangeStatus(ClientStatus.GeneralError);
                            break;
                    }
                    break;
                case ClientStatus.PlayerStarted:
                    switch (e.State)
                    {
                        // A repeated PlayerStarted report is ignored rather than treated as an
                        // error.
                        case ElranexPlayerStates.PlayerStarted:
                            break;
                        case ElranexPlayerStates.PlayerStopped:
                            ChangeStatus(ClientStatus.PlayerStopped);
                            break;                            
                        case ElranexPlayerStates.StopPlayerFailed:
                            ChangeStatus(ClientStatus.PlayerStoppedFailed);
                            break;
                        default:
                            ChangeStatus(ClientStatus.GeneralError);
                            break;
                    }
                    break;
                case ClientStatus.PlayerStopped:
                    switch (e.State)
                    {
                        // A second PlayerStopped report sets the same status again, which only
                        // logs once more; IsStopped is already true.
                        case ElranexPlayerStates.PlayerStopped:
                            ChangeStatus(ClientStatus.PlayerStopped);
                            break;                            
                        case ElranexPlayerStates.StopPlayerFailed:
                            ChangeStatus(ClientStatus.PlayerStoppedFailed);
                            break;
                        default:
                            ChangeStatus(ClientStatus.GeneralError);
                            break;
                    }
                    break;
                // PlayerShown and PlayerShownFailed accept only the outcome of a stop; any other
                // report becomes GeneralError.
                case ClientStatus.PlayerShown:
                    switch (e.State)
                    {
                        case ElranexPlayerStates.PlayerStopped:
                            ChangeStatus(ClientStatus.PlayerStopped);
                            break;                            
                        case ElranexPlayerStates.StopPlayerFailed:
                            ChangeStatus(ClientStatus.PlayerStoppedFailed);
                            break;
                        default:
                            ChangeStatus(ClientStatus.GeneralError);
                            break;
                    }
                    break;
                case ClientStatus.PlayerShownFailed:
                    switch (e.State)
                    {
                        case ElranexPlayerStates.PlayerStopped:
                            ChangeStatus(ClientStatus.PlayerStopped);
                            break;                            
                        case ElranexPlayerStates.StopPlayerFailed:
                            ChangeStatus(ClientStatus.PlayerStoppedFailed);
                            break;
                        default:
                            ChangeStatus(ClientStatus.GeneralError);
                            break;
                    }
                    break;
                // Waiting for the launch sent by RunApplication or RunApplicationByPackageName. A
                // reinstall report is ignored and an install report only raises
                // ApplicationInstalled, so neither changes the status; the launch then goes on
                // through LoginWindowShown or ApplicationStarted.
                case ClientStatus.ApplicationStarting:
                    switch (e.State)
                    {
                        case ElranexPlayerStates.ApplicationReinstalled:
                            break;
                        case ElranexPlayerStates.ApplicationInstalled:
                            ApplicationInstalled?.Invoke(this, EventArgs.Empty);
                            break;
                        case ElranexPlayerStates.LoginWindowShown:
                            ChangeStatus(ClientStatus.LoginWindowShown);
                            break;
                        case ElranexPlayerStates.ApplicationStarted:
                            ChangeStatus(ClientStatus.ApplicationStarted);
                            break;
                        case ElranexPlayerStates.StartApplicationFailed:                             
                            ChangeStatus(ClientStatus.ApplicationStartFailed);
                            ApplicationStartFailed?.Invoke(this, new DescribedEventArgs { Reason = e.Reason.GetValueOrDefault(), Description =e.Description});
                            break;
                        case ElranexPlayerStates.StopPlayerFailed:
                            ChangeStatus(ClientStatus.PlayerStoppedFailed);
                            break;
                        default:
                            ChangeStatus(ClientStatus.GeneralError);
                            break;
                    }
                    break;
                // This is the widest branch. The login window can lead to the app, the player
                // window, the play store, a stop or the user closing the window, because both the
                // application launch and the play store launch can move into this status.
                case ClientStatus.LoginWindowShown:
                    switch (e.State)
                    {
                        case ElranexPlayerStates.ApplicationInstalled:
                            ApplicationInstalled?.Invoke(this, EventArgs.Empty);
                            break;
                        case ElranexPlayerStates.ApplicationStarted:
                            ChangeStatus(ClientStatus.ApplicationStarted);
                            break;
                        case ElranexPlayerStates.PlayerWindowShown:
                            ChangeStatus(ClientStatus.PlayerShown);
                            break;
                        case ElranexPlayerStates.ShowPlayerWindowFailed:
                            ChangeStatus(ClientStatus.PlayerShownFailed);
                            break;
                        case ElranexPlayerStates.StopPlayerFailed:
                            ChangeStatus(ClientStatus.PlayerStoppedFailed);
                            break;
                        case ElranexPlayerStates.PlayerStopped:
                            ChangeStatus(ClientStatus.PlayerStopped);
                            break;
                        case ElranexPlayerStates.StartApplicationFailed:
                            ChangeStatus(ClientStatus.ApplicationStartFailed);
                            ApplicationStartFailed?.Invoke(this, new DescribedEventArgs { Reason = e.Reason.GetValueOrDefault(), Description =e.Description});
                            break;
                        case ElranexPlayerStates.PlayStoreStarted:
                            ChangeStatus(ClientStatus.PlayStoreStarted);
                            break;
                        case ElranexPlayerStates.PlayStoreFailed:
                            ChangeStatus(ClientStatus.PlayStoreFailed);
                            break;
                        case ElranexPlayerStates.LoginWindowClosedByUser:
                            ChangeStatus(ClientStatus.LoginWindowClosedByUser);
                            break;
                        default:
                            ChangeStatus(ClientStatus.GeneralError);
                            break;
                    }
                    break;
                // Once the app runs, only window outcomes and a stop failure are expected; a
                // PlayerStopped report here falls to GeneralError.
                case ClientStatus.ApplicationStarted:
                    switch (e.State)
                    {
                        case ElranexPlayerStates.PlayerWindowShown:
                            ChangeStatus(ClientStatus.PlayerShown);
                            break;
                        case ElranexPlayerStates.ShowPlayerWindowFailed:
                            ChangeStatus(ClientStatus.PlayerShownFailed);
                            break;
                        case ElranexPlayerStates.StopPlayerFailed:
                            ChangeStatus(ClientStatus.PlayerStoppedFailed);
                            break;
                        default:
                            ChangeStatus(ClientStatus.GeneralError);
                            break;
                    }
                    break;
                // After a failed launch, only the outcome of a stop is accepted.
                case ClientStatus.ApplicationStartFailed:
                    switch (e.State)
                    {
                        case ElranexPlayerStates.PlayerStopped:
                            ChangeStatus(ClientStatus.PlayerStopped);
                            break;
                        case ElranexPlayerStates.StopPlayerFailed:
                            ChangeStatus(ClientStatus.PlayerStoppedFailed);
                            break;
                        default:
                            ChangeStatus(ClientStatus.GeneralError);
                            break;
                    } break;
                // Waiting for RunPlayStore's answer. A login window report moves to
                // LoginWindowShown, whose branch then accepts PlayStoreStarted or PlayStoreFailed.
                case ClientStatus.PlayStoreStarting:
                    switch (e.State)
                    {
                        case ElranexPlayerStates.PlayStoreStarted:
                            ChangeStatus(ClientStatus.PlayStoreStarted);
                            break;
                        case ElranexPlayerStates.PlayStoreFailed:
                            ChangeStatus(ClientStatus.PlayStoreFailed);
                            break;
                        case ElranexPlayerStates.LoginWindowShown:
                            ChangeStatus(ClientStatus.LoginWindowShown);
                            break;
                        default:
                            ChangeStatus(ClientStatus.GeneralError);
                            break;
                    }
                    break;
                case ClientStatus.PlayStoreFailed:
                    switch (e.State)
                    {
                        case ElranexPlayerStates.PlayerStopped:
                            ChangeStatus(ClientStatus.PlayerStopped);
                            break;
                        case ElranexPlayerStates.StopPlayerFailed:
                            ChangeStatus(ClientStatus.PlayerStoppedFailed);
                            break;
                        default:
                            ChangeStatus(ClientStatus.GeneralError);
                            break;
                    }
                    break;
                // With the play store running, a player window report or a stop outcome is
                // accepted.
                case ClientStatus.PlayStoreStarted:
                    switch (e.State)
                    {
                        case ElranexPlayerStates.PlayerStopped:
                            ChangeStatus(ClientStatus.PlayerStopped);
                            break;
                        case ElranexPlayerStates.StopPlayerFailed:
                            ChangeStatus(ClientStatus.PlayerStoppedFailed);
                            break;
                        case ElranexPlayerStates.PlayerWindowShown:
                            ChangeStatus(ClientStatus.PlayerShown);
                            break;
                        case ElranexPlayerStates.ShowPlayerWindowFailed:
                            ChangeStatus(ClientStatus.PlayerShownFailed);
                            break;
                        default:
                            ChangeStatus(ClientStatus.GeneralError);
                            break;
                    }
                    break;
                // Statuses with no branch here keep their value and the reply is only logged.
                // These include Inited, NonInited, GeneralError, PlayerStartingFailed,
                // PlayerStoppedFailed and LoginWindowClosedByUser.
                default:
                    log.Warn(
                        $"Command '{e.State}' on '{ClientStatus}' status is not handled.");
                    break;
            }
        }

        /// <summary>
        /// Stores the status first, so event handlers and pollers already see the new value, then
        /// sets the matching Is* flag or raises the matching event. Statuses not listed only change
        /// ClientStatus.
        /// </summary>
        private void ChangeStatus(ClientStatus status)
        {
            log.Info($"Change status to {status}");
            ClientStatus = status;
            switch (status)
            {
                case ClientStatus.ApplicationStartFailed:
                    IsApplicationStartFailed = true;
                    break;
                case ClientStatus.PlayerStarted:
                    IsLoaded = true;
                    break;
                case ClientStatus.PlayerShown:
                    IsShown = true;
                    break;
                case ClientStatus.PlayerShownFailed:
                    IsShownFailed = true;
                    break;
                case ClientStatus.PlayerStartingFailed:
                    IsStartingFailed = true;
                    break;
                case ClientStatus.PlayerStopped:
                    IsStopped = true;
                    break;
                case ClientStatus.PlayerStoppedFailed:
                    IsStoppingFailed = true;
                    break;
                case ClientStatus.LoginWindowShown:
                    HideCommunicator?.Invoke(this, EventArgs.Empty);
                    break;
                case ClientStatus.LoginWindowClosedByUser:
                    LoginWindowClosedByUser?.Invoke(this, EventArgs.Empty);
                    break;
            }
        }

        /// <summary>
        /// Acts only from Inited, so a second Start is silently ignored. The status moves to
        /// PlayerStarting before the send so the answer is matched against that branch; a reply
        /// handled while still Inited would only be logged.
        /// </summary>
        public void Start()
        {
            if (ClientStatus == ClientStatus.Inited)
            {
                ChangeStatus(ClientStatus.PlayerStarting);
                connector.Send(new ElranexPlayerCommand
                                    {
                                        Cmd = ElranexPlayerCommandTypes.StartPlayer,
                                        Params = new ElranexPlayerStartupParams
                                                        {Workspace = LocalAppDataPath, StatisticsUrl = StatisticsUrl, GoogleAdsId = GoogleAdsId}
                                    });
            }
        }

        /// <summary>
        /// Sends StopPlayer without changing the status or waiting; the result arrives as a
        /// PlayerStopped or StopPlayerFailed reply. It is skipped only in NonInited and
        /// PlayerStopped, so it can also go out while starting, in an error status or after a
        /// failed stop.
        /// </summary>
        public void Stop()
        {
            if (ClientStatus != ClientStatus.NonInited && ClientStatus != ClientStatus.PlayerStopped)
            {
                connector.Send(new ElranexPlayerCommand {Cmd = ElranexPlayerCommandTypes.StopPlayer});
            }
        }

        /// <summary>
        /// Sends the full launch command only in PlayerStarted, moving to ApplicationStarting
        /// first. No handled reply brings the status back to PlayerStarted. So after a start, only
        /// the first call to RunApplication, RunApplicationByPackageName or RunPlayStore is sent,
        /// and later calls are ignored.
        /// </summary>
        public void RunApplication(string apkFilename, 
            bool apkDownloaded, 
            List<string> obbFilenames, 
            List<string> splitFilenames,            
            string appJsonFilename, 
            string caption, 
            bool editMode, 
            string iconFilename, 
            bool needReinstall, 
            string orientation,
            string apkUrl,
            bool forceInstallApk,
            string packageName, 
            string siteName, 
            string instId, 
            string hwid, 
            string macAddress, 
            string ipAddressLocal, 
            string sourceUrl, 
            bool? virtualization, 
            string platform, 
            string gameTitle, 
            OpenWindowOnClose openWindowOnClose, 
            string gameIntroVideoPath, 
            string loginScreenPicture, 
            bool needGoogleAccount,
            string playStoreConfigurationPath,
            string googleAnalyticsId)
        {
            if (ClientStatus == ClientStatus.PlayerStarted)
            {
                ChangeStatus(ClientStatus.ApplicationStarting);
                // A null virtualization becomes false, and a null intro video or login picture
                // becomes an empty string. NeedCreateShortcut is true only when there is no icon
                // file and the APK is not yet downloaded. For example, iconFilename null with
                // apkDownloaded false gives true, while a set iconFilename or apkDownloaded true
                // gives false.
                connector.Send(new ElranexPlayerCommand
                {
                    Cmd = ElranexPlayerCommandTypes.StartApplication,
                    Params = new ElranexPlayerApplicationParams
                    {
                        ApkFilename = apkFilename,
                        ApkUrl = apkUrl,
                        ForceInstallApk = forceInstallApk,
                        ApkDownloaded = apkDownloaded,
                        ObbFilenames = obbFilenames,
                        SplitFilenames = splitFilenames,
                        AppJsonFilename = appJsonFilename,
                        Caption = caption,
                        EditMode = editMode,
                        IconFilename = iconFilename,
                        NeedReinstall = false,
                        FullScreenMode = true,
                        Orientation = orientation,
                        PackageName = packageName,
                        SiteName = siteName,
                        InstId = instId,
                        Hwid = hwid,
                        MACAddress = macAddress,
                        IpAddressLocal = ipAddressLocal,
                        SourceUrl = sourceUrl,
                        Virtualization = virtualization ?? false,
                        Platform = platform,
                        GameTitle = gameTitle,
                        OpenWindowOnClose = openWindowOnClose,
                        GameIntroVideoPath = gameIntroVideoPath ?? string.Empty,
                        LoginScreenPicture = loginScreenPicture ?? string.Empty,
                        NeedCreateShortcut = string.IsNullOrEmpty(iconFilename) && !apkDownloaded,
                        PlayStoreJsonPath = playStoreConfigurationPath,
                        GoogleAnalyticsId = googleAnalyticsId
                    }
                });
            }
        }

        /// <summary>
        /// Uses the same gating and status change as RunApplication but sends the smaller
        /// StartApplicationByPackageName command. Virtualization, intro video and login picture get
        /// the same defaults.
        /// </summary>
        public void RunApplicationByPackageName(string packageName,
            string apkFilename,
            bool apkDownloaded,
            string appJsonFilename,
            bool forceInstallApk,
            string instId, 
            string hwid, 
            string macAddress, 
            string ipAddressLocal, 
            string sourceUrl,
            bool? virtualization, 
            string platform,
            string gameIntroVideoPath, 
            string loginScreenPicture,
            string playStoreConfigurationPath,
            string googleAnalyticsId)
        {
            if (ClientStatus == ClientStatus.PlayerStarted)
            {
                ChangeStatus(ClientStatus.ApplicationStarting);
                connector.Send(new ElranexPlayerCommand
                {
                    Cmd = ElranexPlayerCommandTypes.StartApplicationByPackageName,
                    Params = new ElranexPlayerAppByPackageNameParams
                    {
                        PackageName = packageName,
                        ApkFilename = apkFilename,
                        ApkDownloaded = apkDownloaded,                        
                        AppJsonFilename = appJsonFilename,
                        ForceInstallApk = forceInstallApk,
                        InstId = instId,
                        Hwid = hwid,
                        MACAddress = macAddress,
                        IpAddressLocal = ipAddressLocal,
                        SourceUrl = sourceUrl,
                        Virtualization = virtualization ?? false,
                        Platform = platform,
                        GameIntroVideoPath = gameIntroVideoPath ?? string.Empty,
                        LoginScreenPicture = loginScreenPicture ?? string.Empty,
                        PlayStoreJsonPath = playStoreConfigurationPath,
                        GoogleAnalyticsId = googleAnalyticsId
                    }
                });
            }
        }       

        /// <summary>
        /// Moves to PlayStoreStarting and sends StartPlayStore, only in PlayerStarted. Parameter
        /// names change on the way: virtualization becomes CpuVirtualization (false when null),
        /// platform becomes LocalOsName and localIconPath becomes WindowIconPath. A null
        /// configurationPath, intro video or login picture becomes an empty string.
        /// </summary>
        public void RunPlayStore(string instId,
            string hwid,
            string macAddress,
            string ipAddressLocal,
            string sourceUrl,
            string loginScreenPicture, 
            bool? virtualization, 
            string platform, 
            string gameIntroVideoPath,
            string localIconPath,
            string configurationPath,
            string googleAnalyticsId)
        {
            if (ClientStatus == ClientStatus.PlayerStarted)
            {
                ChangeStatus(ClientStatus.PlayStoreStarting);
                connector.Send(new ElranexPlayerCommand
                {
                    Cmd = ElranexPlayerCommandTypes.StartPlayStore,
                    Params = new ElranexPlayerPlayStoreParams
                    {
                        InstId = instId,
                        Hwid = hwid,
                        MACAddress = macAddress,
                        IpAddressLocal = ipAddressLocal,
                        LoginScreenPicture = loginScreenPicture ?? string.Empty,
                        CpuVirtualization = virtualization ?? false,
                        LocalOsName = platform,
                        GameIntroVideoPath = gameIntroVideoPath ?? string.Empty,
                        WindowIconPath = localIconPath,
                        ConfigurationPath = configurationPath ?? string.Empty,
                        SourceUrl = sourceUrl,
                        GoogleAnalyticsId = googleAnalyticsId
                    }
                });
            }
        }

        /// <summary>
        /// Forwards the counters unchanged and only in PlayerStarted, without changing the status.
        /// Because launching leaves that status, progress sent after RunApplication,
        /// RunApplicationByPackageName or RunPlayStore is dropped.
        /// </summary>
        public void UpdateProgress(string appId, long total, long progress)
        {
            if (ClientStatus == ClientStatus.PlayerStarted)
            {
                connector.Send(new ElranexPlayerCommand
                {
                    Cmd = ElranexPlayerCommandTypes.NotifyDownloadProgress,
                    Params = new ElranexPlayerNotifyDownloadProgressParams { AppId = appId , Total = total, Progress = progress}
                });
            }
        }

        /// <summary>
        /// Sends a fixed FINISHED status with a fixed message, under the same PlayerStarted
        /// condition as UpdateProgress.
        /// </summary>
        public void DownloadFinished(string appId)
        {
            if (ClientStatus == ClientStatus.PlayerStarted)
            {
                connector.Send(new ElranexPlayerCommand
                {
                    Cmd = ElranexPlayerCommandTypes.NotifyDownloadStatus,
                    Params = new ElranexPlayerNotifyDownloadStatusParams { AppId = appId, Status = "FINISHED", Message = "Download finished" }
                });
            }
        }

        /// <summary>
        /// Gated on IsLoaded rather than the status, so it is sent in any status once the player
        /// has started, even after a stop. Its answer, PlayerWindowShown or ShowPlayerWindowFailed,
        /// is handled only in LoginWindowShown, ApplicationStarted and PlayStoreStarted; elsewhere
        /// it leads to GeneralError or is only logged.
        /// </summary>
        public void Show()
        {
            if (IsLoaded)
            {
                connector.Send(new ElranexPlayerCommand {Cmd = ElranexPlayerCommandTypes.ShowPlayerWindow});
            }
        }

        /// <summary>
        /// Blocks the calling thread, checking ClientStatus about once a second until it matches
        /// one of the given statuses or the seconds run out. It returns whether seconds remained.
        /// With 5 and a match after two sleeps, the loop ends at 3 and returns true; with no match,
        /// it counts down to 0 and returns false. A timeout of 0 or less returns false without
        /// checking the status.
        /// </summary>
        public bool IsPlayerStatusChangedToWithTimeout(int globalTimeoutSeconds, params ClientStatus[] statuses)
        {
            int timeoutSeconds = globalTimeoutSeconds;                        
            while (timeoutSeconds > 0 && !statuses.Contains(ClientStatus))
            {
                timeoutSeconds--;
                Thread.Sleep(1000);
            }
            return timeoutSeconds > 0;
        }
    }
}
