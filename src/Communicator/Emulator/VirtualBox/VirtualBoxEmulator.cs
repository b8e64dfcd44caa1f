using System;
using System.IO;
using System.Diagnostics;
using System.Threading;

using Common.Interfaces;
using Common.Objects;
using Common.StatisticsMessaging;
using Communicator.Platform;
using System.Collections.Generic;

namespace Communicator.Emulator.VirtualBox
{
	/// <summary>
	/// Drives mobiplayer.exe through ElranexPlayerClient. Initialize must run first, since it
	/// creates the client that every other member uses.
	/// </summary>
	public class VirtualBoxEmulator:IEmulator
	{
		private static readonly log4net.ILog log =
		log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);	
		
		/// <summary>
		/// Raised from the watch thread with a null sender once the player is no longer running.
		/// </summary>
		public event EventHandler OnMobiplayerClosed;

		#region readonly_fields

		static readonly string vboxDirectory=Path.Combine(ProductSettings.InstallPath,"vbox");

		/// <summary>
		/// Working directory used when launching the player process.
		/// </summary>
		static readonly string playerDirectory=Path.Combine(ProductSettings.InstallPath,"player");

		#endregion

		private const int launchTimeout = 900; //  ~ 5-15 mins...
		private const int googleLoginTimeout = 7200; //  waiting for login, while user reads the Eula, etc

		/// <summary>
		/// Used as seconds by Show: it waits up to 120 s for the app to be shown before calling
		/// Stop.
		/// </summary>
		private const int apkGameShowTimeout = 120; // 2 mins

		/// <summary>
		/// Used as seconds: Stop and Close wait up to 15 s before they kill processes.
		/// </summary>
		private const int closeTimeout = 15;
		/// <summary>
		/// Used as seconds: StartEmulator waits up to 200 s for the player process to appear.
		/// </summary>
		private const int startTimeout = 200;


			
		#region Private fields




		private Common.StatisticsMessaging.Statistics statistics;

		private ElranexPlayerClient client;


		/// <summary>
		/// Set only by SetOrientation and passed on to RunApplication.
		/// </summary>
		private string orientation;


		/// <summary>
		/// Static, so all instances share one lock when they add or remove handlers on a client's
		/// events.
		/// </summary>
		private static readonly object lockObject=new object();


		private string caption;
		private string jsonPath;
		private string iconPath;


		/// <summary>
		/// Set by Start and passed on to RunApplication.
		/// </summary>
		private bool editMode;


		private Thread mobiplayerWatchThread;

		#endregion


		#region Public properties

		/// <summary>
		/// These fields are filled by InstallApk and read by RunApk and RunAppByPackageName, so
		/// InstallApk has to be called before either one.
		/// </summary>
		private string filename;

		private List<string> obbFilenames;

		private List< string> splitFilenames;

		private string apkPackageName;

		private string appName;

		private string urlJson;

		private bool needReinstall;

		private bool forceInstallApk;


		public int Timeout {
			get{
				return launchTimeout;
			}
		}

		/// <summary>
		/// Guid.Parse throws FormatException when Hwid is not a GUID (ArgumentNullException when it
		/// is null); "D" re-formats it as 32 hex digits with hyphens. Otherwise it returns true.
		/// </summary>
		public bool Initialize(Common.StatisticsMessaging.Statistics statistics,string localAppDataPath){
			this.statistics = statistics;
			client=new ElranexPlayerClient();
			client.LocalAppDataPath=localAppDataPath;
			client.StatisticsUrl = statistics.StatisticsUrl;
			client.GoogleAdsId = Guid.Parse(statistics.Hwid).ToString("D");
			return true;
		}

		/// <summary>
		/// The player process is launched and waited for before client.Create connects to port
		/// 45000; it returns true whenever no exception is thrown.
		/// </summary>
		public bool Start(Action<double> onProgress,bool editMode,string gpuMode){
			

			this.editMode = editMode;


			StartElranexPlayer();

			client.Create("127.0.0.1",45000);
			client.Start();

			return true;

		}

		/// <summary>
		/// If starting or stopping has already failed, the processes are killed at once. Otherwise
		/// it asks the client to stop and waits up to 15 s; if IsStopped sees GeneralError, its
		/// exception escapes SpinUntil and out of Stop.
		/// </summary>
		public void Stop(){
			if(client.IsStartingFailed ||client.IsStoppingFailed){
				CloseProcesses();
				return ;
			}

			client.Stop();


			bool rez=SpinWait.SpinUntil(()=>{
				return IsStopped();
			},TimeSpan.FromSeconds(closeTimeout));

			if(!rez){
				CloseProcesses();
			}


		}

