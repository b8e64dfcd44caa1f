/*
 * Launches one Android app in an emulator and then ends the whole process. Main parses the
 * arguments, builds the statistics reporter, resolves the app's JSON data from a local file, a
 * custom URI or the game store, and prepares the intro video and a desktop shortcut. It then
 * starts the emulator, downloads the app files and waits for boot before installing and running
 * the APK. Progress goes either to a splash form on its own STA thread or to an IPC client,
 * through the static fields below. Every exit path that calls ExitCommunicator ends in
 * Environment.Exit, so no code after it runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using System.Reflection;
using log4net;
using log4net.Config;
using Common.Constants;
using ServiceStack.Text;
using System.Runtime.InteropServices;
using System.Threading;
using Common.Extensions;
using Common.Interfaces;
using Common.Interop.Managers;
using Common.Managers;
using Common.Objects;
using Common.Utils;
using Common.StatisticsMessaging;
using CommonProgressing;
using Downloader.Gidora;
using System.Text;
using System.Configuration;
using System.Web;
using System.Collections.Specialized;
using Communicator.Emulator;
using Communicator.Emulator.VirtualBox;
using Communicator.Objects;
using Communicator.Platform;
using Status = Common.Constants.Status;
using System.Text.RegularExpressions;

namespace Communicator
{
    /// <summary>
    /// Everything here is static, and the fields are shared by the main thread, the splash form
    /// thread and the emulator's event handlers, which may run on other threads.
    /// </summary>
    class Program
    {
        #region Constants

        /// <summary>
        /// ParseArgs matches this prefix case-insensitively to flag a protocol launch, and
        /// PrepareStartupData then reads args[0] as the full URI, so the protocol URI must be the
        /// first argument.
        /// </summary>
        private const string UriProtocolName = "belvoto:";

        #endregion // Constants

        #region Private static fields

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Assigned on the splash thread and set back to null by its Closed handler, so other
        /// threads check IsHandleCreated and marshal through Invoke rather than touching the form
        /// directly.
        /// </summary>
        private static MainForm form;
        /// <summary>
        /// Set by ReadApplicationDataFromJson to the local JSON path it read or to the path
        /// SaveData wrote; later handed to the shortcut launcher and emu.SetJsonPath, and stays
        /// empty if neither happens.
        /// </summary>
        private static string localJsonFilePath = string.Empty;
        /// <summary>
        /// Signalled from the form's HandleCreated event; Main waits on it so later Invoke calls
        /// have a handle to marshal to.
        /// </summary>
        private static ManualResetEventSlim splashScreenFormHandleCreated;
        /// <summary>
        /// Created only when the splash form is not shown, so it is null otherwise and every use
        /// goes through the null-conditional operator.
        /// </summary>
        private static IpcClient remoteProgressClient;
        /// <summary>
        /// Created in Main before PrepareStartupData, because the JSON and URI readers below call
        /// it without a null check.
        /// </summary>
        private static Statistics statistics;
        private static IUninstallDataManager uninstallDataManager;
        private static IShortcutManager shortcutManager;
        private static string statisticsUrl;

        /// <summary>
        /// The three fractions add up to 1.0: 0.1 once the emulator is started, 0.7 for downloads
        /// and 0.2 for boot; callers multiply by 100 to get a percentage.
        /// </summary>
        public const double EmulatorStartedProgress = 0.1;
        private const double downloadApkProgress = 0.7;
        private const double loadingEmulatorProgress = 0.2;

        /// <summary>
        /// Typed as the base class; the applicationData property only exposes it when it is really
        /// an ApplicationData.
        /// </summary>
        private static ApplicationDataBase startupData = null;

        #endregion // Private static fields
        #region Properties
        /// <summary>
        /// Returns null when startupData is null or is some other ApplicationDataBase subtype, and
        /// Main treats that as missing data and exits with 1.
        /// </summary>
        private static ApplicationData applicationData
        {
            get
            {
                return startupData as ApplicationData;
            }
        }
        #endregion

        #region Launch delegation methods

        /// <summary>
        /// Used together with ShowWindow only in hidden mode, to hide the console window of this
        /// process.
        /// </summary>
        [DllImport("kernel32.dll", CallingConvention = CallingConvention.Winapi)]
        private static extern IntPtr GetConsoleWindow();

        [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi)]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// Show command passed to ShowWindow that hides the window.
        /// </summary>
        private const int SW_HIDE = 0x0;
        #endregion

        /// <summary>
        /// The main thread must be STA so that MessageBox and the DisabledAppForm dialog shown from
        /// it work with Windows Forms.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            // Helper mode: with exactly three arguments and the marker first, the process only
            // shows args[2] with caption args[1]. It returns before logging is set up and before
            // the mutex is taken, so it can run beside a running instance.
            if (args.Length == 3 && args[0] == Utility.MessageBoxArgument)
            {
                MessageBox.Show(args[2], args[1]);
                return 0;
            }

            // Configure the log4net configuration file
            XmlConfigurator.Configure();

            log.InfoFormat("--------------- Communicator started v. {0} ---------------", Application.ProductVersion);

            // Machine-wide named mutex keyed by the product GUID; WaitOne(0) tests it without
            // blocking, so a second launcher logs a warning and returns 1 at once.
            using (Mutex mutex = new Mutex(false, @"Global\" + ProductSettings.AppGuid))
            {
                if (!mutex.WaitOne(0, false))
                {
                    log.Warn("Trying run another instance of communicator while current is running.");
                    return 1;
                }

                foreach (string arg in args)
                {
                    log.Debug("Argument: " + arg);
                }

                IEmulator emu = null;
                try
                {
                    // With CatchException mode, exceptions on Windows Forms threads go to
                    // MainForm.UIThreadException; exceptions on other threads reach
                    // CurrentDomain_UnhandledException.
                    Application.ThreadException += MainForm.UIThreadException;
                    Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);

                    AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

                    // Parsing comes first because a --localAppDataPath argument can change the
                    // folder used for the hardware and installation ids below.
                    LaunchingArgs launchingArgs = ParseArgs(args);

                    string emulatorId = Utility.GetHwid(launchingArgs.LocalAppDataPath);
                    string installationId = Utility.GetInstallId(launchingArgs.LocalAppDataPath);

                    // log4net global properties, so every log line can carry these ids, the
                    // version and the platform.
                    GlobalContext.Properties["emulatorId"] = emulatorId;
                    GlobalContext.Properties["installationId"] = installationId;
                    GlobalContext.Properties["version"] = Application.ProductVersion;
                    GlobalContext.Properties["platform"] = "Windows";

                    log.DebugFormat("Current directory: '{0}'", Directory.GetCurrentDirectory());
                    // Relative paths below then resolve against the executable's folder rather
                    // than the folder the launcher was started from.
                    Directory.SetCurrentDirectory(Application.StartupPath);
                    log.DebugFormat("Current directory after change: '{0}'", Directory.GetCurrentDirectory());

                    // Read once and shared with the Statistics instance below.
                    statisticsUrl = ConfigurationManager.AppSettings["StatisticsUrl"];

                    uninstallDataManager = new UninstallDataManager(Path.Combine(launchingArgs.LocalAppDataPath, "UninstallData.xml"));

                    // Must exist before PrepareStartupData, whose readers report errors through
                    // it.
                    statistics = new Statistics(statisticsUrl, Application.ProductVersion, "Windows", nameof(Communicator), emulatorId, installationId, ProductSettings.InstallPath);

                    // PrepareStartupData fills ApplicationData, JsonFile and ShoudExit on the same
                    // launchingArgs object, so its return value is not needed here.
                    PrepareStartupData(launchingArgs, args);

                    statistics.ActionLog(Status.CommunicatorInitialization);
                    // Built after the startup data is read; PrepareShortcutLauncher uses it to
                    // update the shortcut.
                    shortcutManager = new ShortcutManager(
                        statistics,
                        uninstallDataManager,
                        ProductSettings.InstallPath,
                        ProductSettings.DesktopDirectory);

                    // A web launch needs the package name from the web= argument; without it the
                    // process exits with 1.
                    if (launchingArgs.LaunchFromWeb)
                    {
                        if (string.IsNullOrEmpty(launchingArgs.StartupPackageName))
                        {
                            log.Error("Application started from the web and AppId is null! Exit.");
                            return 1;
                        }

                        GlobalContext.Properties["apkPackageName"] = launchingArgs.StartupPackageName;
                        statistics.ApkPackageName = launchingArgs.StartupPackageName;

                        log.Info($"The launch of the Communicator was initialized from the web.");
                        statistics.ActionLog(Status.AppStartedFromWeb);
                    }

                    // For other launches the package name comes from the parsed data, or is empty
                    // when there is none.
                    if (!launchingArgs.LaunchFromWeb)
                    {
                        string appId = launchingArgs.ApplicationData?.ApkPackageName ?? string.Empty;
                        GlobalContext.Properties["apkPackageName"] = appId;
                        statistics.ApkPackageName = appId;
                    }

                    // ShoudExit is set only when custom URI data could not be read, and that path
                    // exits with status 0.
                    if (launchingArgs.ShoudExit)
                    {
                        return 0;
                    }

                    if (launchingArgs.HiddenMode)
                    {
                        ShowWindow(GetConsoleWindow(), SW_HIDE);
                    }

                    startupData = launchingArgs.ApplicationData;

                    // Null here covers no JSON source, a failed download or parse, and server data
                    // without UrlJson.
                    if (applicationData == null)
                    {
                        statistics.SendException(new Exception("JSON file for launching game is not provided, exit from application."));
                        log.Error("JSON file for launching game is not provided, exit from application.");
                        return 1;
                    }

                    // PingServers is a comma-separated list; a missing setting gives null and the
                    // connection check is skipped.
                    InitializeNetworkConnectionCheck(ConfigurationManager.AppSettings["PingServers"]?.Split(','), applicationData.AppName);

                    // Empty string when there is no video URL or the download failed; RunApk
                    // receives it as is.
                    string gameIntroVideoUri = DownloadVideo(applicationData.GameIntroVideoUrl, launchingArgs.LocalAppDataPath);

                    string iconUri = string.Empty;

                    // The login-screen picture path is passed to RunApk later, apart from the
                    // shortcut icon handled below.
                    string iconLocalPath = applicationData.LoginScreenPicture;
                    if (!string.IsNullOrEmpty(applicationData.IconUrl))
                    {
                        log.DebugFormat("App icon link isn`t empty, saving json, link is:{0}", applicationData.IconUrl);
                        string appFilesFolder = Path.Combine(launchingArgs.LocalAppDataPath, applicationData.ApkPackageName);
                        string iconExtension = Path.GetExtension(applicationData.IconUrl);
                        string appIconFilename = applicationData.ApkPackageName + ".icon";
                        // A file URL is used directly; any other URL maps to "<package>.icon" in
                        // the package folder, for example <LocalAppData>\com.a.b\com.a.b.icon.
                        iconUri = new Uri(applicationData.IconUrl).IsFile
                            ? applicationData.IconUrl
                            : Path.Combine(appFilesFolder, appIconFilename);
                        if (!string.IsNullOrEmpty(iconUri))
                        {
                            // Downloads a remote icon and updates the shortcut; failures are
                            // logged and reported but do not stop the launch.
                            PrepareShortcutLauncher(
                                applicationData.AppName,
                                applicationData.IconUrl,
                                appFilesFolder,
                                ProductSettings.InstallPath,
                                localJsonFilePath,
                                iconUri,
                                ShortcutType.Communicator);
                        }
                        else
                        {
                            log.Error("Error parsing game's local icon name");
                        }
                    }
                    else
                    {
                        log.WarnFormat("App icon link is empty.");
                    }

                    // Attaches the referrer and analytics id to later statistics events.
                    statistics.SourceUrl = applicationData.ReferrerUrl;
                    statistics.GoogleAnalyticsId = applicationData.GoogleAnalyticsId;
                    // With the splash form, progress is drawn locally; otherwise an IPC client
                    // reports it to another process.
                    if (launchingArgs.ShowMainForm)
                    {
                        // Setup a handle when form handle is created
                        splashScreenFormHandleCreated = new ManualResetEventSlim(false);

                        InitializeSplashScreenForm(launchingArgs, applicationData.ApkImageUrl);

                        // Wait for form handle creation to avoid exceptions while invoking calls to form from another thread
                        // (Occurs in a case if error occur before the form handle is created)
                        splashScreenFormHandleCreated.Wait(5000);
                    }
                    else
                    {
                        remoteProgressClient = new IpcClient();
                        remoteProgressClient.Connect(9090);
                    }

                    // A disabled app finishes any remote progress, reports, and shows a dialog;
                    // only a DialogResult.OK exits with 1, and any other result carries on with
                    // the launch.
                    if (applicationData.Inactive)
                    {
                        remoteProgressClient?.SendProgressComplete();
                        remoteProgressClient?.Disconnect();

                        string errorMessage = $"Application '{applicationData.AppName}' is disabled. Exit.";
                        log.Info(errorMessage);
                        statistics.SendException(new Exception(errorMessage));

                        var f = new DisabledAppForm(applicationData.AppName);
                        if (f.ShowDialog() == DialogResult.OK)
                        {
                            return 1;
                        }
                    }

                    // A null emulator exits with 1 without a message; the factory decides which
                    // emulator to build.
                    emu = EmulatorFactory.CreateEmulator(statistics, launchingArgs.LocalAppDataPath);

                    if (emu == null)
                    {
                        return 1;
                    }

                    // ExitCommunicator ends the process, so closing the login window ends the
                    // whole launch with status 0.
                    emu.LoginWindowClosedByUser += (sender, arg) =>
                    {
                        log.Info($"Google Login Screen form was manually closed by the user.");
                        ExitCommunicator(0);
                    };

                    // The two known reasons get a message box through the helper process; any
                    // other reason asks the remote host to collect error reports. Every case then
                    // stops the emulator and exits with 1.
                    emu.PlayerStartingFailed += (sender, arg) =>
                    {
                        string error = $"The Player starting was fail by reason: '{arg.Reason}', description: '{arg.Description}'. Communicator exit.";
                        log.Error(error);
                        statistics.SendException(new ApplicationException(error));

                        switch (arg.Reason)
                        {
                            case ElranexPlayerReason.HyperVEnabled:
                                {
                                    Utility.ShowMessageBoxProcess("Game Player cannot start when Hyper-V is enabled", arg.Description);
                                    break;
                                }
                            case ElranexPlayerReason.PowerSaverEnabled:
                                {
                                    Utility.ShowMessageBoxProcess("Power saving mode is enabled", arg.Description);
                                    break;
                                }
                            case ElranexPlayerReason.UnknownError:
                            default:
                                {
                                    remoteProgressClient?.SendCollectErrorReports();
                                    break;
                                }
                        }

                        emu.Stop();
                        ExitCommunicator(1);
                    };
                    // Only a temporary backend problem shows a message box; every other reason
                    // asks the remote host for error reports before the emulator is stopped and
                    // the process exits with 1.
                    emu.ApplicationStartFailed += (sender, arg) =>
                    {
                        string error = $"Start game failed: {arg.Reason}, description: '{arg.Description}'. Communicator exit.";
                        log.Error(error);
                        statistics.SendException(new ApplicationException(error));

                        switch(arg.Reason)
                        {
                            case ElranexPlayerReason.BackendTemporaryProblem:
                            {
                                Utility.ShowMessageBoxProcess("Error", arg.Description);
                                break;
                            }
                            default:
                            {
                                remoteProgressClient?.SendCollectErrorReports();
                                break;
                            }
                        }

                        emu.Stop();
                        ExitCommunicator(1);
                    };
                    emu.SetOrientation(applicationData.Orientation);

                    string apkPath = string.Empty;
                    string apkFolderPath = string.Empty;

                    string apkFileName = Path.GetFileName(applicationData.ApkUrl);
                    if (!string.IsNullOrEmpty(apkFileName))
                    {
                        apkFolderPath = Path.Combine(launchingArgs.LocalAppDataPath, applicationData.ApkPackageName);
                        apkPath = Path.Combine(apkFolderPath, apkFileName);
                    }

                    // The caption is "Site - App" when a site name is set, otherwise just the app
                    // name.
                    emu.SetCaption(string.IsNullOrEmpty(applicationData.SiteName) ? $"{applicationData.AppName}" : $"{applicationData.SiteName} - {applicationData.AppName}");

                    // Subscribed before Start so that an early exit of the player is also caught.
                    emu.OnMobiplayerClosed += Emu_OnMobiplayerUnexpectedlyClosed;

                    // The emulator starts before the downloads, so it boots while the app files
                    // are fetched.
                    emu.Start(null, launchingArgs.EditMode, null);

                    // 0.1 × 100 gives 10% as soon as Start returns.
                    double curProgress = EmulatorStartedProgress;
                    UpdateProgress(curProgress * 100);

                    // The label has to be changed on the form's own thread, so the call is
                    // marshalled through Invoke.
                    if (form?.IsHandleCreated == true)
                    {
                        // Avoid cross-thread operation error
                        form.Invoke(new MethodInvoker(() =>
                        {
                            form.ChangeProgressbarText("Loading");
                        }));
                    }

                    // Blocks until the downloader reports completion; the result is true when at
                    // least one file downloaded without error, and RunApk receives it.
                    bool wasAnyFilesDownloaded = DownloadAppFilesIfNotExist(stats: statistics,
                                                                            applicationData: applicationData,
                                                                            apkFolderPath: apkFolderPath,
                                                                            emu: emu,
                                                                            launchingArgs: launchingArgs);

                    // 0.1 + 0.7 gives 0.8, so the bar shows 80% once downloads finish.
                    curProgress += downloadApkProgress;
                    UpdateProgress(100 * curProgress);

                    // Each loop step sleeps one second, so emu.Timeout is spent in roughly
                    // one-second units. Boot progress is bootAnimationPassed/50 of the 0.2 share,
                    // capped at 48 steps, for example 10 s → 0.8 + 0.04 = 84% and the cap → 0.8 +
                    // 0.192 = 99.2%.
                    int timeout = emu.Timeout;
                    int bootAnimationPassed = 0;
                    while (timeout > 0 && !emu.IsLoaded())
                    {
                        Thread.Sleep(1000);
                        timeout--;
                        if (bootAnimationPassed < 48)
                        {
                            bootAnimationPassed += 1;
                            UpdateProgress((((double)bootAnimationPassed / 50) * loadingEmulatorProgress + curProgress) * 100);
                        }
                    }

                    // Set to 99% whether or not boot finished, just before the timeout check.
                    curProgress = 0.99;
                    UpdateProgress(curProgress * 100);
                    // A timeout stops the emulator and returns 2, which sets this failure apart
                    // from the status 1 exits.
                    if (timeout == 0)
                    {
                        log.Error("Timeout was reached while waiting for boot animation end. Exit.");
                        statistics.SendException(new TimeoutException("Timeout was reached while waiting for boot animation end. Exit."));
                        emu.Stop();
                        return 2;
                    }

                    statistics.ActionLog(Status.StartEmulator);

                    //Install Apk if boot was successful
                    emu.InstallApk(
                        apkPath,
                        applicationData.AdditionalFiles?.Select(x => x.GetFilename(applicationData.ApkPackageName)).ToList(),
                        applicationData.SplitFiles?.Select(x => x.Name).ToList(),
                        applicationData.ApkPackageName,
                        applicationData.AppName,
                        startupData.UrlJson,
                        true,
                        applicationData.ForceInstallApk);
                    // Uses localJsonFilePath as left by ReadApplicationDataFromJson or SaveData.
                    emu.SetJsonPath(localJsonFilePath);
                    emu.SetIcon(iconUri);

                    string metaDataUrl = Path.Combine(launchingArgs.LocalAppDataPath, "playstore.json");
                    metaDataUrl = new Uri(metaDataUrl).AbsoluteUri;

                    // A false result throws, so the catch below does the cleanup and exits with 1.
                    if (!emu.RunApk(applicationData.ApkUrl, wasAnyFilesDownloaded, applicationData.ApkPackageName, applicationData.EmulatorCommands, applicationData.NeedGoogleAccount, applicationData.OpenWindowOnClose, gameIntroVideoUri, iconLocalPath, metaDataUrl))
                    {
                        throw new ApplicationException("Couldn't start APK " + applicationData.ApkPackageName);
                    }

                    curProgress = 1.0;
                    UpdateProgress(curProgress * 100);

                    // Tells the remote progress host that loading is done before the emulator
                    // window is shown.
                    remoteProgressClient?.SendProgressComplete();
                    remoteProgressClient?.Disconnect();

                    emu.Show();

                    Thread.Sleep(500);

                    // Success ends the process here with status 0.
                    ExitCommunicator(0);
                }
                catch (Exception e)
                {
                    // Cleanup on any failure: ask the remote host for error reports, finish and
                    // disconnect progress, report the exception, stop the emulator if it exists,
                    // then exit with 1.
                    remoteProgressClient?.SendCollectErrorReports();
                    remoteProgressClient?.SendProgressComplete();
                    remoteProgressClient?.Disconnect();
                    log.Error(e);
                    statistics.SendException(e);
                    emu?.Stop();

                    log.Warn("Communicator exit with exception.");
                    ExitCommunicator(1);
                }
                return 0;
            }
        }

        /// <summary>
        /// The splash form lives on its own STA thread. Application.Run() without a form keeps that
        /// message loop going until the process ends, and IsBackground keeps the thread from
        /// holding the process open.
        /// </summary>
        private static void InitializeSplashScreenForm(LaunchingArgs launchingArgs, string imageUri)
        {
            Application.EnableVisualStyles();
            var splashScreenFormThread = new Thread(() =>
            {
                // The form is created on the splash thread, so that thread owns its handle and
                // Invoke from other threads is marshalled here.
                form = new MainForm(statistics);

                form.Closed += (s, e) =>
                {
                    form = null;
                    log.Debug("Form reference cleaned");
                };

                form.HandleCreated += (s, e) =>
                {
                    splashScreenFormHandleCreated.Set();
                };

                // Failures only get logged, so the splash form still loads if this step throws.
                EnableBrowserFeature();

                // Reads the applicationData property, which Main sets before calling this method.
                form.AppId = applicationData.ApkPackageName;
                form.LoadSplashScreenFromUrl(imageUri);
                Application.Run();
            })
            {
                IsBackground = true
            };

            splashScreenFormThread.SetApartmentState(ApartmentState.STA);
            splashScreenFormThread.Start();
        }

        /// <summary>
        /// Wraps BrowserFeatureControl.SetBrowserFeatureControl and logs any exception instead of
        /// letting it reach the splash thread.
        /// </summary>
        private static void EnableBrowserFeature()
        {
            try
            {
                BrowserFeatureControl.SetBrowserFeatureControl();
            }
            catch (Exception e)
            {
                log.Error(@"Failed to enable browser features.", e);
            }
        }

        /// <summary>
        /// Raised by the emulator when its player exits unexpectedly; reports it, asks for error
        /// reports and exits with 1.
        /// </summary>
        private static void Emu_OnMobiplayerUnexpectedlyClosed(object sender, EventArgs e)
        {
            string error = "Player has unexpectedly exited";
            log.Error(error);
            statistics.SendException(new ApplicationException(error));
            remoteProgressClient?.SendCollectErrorReports();
            ExitCommunicator(1);
        }

        /// <summary>
        /// Hides and closes the form on its own thread, stops statistics, shuts down logging and
        /// ends the process. Errors while closing the form, for example a handle that is already
        /// gone, are only logged.
        /// </summary>
        private static void ExitCommunicator(int exitStatus, bool forceQuit = false)
        {
            try
            {
                form?.Invoke(new Action(() => form?.Hide()));
                form?.Invoke(new Action(() => form?.Close()));
            }
            catch (Exception ex)
            {
                log.Debug("Exception during form closing.", ex);
            }

            // Passes 1 only when forceQuit is set and the status is 0; every other exit passes
            // 8000.
            statistics?.Stop(forceQuit && exitStatus == 0 ? 1 : 8000);

            log.Info("Communicator quit.");

            // Shuts down the log4net repository and its appenders before the process exits.
            log.Logger.Repository.Shutdown();

            // Failed exits sleep 8000 ms before Environment.Exit, as the log line below states.
            if (exitStatus != 0)
            {
                log.Info("Wait 8000 ms before exit to sync logs with loggly");
                Thread.Sleep(8000);
            }

            Environment.Exit(exitStatus);
        }

        /// <summary>
        /// Returns a file URI of a local copy of the intro video, or an empty string when there is
        /// no URL or anything fails, so a missing video never stops the launch.
        /// </summary>
        private static string DownloadVideo(string gameIntroVideoUrl, string localAppDataPath)
        {
            if (string.IsNullOrEmpty(gameIntroVideoUrl))
            {
                log.Info("Game intro video URL is null.");
                return string.Empty;
            }

            try
            {
                string videoFolder = Path.Combine(localAppDataPath, "video");
                if (!Directory.Exists(videoFolder))
                {
                    Directory.CreateDirectory(videoFolder);
                }

                // Builds a character class from the characters that are invalid in file names, so
                // each one becomes '_' in the local name.
                string invalidChars = new string(Path.GetInvalidFileNameChars());
                var invalidReStr = Regex.Escape(invalidChars);
                Regex rg = new Regex(@"[" + invalidReStr + "]");

                string fileName = Path.GetFileName(Uri.UnescapeDataString(gameIntroVideoUrl));
                fileName = rg.Replace(fileName, "_");

                string localVideoFilePath = Path.Combine(videoFolder, fileName);
                string localVideoUri = new Uri(localVideoFilePath).AbsoluteUri;
                localVideoUri = Uri.UnescapeDataString(localVideoUri);

                log.Debug($"Start downloading of intro video from: '{gameIntroVideoUrl}'.");

                // A failed HEAD request or a missing or unparsable Content-Length leaves this at
                // 0, which means "size unknown".
                long remoteVideoFileSize = 0;
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(gameIntroVideoUrl);
                    request.Method = "HEAD";
                    using (WebResponse response = request.GetResponse())
                    {
                        long.TryParse(response.Headers.Get("Content-Length"), out remoteVideoFileSize);
                    }
                }
                catch (Exception e)
                {
                    log.Warn($"Error during getting of video file size on server: '{gameIntroVideoUrl}'.", e);
                }

                // An existing file is reused when its size equals the server size or the server
                // size is unknown; only a known, different size triggers a new download.
                if (File.Exists(localVideoFilePath))
                {
                    log.Debug($"Checking video size '{localVideoFilePath}'");
                    long localVideoFileSize = new FileInfo(localVideoFilePath).Length;
                    if ((remoteVideoFileSize > 0) && (localVideoFileSize == remoteVideoFileSize))
                    {
                        log.Debug($"The size of downloaded file '{localVideoFilePath}' is matching to the size of file from '{gameIntroVideoUrl}'");
                        log.Debug($"URI path to intro video: '{localVideoUri}'.");
                        return localVideoUri;
                    }
                    else if (remoteVideoFileSize == 0)
                    {
                        log.Debug($"Can't compare sizes of local '{localVideoFilePath}' and server '{gameIntroVideoUrl}' video.");
                        log.Debug($"URI path to intro video: '{localVideoUri}'.");
                        return localVideoUri;
                    }
                    else
                    {
                        log.Debug($"File '{localVideoFilePath}' size isn't original, downloading from '{gameIntroVideoUrl}'");
                    }
                }
                else
                {
                    log.Debug($"File '{localVideoFilePath}' does not exist, downloading from '{gameIntroVideoUrl}'");
                }

                using (WebClient webClient = new WebClient())
                {
                    log.Debug($"Start downloading of intro video from: '{gameIntroVideoUrl}'.");
                    // A random "q" query value is appended, so each download uses a different URL;
                    // the file at the local path is overwritten.
                    webClient.DownloadFile(gameIntroVideoUrl + "?q=" + new Random().Next(), localVideoFilePath);
                }
                log.Debug($"URI path to intro video: '{localVideoUri}'.");
                return localVideoUri;
            }
            catch (Exception e)
            {
                log.Warn($"Error during downloading of video file from '{gameIntroVideoUrl}'.", e);
                return string.Empty;
            }
        }

        /// <summary>
        /// ExceptionObject need not be an Exception, in which case "as" gives null and null is
        /// logged and sent.
        /// </summary>
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            log.Error("Unhandled exception.", e.ExceptionObject as Exception);
            statistics.ActionLog(Status.GeneralError);
            statistics.SendException(e.ExceptionObject as Exception);
        }

        /// <summary>
        /// Only warns the user: both outcomes return and the launch goes on.
        /// </summary>
        private static void InitializeNetworkConnectionCheck(string[] siteAddresses, string appName)
        {
            log.Debug("Initialization of network connection checking.");

            // An empty setting splits into one empty string, so checking the first entry also
            // skips the check for an empty list.
            if (siteAddresses != null && siteAddresses.Length > 0 && !string.IsNullOrEmpty(siteAddresses[0]))
            {
                var siteConnectionChecker = new SiteConnectionChecker(siteAddresses);
                if (siteConnectionChecker.IsAnyResponse())
                {
                    log.Info("Connected to the Internet.");
                    return;
                }

                log.Info("Possibly no the Internet connection.");
                Utility.ShowMessageBoxProcess(appName, "Please enable your Internet connection.");
                return;
            }

            log.Info("List of sites for ping is empty. Skip of checking of the Internet connection.");
        }

        /// <summary>
        /// Each argument is tested in order against exact keywords and then prefixes; anything
        /// unmatched becomes JsonFile, so the last unmatched argument wins. LocalAppDataPath starts
        /// from ProductSettings and may be replaced by --localAppDataPath.
        /// </summary>
        public static LaunchingArgs ParseArgs(string[] args)
        {
            LaunchingArgs launchingArgs = new LaunchingArgs() { LocalAppDataPath = ProductSettings.LocalAppDataPath };

            foreach (string arg in args)
            {
                if (arg == "hide")
                {
                    launchingArgs.HiddenMode = true;
                    log.Debug($"Parse argument: '{arg}'. Running in hidden mode.");
                }
                else if (arg == "hideform")
                {
                    launchingArgs.ShowMainForm = false;
                    log.Debug($"Parse argument: '{arg}'. Hide main form.");
                }
                else if (arg == "edit")
                {
                    launchingArgs.EditMode = true;
                    log.Debug($"Parse argument: '{arg}'. Running in edit mode.");
                }
                else if (arg.StartsWith("--parent-window", StringComparison.OrdinalIgnoreCase))
                {
                    // For example "--parent-window=1234" gives 1234; a value that is not a number
                    // leaves it 0.
                    int.TryParse(arg.Replace("--parent-window=", string.Empty), out var parentWindow);
                    launchingArgs.ParentWindow = parentWindow;
                    log.Debug($"Parse argument: '{arg}'. Chrome parent window = {launchingArgs.ParentWindow}.");
                }
                else if (arg.StartsWith(UriProtocolName, StringComparison.OrdinalIgnoreCase))
                {
                    // Only the flag is set here; PrepareStartupData reads the URI again from
                    // args[0].
                    launchingArgs.LaunchedFromProtocol = true;
                    log.Debug($"Parse argument: '{arg}'. Running from custom URI protocol.");
                }
                else if (arg.StartsWith("web=", StringComparison.InvariantCultureIgnoreCase))
                {
                    launchingArgs.LaunchFromWeb = true;
                    string appId = arg.Replace("web=", string.Empty);

                    // An empty id after "web=" leaves StartupPackageName unset, and Main then
                    // exits with 1.
                    if (!string.IsNullOrEmpty(appId))
                    {
                        launchingArgs.StartupPackageName = appId;
                    }

                    log.Debug($"Parse argument: '{arg}'. Launch through web. AppId={appId}.");
                }
                else if (arg.StartsWith("--localAppDataPath=", StringComparison.OrdinalIgnoreCase))
                {
                    // Surrounding double quotes are trimmed, so a quoted path with spaces can be
                    // passed.
                    launchingArgs.LocalAppDataPath = arg.Replace("--localAppDataPath=", string.Empty).Trim('\"');
                    log.Debug($"Parse argument: '{arg}'. LocalAppDataPath = {launchingArgs.LocalAppDataPath}");
                }
                else
                {
                    launchingArgs.JsonFile = arg;
                    log.Debug($"Parse argument: '{arg}'. Set json file to this argument.");
                }
            }

            return launchingArgs;
        }

        /// <summary>
        /// Applies up to three sources in order (JSON argument, custom URI, web), and a later
        /// source replaces ApplicationData set by an earlier one.
        /// </summary>
        public static LaunchingArgs PrepareStartupData(LaunchingArgs launchingArgs, string[] args)
        {
            // This is for Launching from chrome extension
            if (!string.IsNullOrEmpty(launchingArgs.JsonFile))
            {
                launchingArgs.ApplicationData = ReadApplicationDataFromJson<ApplicationData>(launchingArgs.JsonFile, launchingArgs.LocalAppDataPath);

                // JSON without an ApkUrl is reloaded from the game store by its package name, and
                // JsonFile follows the reloaded UrlJson, becoming null if the reload fails.
                if (launchingArgs.ApplicationData != null && string.IsNullOrEmpty(launchingArgs.ApplicationData.ApkUrl))
                {
                    launchingArgs.ApplicationData = ReadApplicationDataFromGamestore(launchingArgs.ApplicationData.ApkPackageName, launchingArgs.LocalAppDataPath);
                    launchingArgs.JsonFile = launchingArgs.ApplicationData?.UrlJson;
                }
            }


            // This is for Launching from Uri protocol
            if (launchingArgs.LaunchedFromProtocol)
            {
                log.Info($"Communicator has launched with '{UriProtocolName}' protocol.");

                // The URI is taken from args[0], so this relies on the protocol argument being
                // first.
                var uriProtocolData = ReadUriProtocolData(args[0]);
                if (uriProtocolData == null)
                {
                    log.Error("Custom URI protocol data is NULL. Exit from application.");
                    statistics.SendException(new Exception("Custom URI protocol data is NULL. Exit from application."));

                    // The caller sees ShoudExit and returns 0 without launching.
                    launchingArgs.ShoudExit = true;
                    return launchingArgs;
                }

                if (!string.IsNullOrEmpty(uriProtocolData.ExtensionId))
                {
                    statistics.ExtensionId = uriProtocolData.ExtensionId;
                }

                log.Info($"extensionId: {statistics?.ExtensionId ?? string.Empty}");

                // A null json value in the URI makes ReadApplicationDataFromJson throw
                // ArgumentNullException, which reaches the catch in Main and exits with 1.
                launchingArgs.ApplicationData = ReadApplicationDataFromJson<ApplicationData>(uriProtocolData.UrlJson, launchingArgs.LocalAppDataPath);
            }

            // This is for Launching through web
            if (launchingArgs.LaunchFromWeb)
            {
                launchingArgs.ApplicationData = ReadApplicationDataFromGamestore(launchingArgs.StartupPackageName, launchingArgs.LocalAppDataPath);
                launchingArgs.JsonFile = launchingArgs.ApplicationData?.UrlJson;
            }

            return launchingArgs;
        }

        /// <summary>
        /// Builds "&lt;GameStoreUrl&gt;/api30/getAppJson/en/&lt;appId&gt;.json" from app settings,
        /// for example ".../getAppJson/en/com.a.b.json", and reads it like any remote JSON.
        /// </summary>
        private static ApplicationData ReadApplicationDataFromGamestore(string appId, string localAppDataPath)
        {
            return ReadApplicationDataFromJson<ApplicationData>(
                $"{ConfigurationManager.AppSettings["GameStoreUrl"]}/api30/getAppJson/en/{appId}.json",
                localAppDataPath);
        }

        /// <summary>
        /// A local file source is read first and its UrlJson becomes the remote source; a non-file
        /// source is the remote source itself. The remote data is merged with the local data, its
        /// package name checked, saved and returned. A local path whose file is missing leaves the
        /// remote source empty, so the result is null.
        /// </summary>
        private static T ReadApplicationDataFromJson<T>(string jsonPath, string localAppDataPath, bool saveJsonToFile = true) where T : ApplicationDataBase
        {
            log.Debug($"Get data from json '{jsonPath}'");

            if (string.IsNullOrEmpty(jsonPath))
            {
                throw new ArgumentNullException("jsonPath", "Can't read application data from JSON because argument is null.");
            }

            T localAppData = default(T);

            // Check application data file in local file system
            string remoteAppDataUrlPath = string.Empty;
            bool isLocalPath = false;

            Uri uri = null;
            // A string that is not an absolute URI is reported and treated as remote; new Uri
            // below then throws inside the try, and the result is null.
            try
            {
                uri = new Uri(jsonPath);
                isLocalPath = uri.IsFile;
            }
            catch (UriFormatException)
            {
                isLocalPath = false;
                statistics.SendException(new UriFormatException("The format of the URI could not be determined. URI: " + jsonPath));
            }

            if (isLocalPath)
            {
                // Recorded even when the file does not exist.
                localJsonFilePath = uri.LocalPath;

                if (File.Exists(localJsonFilePath))
                {
                    localAppData = JsonSerializer.DeserializeFromString<T>(File.ReadAllText(localJsonFilePath));
                    remoteAppDataUrlPath = localAppData.UrlJson;
                }
            }
            else
            {
                remoteAppDataUrlPath = jsonPath;
            }

            try
            {
                if (!string.IsNullOrEmpty(remoteAppDataUrlPath))
                {
                    // Check application data file in remote file system
                    var serverAppData = default(T);

                    bool isApplicationData = typeof(T) == typeof(ApplicationData);
                    Uri jsonUri = new Uri(remoteAppDataUrlPath);
                    if (jsonUri.IsFile)
                    {
                        log.Debug($"Url to json is a local file: '{remoteAppDataUrlPath}'.");
                        serverAppData = JsonSerializer.DeserializeFromString<T>(File.ReadAllText(jsonUri.LocalPath));
                    }
                    else
                    {
                        // Start Parsing backend
                        if (isApplicationData)
                        {
                            var localAppDataAsApplicationData = localAppData as ApplicationData;
                            if (localAppDataAsApplicationData != null)
                            {
                                // For ApplicationData with a local copy, the remote URL is built
                                // by expanding its template with the package name and referrer as
                                // AppId and Source.
                                remoteAppDataUrlPath = CommonAppDataManager.ParseTemplateUrl(new CommonAppData
                                {
                                    AppId = localAppDataAsApplicationData.ApkPackageName,
                                    Source = localAppDataAsApplicationData.ReferrerUrl
                                }, localAppDataAsApplicationData.UrlJson);
                            }
                        }
                        // End Parsing backend

                        using (var client = new WebClient())
                        {
                            using (var memStream = new MemoryStream(client.DownloadData(remoteAppDataUrlPath)))
                            {
                                serverAppData = JsonSerializer.DeserializeFromStream<T>(memStream);
                            }
                        }
                    }

                    if (serverAppData != null)
                    {
                        // Server data without UrlJson discards everything and returns null, even
                        // when local data was read.
                        if (string.IsNullOrEmpty(serverAppData.UrlJson))
                        {
                            log.Error("'UrlJson' property is null or empty.");
                            return null;
                        }

                        if (!isLocalPath) // Json is remote
                        {
                            string localPath = Path.Combine(localAppDataPath, (serverAppData as ApplicationData)?.ApkPackageName ?? string.Empty, Path.GetFileName(serverAppData.UrlJson));

                            if (File.Exists(localPath))
                            {
                                // Reload local json because 'local path' == value of property "UrlJson" and local values was overwritten.
                                localAppData = JsonSerializer.DeserializeFromString<T>(File.ReadAllText(localPath));

                                // Check differences between local and remote APK hash
                                var localAppDataAsApplicationData = localAppData as ApplicationData;
                                var serverAppDataAsApplicationData = serverAppData as ApplicationData;
                                // When both copies carry an MD5 hash and they differ, the stored
                                // APK file is deleted and the reloaded local copy is marked with
                                // ApkNeedReinstall.
                                if (localAppDataAsApplicationData != null
                                    && serverAppDataAsApplicationData != null
                                    && !string.IsNullOrEmpty(localAppDataAsApplicationData.MD5Hash)
                                    && !string.IsNullOrEmpty(serverAppDataAsApplicationData.MD5Hash)
                                    && localAppDataAsApplicationData.MD5Hash != serverAppDataAsApplicationData.MD5Hash)
                                {
                                    log.Debug($"Another MD5 hash on server. Local hash:'{localAppDataAsApplicationData.MD5Hash}', server hash: '{serverAppDataAsApplicationData.MD5Hash}'");
                                    string localApkPath = Path.Combine(localAppDataPath, localAppDataAsApplicationData.ApkPackageName, Path.GetFileName(localAppDataAsApplicationData.ApkUrl));

                                    if (File.Exists(localApkPath))
                                    {
                                        File.Delete(localApkPath);
                                        log.Debug($"Delete APK file from: '{localApkPath}'");
                                    }

                                    localAppDataAsApplicationData.ApkNeedReinstall = true;
                                }
                            }
                            else
                            {
                                log.Debug($"Communicator running from web. Read ApplicationData form '{remoteAppDataUrlPath}' url. Local file '{localPath}' not found. Using server version of json.");
                            }
                        }

                        // Parsing ApplicationData and combine data from FileSystem with data from Backend
                        if (isApplicationData)
                        {
                            var serverAppDataAsApplicationData = serverAppData as ApplicationData;
                            if (serverAppDataAsApplicationData != null)
                            {
                                var localAppDataAsApplicationData = localAppData as ApplicationData;

                                // Each field combines the server value with the local one, with
                                // the server value listed first; the APK URL is then expanded with
                                // the merged package name and referrer.
                                serverAppDataAsApplicationData.ApkPackageName = new[] { serverAppDataAsApplicationData.ApkPackageName, localAppDataAsApplicationData?.ApkPackageName }.Coalesce();
                                serverAppDataAsApplicationData.AppName = new[] { serverAppDataAsApplicationData.AppName, localAppDataAsApplicationData?.AppName }.Coalesce();
                                serverAppDataAsApplicationData.ReferrerUrl = new[] { serverAppDataAsApplicationData.ReferrerUrl, localAppDataAsApplicationData?.ReferrerUrl }.Coalesce();
                                serverAppDataAsApplicationData.GoogleAnalyticsId = new[] { serverAppDataAsApplicationData.GoogleAnalyticsId, localAppDataAsApplicationData?.GoogleAnalyticsId }.Coalesce();
                                serverAppDataAsApplicationData.IconUrl = new[] { serverAppDataAsApplicationData.IconUrl, localAppDataAsApplicationData?.IconUrl }.Coalesce();
                                serverAppDataAsApplicationData.ApkUrl = CommonAppDataManager.ParseTemplateUrl(new CommonAppData { AppId = serverAppDataAsApplicationData.ApkPackageName, Source = serverAppDataAsApplicationData.ReferrerUrl }, new[] { serverAppDataAsApplicationData.ApkUrl, localAppDataAsApplicationData?.ApkUrl }.Coalesce());

                                // The package name becomes a folder under the local app data path,
                                // so a name that is not a single valid folder name is rejected.
                                if (!IsSingleFolderName(serverAppDataAsApplicationData.ApkPackageName))
                                {
                                    throw new InvalidDataException($"Package name '{serverAppDataAsApplicationData.ApkPackageName}' is not a valid folder name.");
                                }
                            }
                        }

                        // Writes the merged data to disk; for ApplicationData the saved path
                        // replaces localJsonFilePath.
                        if (saveJsonToFile)
                        {
                            // Save json to local folder and delete unpack files
                            var savedJsonPath = SaveData(serverAppData, localAppDataPath);

                            if (isApplicationData)
                            {
                                localJsonFilePath = savedJsonPath;
                            }
                        }

                        // The merged server data replaces the local data as the result.
                        localAppData = serverAppData;
                    }
                }

                return localAppData;
            }
            catch (Exception e)
            {
                log.Error($"Error during parse json file '{jsonPath}' from '{remoteAppDataUrlPath}'", e);
                statistics.SendException(new Exception($"Error during parse json file '{jsonPath}' from '{remoteAppDataUrlPath}'. {e}."));
                // After an error, a remote source yields null while a local source falls back to
                // whatever was read from the local file.
                return !isLocalPath ? null : localAppData;
            }
        }

        /// <summary>
        /// Null or empty counts as valid; otherwise the name must have no invalid file-name
        /// characters and must not be only dots. For example "com.a.b" passes, while ".." and "a\b"
        /// fail.
        /// </summary>
        private static bool IsSingleFolderName(string name)
        {
            return string.IsNullOrEmpty(name)
                || (name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && name.Trim('.').Length > 0);
        }

        public static UriProtocolData ReadUriProtocolData(string data)
        {
            try
            {
                log.Info($"Reading data from: '{data}'.");

                Uri result;
                if (Uri.TryCreate(data, UriKind.Absolute, out result))
                {
                    UriProtocolData uriProtocolData = new UriProtocolData();

                    NameValueCollection query = HttpUtility.ParseQueryString(result.Query);

                    if (query.Count < 1)
                    {
                        log.Error($"'{data}' protocol has no arguments.");
                        statistics.SendException(new Exception($"'{data}' protocol has no arguments."));
                        return null;
                    }

                    foreach (string key in query.AllKeys)
                    {
                        log.Debug($"Key: '{key}', value: '{query[key]}'.");
                    }

                    uriProtocolData.ExtensionId = query["extId"];
                    uriProtocolData.UrlJson = query["json"];
                    return uriProtocolData;
                }

                // A string that is not an absolute URI returns null without being reported.
                return null;
            }
            catch (Exception e)
            {
                log.Error($"Error during reading '{data}' protocol.", e);
                statistics.SendException(new Exception($"Error during reading '{data}' protocol. {e}"));
                return null;
            }
        }

        /// <summary>
        /// Writes {"Hwid":...} to standard output, prefixed by its UTF-8 byte length as four
        /// little-endian bytes; a 20-byte message starts with 14 00 00 00.
        /// </summary>
        public static void WriteNativeMessage(string hwid)
        {
            string json = JsonSerializer.SerializeToString(new
            {
                Hwid = hwid
            });
            log.DebugFormat("Write '{0}' to extension.", json);
            byte[] bytes = Encoding.UTF8.GetBytes(json);

            using (var stdout = Console.OpenStandardOutput())
            {
                stdout.WriteByte((byte)((bytes.Length >> 0) & 0xFF));
                stdout.WriteByte((byte)((bytes.Length >> 8) & 0xFF));
                stdout.WriteByte((byte)((bytes.Length >> 16) & 0xFF));
                stdout.WriteByte((byte)((bytes.Length >> 24) & 0xFF));
                stdout.Write(bytes, 0, bytes.Length);
                stdout.Flush();
            }
        }

        /// <summary>
        /// Downloads application files and waits until all downloads are completed
        /// </summary>
        /// <param name="stats"></param>
        /// <param name="applicationData"></param>
        /// <param name="apkFolderPath"></param>
        /// <param name="emu"></param>
        /// <param name="launchingArgs"></param>
        private static bool DownloadAppFilesIfNotExist(Statistics stats, ApplicationData applicationData, string apkFolderPath, IEmulator emu, LaunchingArgs launchingArgs)
        {
            // Runs the downloads and blocks the caller on a ManualResetEvent until
            // DownloadCompleted fires; the returned flag is set inside that handler.
            var downloader = new DownloadManager(stats, applicationData, apkFolderPath);
            DateTime prevUpdateProgress = DateTime.MinValue;
            decimal prevProgress = 0;

            downloader.ProgressChanged += (sender, args) =>
            {
                // Byte progress is rounded to 0.1%, then mapped into the download band: 10 + p ×
                // 0.7, truncated. For example 50% → 45 and 100% → 80.
                var progress = decimal.Round((decimal)args.DownloadedBytes / args.TotalBytes * 100, 1);
                int totalProgress = (int)(10 + (double)progress * downloadApkProgress);

                // Since && binds tighter than ||, the final byte always updates, and any other
                // update needs 100 ms since the last one and a changed value.
                if (args.TotalBytes == args.DownloadedBytes
                    || prevUpdateProgress.AddMilliseconds(100) <= DateTime.UtcNow
                    && progress != prevProgress
                )
                {
                    prevUpdateProgress = DateTime.UtcNow;
                    prevProgress = progress;

                    log.Debug(string.Format("Progress Total: {0}%, Downloading: {1}% {2}/{3}", totalProgress, progress, args.DownloadedBytes, args.TotalBytes));

                    UpdateProgress(totalProgress);
                }
            };

            // prepare an event to wait until all downloads will finish before exit
            var downloadCompleted = new ManualResetEvent(false);
            bool anyDownloaded = false;
            downloader.DownloadCompleted += (sender, args) =>
            {
                // True when any result has no error; an empty result list gives false.
                anyDownloaded = args.Results.Any(r => r.Error == null);
                downloadCompleted.Set();
                log.Info($"{applicationData.ApkPackageName} download completed. Downloaded {args.Results.Sum(r => r.BytesDownloaded)} bytes");
            };
            // not passing cancellation token from here to avoid collisions with main thread. can change if needed
            downloader.StartDownloadAsync(CancellationToken.None);
            // The task from StartDownloadAsync is not awaited; this wait on the event is what
            // holds the caller until completion.
            downloadCompleted.WaitOne();

            return anyDownloaded;
        }

        /// <summary>
        /// Updates progress on main form and remote host process
        /// </summary>
        /// <param name="progress"></param>
        private static void UpdateProgress(double progress)
        {
            // Truncates the value to an int percentage. The form is updated synchronously on its
            // own thread, and the same value is sent to the remote client when one exists.
            if (form?.IsHandleCreated == true)
            {
                // Avoid cross-thread operation error
                form.Invoke(new MethodInvoker(() =>
                {
                    form.UpdateProgress((int)progress);
                }));
            }
            remoteProgressClient?.SendProgress((int)progress);
        }

        /// <summary>
        /// Creates or overwrites iconPath on every call, with no check for an existing file, and
        /// converts the downloaded image to an icon on the way. An empty URL does nothing.
        /// </summary>
        private static void DownloadApplicationIconIfNotExist(string iconUrl, string iconPath)
        {
            if (string.IsNullOrEmpty(iconUrl))
            {
                return;
            }

            using (Stream stream = WebRequest.Create(iconUrl).GetResponse().GetResponseStream())
            using (var outputFileStream = File.Create(iconPath))
            {
                PngIconConverter.ConvertToIcon(stream, outputFileStream);
            }

            log.DebugFormat("APK icon '{0}' was successfully downloaded", iconPath);
        }

        /// <summary>
        /// Downloads the icon and updates the shortcut that launches communicator with this app/game
        /// </summary>
        /// <param name="appName">The name of the application.</param>
        /// <param name="iconUrl">The icon URL.</param>
        /// <param name="appFilesPath">The application files path.</param>
        /// <param name="installPath">The install path.</param>
        /// <param name="jsonFilePath">The json file path.</param>
        /// <param name="localIconPath">Local path to icon</param>
        /// <param name="shortcutType">The type of the shortcut.</param>
        private static void PrepareShortcutLauncher(string appName, string iconUrl, string appFilesPath, string installPath, string jsonFilePath, string localIconPath, ShortcutType shortcutType)
        {
            // With no application data the JSON name is "playstore.json"; otherwise it is the file
            // name of jsonFilePath, for example C:\d\com.a.b\app.json gives
            // <appFilesPath>\app.json.
            var jsonName = applicationData == null ? "playstore.json" : Path.GetFileName(jsonFilePath);
            string localJsonPath = Path.Combine(appFilesPath, jsonName);
            // Download app icon from url to the app local app data path
            try
            {
                // File URLs are used in place; only other URLs are downloaded to localIconPath.
                if (!new Uri(iconUrl).IsFile)
                {
                    DownloadApplicationIconIfNotExist(iconUrl, localIconPath);
                }
            }
            catch (Exception e)
            {
                statistics.SendException(e);
                log.Error("Got exception while downloading app's icon", e);
                // A failed icon download returns early, so the shortcut is left unchanged.
                return;
            }

            try
            {
                shortcutManager.UpdateShortcut(applicationData?.ApkPackageName, appName, localIconPath, localJsonPath, shortcutType, true);
            }
            catch (Exception e)
            {
                log.Error("Got exception while creating shortcut", e);
                statistics.SendException(e);
            }
        }

        /// <summary>
        /// Returns the path written, or an empty string when UrlJson is empty; a failed write is
        /// logged and reported but its path is still returned.
        /// </summary>
        private static string SaveData<T>(T data, string localAppDataPath) where T : ApplicationDataBase
        {
            var localJsonPath = string.Empty;

            string jsonFileName;
            var jsonFolderPath = localAppDataPath;

            if (!string.IsNullOrEmpty(data.UrlJson))
            {
                if (typeof(T) == typeof(ApplicationData))
                {
                    var applicationData = data as ApplicationData;
                    jsonFileName = Path.GetFileName(
                        new Uri(CommonAppDataManager.ParseTemplateUrl(
                            new CommonAppData
                            {
                                AppId = applicationData?.ApkPackageName,
                                Source = applicationData?.ReferrerUrl
                            },
                            data.UrlJson)).LocalPath);
                    jsonFolderPath = Path.Combine(localAppDataPath, applicationData?.ApkPackageName ?? string.Empty);
                    if (!Directory.Exists(jsonFolderPath))
                    {
                        Directory.CreateDirectory(jsonFolderPath);
                    }
                }
                else
                {
                    // Any other data type goes to playstore.json directly in the local app data
                    // folder.
                    jsonFileName = "playstore.json";
                }

                localJsonPath = Path.Combine(jsonFolderPath, jsonFileName);

                try
                {
                    // Leaves type metadata out of the JSON, so the saved file holds only the data
                    // fields.
                    using (var scope = JsConfig.BeginScope())
                    {
                        scope.ExcludeTypeInfo = true;
                        File.WriteAllText(localJsonPath, JsonSerializer.SerializeToString(data));
                    }
                }
                catch (Exception e)
                {
                    log.Error($"Can't write data json to file: '{localJsonPath}'.", e);
                    statistics.SendException(e);
                }
            }
            else
            {
                log.Error($"Can't write json file because 'UrlJson' property is null or empty.");
            }

            return localJsonPath;
        }
    }
}
