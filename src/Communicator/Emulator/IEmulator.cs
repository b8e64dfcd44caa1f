/*
 * Declares the emulator contract: Initialize takes statistics and a local data path, Start reports
 * progress through a callback, further members install and run packages and forward download
 * progress, and events report hiding, start failures, a closed login window and a closed player.
 */
using System;
using System.Collections.Generic;
using Common.Objects;
using Common.StatisticsMessaging;

namespace Communicator.Emulator
{
    public enum EmulatorType
    {
        Qemu,
        Vbox
    }

    public interface IEmulator
    {
        int Timeout { get; }

        event EventHandler Hide;
        /// <summary>
        /// Failure events carry DescribedEventArgs, while Hide and OnMobiplayerClosed use plain
        /// EventArgs.
        /// </summary>
        event EventHandler<DescribedEventArgs> PlayerStartingFailed;
        event EventHandler<DescribedEventArgs> ApplicationStartFailed;
        event EventHandler<EventArgs> LoginWindowClosedByUser;

        bool Initialize(Statistics statistics, string localAppDataPath);

        /// <summary>
        /// onProgress receives a double; the scale of that value is left to the implementation.
        /// </summary>
        bool Start(Action<double> onProgress, bool editMode, string gpuMode);

        void Stop();

        bool IsRunning();

        bool IsLoaded();

        void SetJsonPath(string jsonPath);

        void SetIcon(string iconPath);

        void SetCaption(string text);

        void Show();

        bool ConfigureImage(string filename, string apkPackageName);
        
        bool CheckApkInImage(string packageName);

        bool InstallApk(string filename, List<string> obbFilenames, List<string> splitFilenames, string apkPackageName, string appName, string urlJson, bool reinstall, bool forceInstallApk);

        bool RunApk(string apkUrl, bool apkDownloaded, string packageName, List<string> emulatorCommands, bool useAccountChecker, OpenWindowOnClose openWindowOnClose, string gameIntroVideoUrl, string loginScreenPicture, string playStoreConfigurationPath);

        bool RunAppByPackageName(string packageName, bool apkDownloaded, string gameIntroVideoUrl, string loginScreenPicture, string playStoreConfigurationPath);

        bool RunPlayStore(string loginScreenPicture, string gameIntroVideoPath, string configurationPath);

        /// <summary>
        /// total and progress are long, so values past the int range fit; appId says which download
        /// the update belongs to.
        /// </summary>
        bool UpdateProgress(string appId, long total, long progress);

        bool DownloadFinished(string appId);

        void SetOrientation(string orientation);

        event EventHandler OnMobiplayerClosed;
    }
}