		/// <summary>
		/// Waits up to 15 s for every mobiplayer process to exit without sending a stop command,
		/// then kills the remaining ones.
		/// </summary>
		public void Close(){

			bool rez=SpinWait.SpinUntil(()=>{
				return !IsRunning();
			},TimeSpan.FromSeconds(closeTimeout));

			if(!rez){
				CloseProcesses();
			}
		}

		/// <summary>
		/// Matches by process name only, so any process named mobiplayer counts as running.
		/// </summary>
		public bool IsRunning(){
			return Process.GetProcessesByName("mobiplayer").Length>0;
		}

		/// <summary>
		/// Throws on GeneralError or PlayerStartingFailed, adding the player's last message; the
		/// other status queries below throw only on GeneralError.
		/// </summary>
		public bool IsLoaded(){		
			if(client.ClientStatus == ClientStatus.GeneralError){
				throw new ApplicationException("General error occured.  "+client.LastPlayerMessage);
			}
			if(client.ClientStatus == ClientStatus.PlayerStartingFailed){
				throw new ApplicationException("Player start is failed. "+client.LastPlayerMessage);
			}
			return client.IsLoaded;
		}

		public bool IsShown(){

			if(client.ClientStatus == ClientStatus.GeneralError){
				throw new ApplicationException("General error occured.  "+client.LastPlayerMessage);
			}

			return client.IsShown;
		}


		public bool IsStopped(){

			if(client.ClientStatus == ClientStatus.GeneralError){
				throw new ApplicationException("General error occured. "+client.LastPlayerMessage);
			}

			return client.IsStopped;
		}

		public bool IsApplicationStartFailed(){

			if(client.ClientStatus == ClientStatus.GeneralError){
				throw new ApplicationException("General error occured.  "+client.LastPlayerMessage);
			}


			return client.IsApplicationStartFailed;
		}


		/// <summary>
		/// Handlers are attached straight to the current client's event; a client created by a
		/// later Initialize does not get them.
		/// </summary>
		public event System.EventHandler Hide{
			add{
				lock(lockObject){
					client.HideCommunicator+=value;
				}
			}
			remove{
				lock(lockObject){
					client.HideCommunicator-=value;
				}
			}
		}

		public event System.EventHandler<DescribedEventArgs> PlayerStartingFailed{
			add{
				lock(lockObject){
					client.PlayerStartingFailed+=value;
				}
			}
			remove{
				lock(lockObject){
					client.PlayerStartingFailed-=value;
				}
			}
		}
			
		public event System.EventHandler<EventArgs> LoginWindowClosedByUser {
			add{
				lock(lockObject){
					client.LoginWindowClosedByUser+=value;
				}
			}
			remove{
				lock(lockObject){
					client.LoginWindowClosedByUser-=value;
				}
			}
		}


		public event System.EventHandler<DescribedEventArgs> ApplicationStartFailed {
			add{
				lock(lockObject){
					client.ApplicationStartFailed+=value;
				}
			}
			remove{
				lock(lockObject){
					client.ApplicationStartFailed-=value;
				}
			}
		}
		#endregion


		public void SetJsonPath(string jsonPath){
			this.jsonPath=jsonPath;
		}
		public void SetIcon(string iconPath){
			this.iconPath=iconPath;
		}

		public void SetCaption(string text){
			caption = text;
		}
		/// <summary>
		/// Returns early if the app is already shown without failure. Otherwise it asks the client
		/// to show it and waits up to 120 s; on timeout it calls Stop, which may kill the player
		/// processes.
		/// </summary>
		public void Show(){
			if(this.IsShown() && !this.IsShownFailed()){
				return ;
			}
			client.Show();

			var rez=SpinWait.SpinUntil(()=>{
				return IsShown()&&!IsShownFailed();
			},TimeSpan.FromSeconds(apkGameShowTimeout));

			if(!rez){
				Stop();
			}
		}

		public bool IsShownFailed(){
			if(client.ClientStatus == ClientStatus.GeneralError){
				throw new ApplicationException("General error occured. "+client.LastPlayerMessage);
			}

			return client.IsShownFailed;
		}

		public bool ConfigureImage(string filename,string apkPackageName){

			return true;

		}

		public bool CheckApkInImage(string packageName){

			return false;

		}


