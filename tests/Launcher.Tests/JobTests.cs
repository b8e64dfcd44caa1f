using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace Launcher.Tests
{
  // One test per launcher job (README.md, "Game launcher"), each starting Communicator.exe against the stand-ins.
  public class JobTests : LauncherTest
  {
    string AppJson => Path.Combine(Store, "app.json");

    [Fact]
    public void LaunchesFromLocalJsonThenReusesTheFiles()
    {
      string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
      // The desktop folder is created so that a shortcut could be written there if one were made.
      Directory.CreateDirectory(desktop);
      Assert.Equal(0, Launch("ok", AppJson));
      Assert.Empty(Directory.GetFiles(desktop));   // no empty shortcut is left where none could be made
      // Each downloaded file must match the store's copy in size.
      foreach (var f in new[] { "com.example.demo.apk", "main.1.com.example.demo.obb", "config.arm64_v8a.apk" })
        Assert.Equal(new FileInfo(Path.Combine(Store, "files", f)).Length, new FileInfo(Path.Combine(AppFolder, f)).Length);
      string saved = File.ReadAllText(Path.Combine(AppFolder, "com.example.demo.json"));
      // The saved app JSON points its APK at the local store URL.
      Assert.Contains("\"ApkUrl\":\"http://127.0.0.1:45080/files/com.example.demo.apk\"", saved);
      Assert.Contains("<AppId>com.example.demo</AppId>", File.ReadAllText(Path.Combine(Data, "UninstallData.xml")));
      Assert.Contains("\"State\": \"PlayerWindowShown\"", File.ReadAllText(PlayerLog));

      var apkTime = File.GetLastWriteTimeUtc(Path.Combine(AppFolder, "com.example.demo.apk"));
      // The second launch finds all three files in place and leaves the APK's write time
      // unchanged, so nothing was fetched again.
      Assert.Equal(0, Launch("ok", AppJson));
      Assert.Contains("3 files of 'com.example.demo', 0 to download.", Output);
      Assert.Equal(apkTime, File.GetLastWriteTimeUtc(Path.Combine(AppFolder, "com.example.demo.apk")));
    }

    [Fact]
    public void LaunchesThroughTheWeb()
    {
      Assert.Equal(0, Launch("ok", "web=com.example.demo"));
      Assert.Contains("\"Status\":\"AppStartedFromWeb\"", Statistics);
      Assert.True(File.Exists(Path.Combine(AppFolder, "com.example.demo.apk")));
      // A web launch with an empty app id exits with 1.
      Assert.Equal(1, Launch("ok", "web="));
    }

    [Fact]
    public void LaunchesFromTheUriProtocol()
    {
      // The URI carries both the JSON address and an extension id, and the id reaches the
      // statistics.
      Assert.Equal(0, Launch("ok", "belvoto:?json=http://127.0.0.1:45080/api30/getAppJson/en/com.example.demo.json&extId=ext-42"));
      Assert.Contains("\"State\": \"PlayerWindowShown\"", File.ReadAllText(PlayerLog));
      Assert.Contains("\"ExtensionId\":\"ext-42\"", Statistics);
    }

    [Fact]
    public void UriWithoutQueryExitsWithoutLaunching()
    {
      Assert.Equal(0, Launch("ok", "belvoto:"));
      // The missing player log shows that the player was never started.
      Assert.False(File.Exists(PlayerLog));
    }

    [Fact]
    public void HideformReportsToTheProgressWindow()
    {
      Assert.Equal(0, Launch("ok", AppJson, "hideform"));
      // The progress window stub logs asynchronously, so the test waits for its completion call.
      WaitFor(() => WindowCalls.Contains("ProgressComplete"), 10);
      Assert.Contains("SetProgressValue 100 Communicator", WindowCalls);
      Assert.DoesNotContain("Form reference cleaned", Output);
    }

    [Fact]
    public void EditModeIsSentToThePlayer()
    {
      Assert.Equal(0, Launch("ok", AppJson, "edit"));
      Assert.Contains("\"EditMode\":true", File.ReadAllText(PlayerLog));
    }

    [Fact]
    public void DisabledAppShowsItsFormAndExits1OnOk()
    {
      // hideform: with the splash form, its thread and this form's would both draw through libgdiplus,
      // which under mono is not safe across threads and now and then crashes the launcher.
      int exit = -1;
      // The launch runs on its own thread because it blocks until the disabled app's form is
      // closed.
      var launch = new Thread(() => exit = Launch("ok", Path.Combine(Store, "disabled.json"), "hideform"));
      launch.Start();
      string window = "";
      // xdotool lists the ids of visible windows whose name matches the anchored pattern; a
      // non-empty result means the form is up.
      WaitFor(() => (window = Run("xdotool", "search --onlyvisible --name \"^Demo Game$\"")).Length > 0, 60);
      // Clicks OK (its middle, 210,100); a click that comes before the button is up is lost, so it clicks until the launch ends.
      WaitFor(() => { Run("xdotool", "mousemove --window " + window.Split('\n')[0] + " 210 100 click 1"); return launch.Join(1000); }, 60);
      // Clicking OK on the disabled app's form ends the launch with exit code 1, and the player
      // never starts.
      Assert.Equal(1, exit);
      Assert.Contains("ProgressComplete", WindowCalls);
      Assert.False(File.Exists(PlayerLog));
    }

    [Theory]
    [InlineData("start-hyperv", "", 1, "Game Player cannot start when Hyper-V is enabled", false)]
    [InlineData("start-powersaver", "", 1, "Power saving mode is enabled", false)]
    [InlineData("start-unknown", "hideform", 1, null, true)]
    [InlineData("app-backend", "", 1, "--message-box Error", false)]
    [InlineData("app-fail", "hideform", 1, null, true)]
    [InlineData("close-while-running", "", 1, null, false)]
    [InlineData("login-closed", "", 0, null, false)]
    public void PlayerFailures(string playerMode, string launchMode, int exitCode, string message, bool reported)
    {
      // LaunchExe drops an empty launch mode from the arguments.
      Assert.Equal(exitCode, Launch(playerMode, AppJson, launchMode));
      var boxes = MessageBoxes();
      // A null message means no message box may be shown; otherwise one box's command line must
      // contain the text.
      if (message == null)
        Assert.Empty(boxes);
      else
        Assert.Contains(boxes, b => b.Contains(message));
      // Error reports are collected exactly when reported is true.
      Assert.Equal(reported, WindowCalls.Contains("CollectErrorReports"));
    }

    [Fact]
    public void VideoIsReusedWhileItsSizeMatches()
    {
      string video = Path.Combine(Data, "video", "intro.mp4");
      Assert.Equal(0, Launch("ok", AppJson));
      Assert.Equal(new FileInfo(Path.Combine(Store, "files", "intro.mp4")).Length, new FileInfo(video).Length);
      Assert.Equal(0, Launch("ok", AppJson));
      // The unchanged video is kept rather than downloaded again.
      Assert.Contains("is matching to the size of file", Output);
      // Growing the store's file makes its size differ from the local copy, so the next launch
      // downloads it again.
      File.AppendAllText(Path.Combine(Store, "files", "intro.mp4"), "longer now");
      Assert.Equal(0, Launch("ok", AppJson));
      Assert.Contains("size isn't original, downloading", Output);
      Assert.Equal(new FileInfo(Path.Combine(Store, "files", "intro.mp4")).Length, new FileInfo(video).Length);
    }

    [Fact]
    public void NoPingAnswerShowsTheConnectionMessageAndLaunches()
    {
      // A copy of the installed launcher whose PingServers names a closed port.
      string copy = NewDir("launcher");
      // cp -a of the folder's "." copies its contents, attributes included, into the new folder.
      Run("cp", $"-a \"{Root}/out/Launcher/.\" \"{copy}\"");
      string config = Path.Combine(copy, "Communicator.exe.config");
      // Nothing listens on port 1 of the loopback, so the ping gets no answer.
      File.WriteAllText(config, File.ReadAllText(config).Replace("http://127.0.0.1:45080/ping", "http://127.0.0.1:1/ping"));
      Assert.Equal(0, LaunchExe(Path.Combine(copy, "Communicator.exe"), "ok", AppJson));
      Assert.Contains(MessageBoxes(), b => b.Contains("Demo Game Please enable your Internet connection."));
      Directory.Delete(copy, true);
    }

    [Fact]
    public void StatisticsReachTheServer()
    {
      Assert.Equal(0, Launch("ok", AppJson));
      // Every status line must carry this machine id, which the launcher writes.
      string hwid = File.ReadAllText(Path.Combine(Data, "hwid"));
      var lines = Statistics.Split('\n');
      foreach (var status in new[] { "CommunicatorInitialization", "DownloadApkBegin", "StartEmulator" })
        Assert.Contains(lines, l => l.StartsWith("action ") && l.Contains($"\"Status\":\"{status}\"") && l.Contains(hwid));
      // The shell COM objects can't be created under Mono: that failure is reported too.
      Assert.Contains(lines, l => l.StartsWith("exception ") && l.Contains("Can't create the shortcut"));
    }
  }
}