		/// <summary>
		/// Only stores values for the later Run calls and returns true. Only the file name part of
		/// the path is kept, so "C:\apks\game.apk" becomes "game.apk".
		/// </summary>
		public bool InstallApk(string filename,List<string> obbFilenames,List<string> splitFilenames, string apkPackageName,string appName, string urlJson, bool reinstall, bool forceInstallApk)
		{
			this.filename = Path.GetFileName(filename);
			this.obbFilenames = obbFilenames;
			this.splitFilenames = splitFilenames;
			this.apkPackageName = apkPackageName;
			this.appName = appName;
			this.urlJson = urlJson;
			this.needReinstall = reinstall;
			this.forceInstallApk = forceInstallApk;
			return true;
		}
			

		/// <summary>
		/// Waits in two stages. The first waits up to launchTimeout for a final status or
		/// LoginWindowShown; if the login window is showing, the second waits up to
		/// googleLoginTimeout. A timeout is only logged. Example: LoginWindowShown and then
		/// ApplicationStarted returns true; if the user never logs in, the status stays
		/// LoginWindowShown and it returns false.
		/// </summary>
		public bool RunApk(string apkUrl, bool apkDownloaded,string packageName,List<string> emulatorCommands,bool useAccountChecker,OpenWindowOnClose openWindowOnClose,string gameIntroVideoPath, string loginScreenPicture, string playStoreConfigurationPath)
		{
				client.RunApplication(filename, apkDownloaded,obbFilenames,splitFilenames, jsonPath,caption,editMode, iconPath, needReinstall, orientation,apkUrl,forceInstallApk, apkPackageName ,appName,
				statistics.InstallId, statistics.Hwid, statistics.MacAddress, statistics.IpAddress, statistics.SourceUrl, statistics.IsVirtualizationEnabled, statistics.Platform, 
				appName,openWindowOnClose,gameIntroVideoPath, loginScreenPicture, useAccountChecker, playStoreConfigurationPath, statistics.GoogleAnalyticsId);

			if (!client.IsPlayerStatusChangedToWithTimeout (launchTimeout,
				ClientStatus.ApplicationStarted,
				ClientStatus.LoginWindowShown,
				ClientStatus.GeneralError,
				ClientStatus.ApplicationStartFailed,
				ClientStatus.PlayerStopped)) 
			{
				log.Error ("Timeout was reached during APK running");
			}

			//we should to wait until user enter it's google credentials manually
			if (client.ClientStatus == ClientStatus.LoginWindowShown && !client.IsPlayerStatusChangedToWithTimeout (googleLoginTimeout,
				ClientStatus.ApplicationStarted,
				ClientStatus.GeneralError,
				ClientStatus.ApplicationStartFailed,
				ClientStatus.PlayerStopped)) {

				log.Error ("Timeout was reached during GoogleLoginScreen showing");
			}

            return client.ClientStatus == ClientStatus.ApplicationStarted;

		}

		/// <summary>
		/// Uses the same two-stage wait as RunApk, but reads only filename and forceInstallApk from
		/// the stored InstallApk values.
		/// </summary>
		public bool RunAppByPackageName(string packageName, bool apkDownloaded, string gameIntroVideoPath, string loginScreenPicture, string playStoreConfigurationPath)
		{
			client.RunApplicationByPackageName(packageName, filename, apkDownloaded, jsonPath, forceInstallApk,
                statistics.InstallId, statistics.Hwid, statistics.MacAddress, statistics.IpAddress, statistics.SourceUrl,
				statistics.IsVirtualizationEnabled, statistics.Platform,
				gameIntroVideoPath, loginScreenPicture, playStoreConfigurationPath, statistics.GoogleAnalyticsId);
			if (!client.IsPlayerStatusChangedToWithTimeout (launchTimeout,
				ClientStatus.ApplicationStarted,
				ClientStatus.LoginWindowShown,
				ClientStatus.GeneralError,
				ClientStatus.ApplicationStartFailed,
				ClientStatus.PlayerStopped)) 
			{
				log.Error ("Timeout was reached during APK running");
			}

			//we should to wait until user enter it's google credentials manually
			if (client.ClientStatus == ClientStatus.LoginWindowShown && !client.IsPlayerStatusChangedToWithTimeout (googleLoginTimeout,
				ClientStatus.ApplicationStarted,
				ClientStatus.GeneralError,
				ClientStatus.ApplicationStartFailed,
				ClientStatus.PlayerStopped)) {

				log.Error ("Timeout was reached during GoogleLoginScreen showing");
			}

			return client.ClientStatus == ClientStatus.ApplicationStarted;

		}

		/// <summary>
		/// A single wait, bounded by googleLoginTimeout; it returns true only when the status ends
		/// at PlayStoreStarted.
		/// </summary>
		public bool RunPlayStore(string loginScreenPicture, string gameIntroVideoPath, string configurationPath)
		{
			client.RunPlayStore(statistics.InstallId, statistics.Hwid, statistics.MacAddress, statistics.IpAddress, statistics.SourceUrl,
				loginScreenPicture, statistics.IsVirtualizationEnabled, statistics.Platform,
				gameIntroVideoPath, iconPath, configurationPath, statistics.GoogleAnalyticsId);
			if (!client.IsPlayerStatusChangedToWithTimeout (googleLoginTimeout,
				ClientStatus.PlayStoreStarted,
				ClientStatus.GeneralError,
				ClientStatus.PlayStoreFailed,
				ClientStatus.PlayerStopped))
			{
				log.Error ("Timeout was reached during PlayStore starting");
			}

			return client.ClientStatus == ClientStatus.PlayStoreStarted;

		}

		/// <summary>
		/// Forwards to the client and returns true unless the client throws; DownloadFinished below
		/// does the same.
		/// </summary>
		public bool UpdateProgress(string appId, long total, long progress)
		{
			client.UpdateProgress(appId, total, progress);

			return true;
		}

		public bool DownloadFinished(string appId)
		{
			client.DownloadFinished(appId);

			return true;
		}


		public void SetOrientation(string orientation){
			this.orientation = orientation;
		}


		private void StartElranexPlayer()
		{
			StartEmulator();
		}

		/// <summary>
		/// Builds the arguments from whichever ids are present. Example: Hwid abc and InstallId x1
		/// give --hwid "abc" --instid "x1"; if both are empty, no arguments are passed.
		/// </summary>
		private void StartEmulator()
		{
            
			var param = string.Empty;
			if (!string.IsNullOrEmpty(statistics.Hwid)) {
				param = "--hwid " + QuoteArgument(statistics.Hwid) + " ";
			}

			if (!string.IsNullOrEmpty(statistics.InstallId)) {
				param += "--instid " + QuoteArgument(statistics.InstallId);
			}
			log.Info ("Starting: mobiplayer.exe " + param);
            
			// Process.Start can return null when no new process is started; disposing the returned
			// object only releases its handle and leaves the player running.
			Process.Start (new ProcessStartInfo{ WorkingDirectory = playerDirectory, FileName = "mobiplayer.exe", Arguments = param })?.Dispose();

			// The result of the wait is not checked, so watching and the client connection go
			// ahead either way.
			SpinWait.SpinUntil(IsRunning,TimeSpan.FromSeconds(startTimeout));



			StartEmulatorWatching();

		}

		/// <summary>
		/// Removes every double quote and any trailing backslashes before wrapping the value in
		/// quotes. A trailing backslash would escape the closing quote under Windows argument
		/// parsing. Examples: C:\dir\ becomes "C:\dir", and a"b becomes "ab".
		/// </summary>
		private static string QuoteArgument(string value)
		{
			return "\"" + value.Replace("\"", string.Empty).TrimEnd('\\') + "\"";
		}

		/// <summary>
		/// Polls every 5 s and raises OnMobiplayerClosed once the player stops, then ends. The
		/// thread is a background thread, so it does not keep the process alive. Each call starts a
		/// new thread and replaces the stored reference.
		/// </summary>
		private void StartEmulatorWatching(){
			mobiplayerWatchThread=new Thread(()=>{
				while(Common.Utils.Utility.IsPlayerRunning()){
					Thread.Sleep(5000);
				}
				if(OnMobiplayerClosed!=null){
					OnMobiplayerClosed(null,EventArgs.Empty);
				}
				return ;
			});
			mobiplayerWatchThread.IsBackground = true;
			mobiplayerWatchThread.Start();
		}
			
		/// <summary>
		/// Kills mobiplayer processes first, then mobiadb ones. A failure is logged and skipped,
		/// and it sleeps 1 s after each process found, so two player processes and one adb process
		/// take about 3 s.
		/// </summary>
		private void CloseProcesses()
		{
			log.Debug ("Close processes mobiplayer, mobiadb");
			foreach(var name in new string[] {"mobiplayer", "mobiadb"}) {
				foreach (var p in Process.GetProcessesByName(name)) {
					try {
						if (p.HasExited == false) {
							p.Kill ();
							log.Debug ("Close process " + name + ".");
						}
					} catch (Exception ex) {
						log.Warn ("Couldn't close process " + name + ", skipping", ex);
					}
					Thread.Sleep(1000);
				}
			}
		}

	}

}
