/*
 * Checks how the launcher builds an app's JSON document from a local file and the server's copy,
 * and how it reacts to a changed MD5, an APK that cannot be downloaded and an unusable package
 * name. Each test writes its input files under Store or AppFolder and runs Launch. It then checks
 * the exit code, Output, and the files or logs the run left behind.
 */
using System.IO;
using Xunit;

namespace Launcher.Tests
{
  // The app JSON rules: local and server documents merged (server first), and an APK whose MD5
  // changed on the server fetched again.
  public class MergeTests : LauncherTest
  {
    /// <summary>
    /// Every local document points its UrlJson here. The third test edits
    /// Store/api30/getAppJson/en/com.example.demo.json to change what this URL returns, so that
    /// file is the served document.
    /// </summary>
    const string ServerJson = "http://127.0.0.1:45080/api30/getAppJson/en/com.example.demo.json";

    [Fact]
    public void ServerValuesWinAndLocalOnesFillTheGaps()
    {
      string local = Path.Combine(Store, "local.json");
      // AppName is set both locally and on the server, GoogleAnalyticsId only locally, and ApkUrl
      // only on the server. The saved file must therefore hold the server's AppName, the local
      // analytics id and the server's ApkUrl.
      File.WriteAllText(local, "{\"UrlJson\":\"" + ServerJson + "\",\"ApkPackageName\":\"com.example.demo\",\"AppName\":\"Local Name\",\"GoogleAnalyticsId\":\"UA-local\"}");
      Assert.Equal(0, Launch("ok", local, "hideform"));
      // The merged result is saved in AppFolder under the ApkPackageName plus ".json".
      string saved = File.ReadAllText(Path.Combine(AppFolder, "com.example.demo.json"));
      Assert.Contains("\"AppName\":\"Demo Game\"", saved);
      Assert.Contains("\"GoogleAnalyticsId\":\"UA-local\"", saved);
      Assert.Contains("\"ApkUrl\":\"http://127.0.0.1:45080/files/com.example.demo.apk\"", saved);
    }

    [Fact]
    public void ApkIsFetchedAgainWhenTheServerMd5Differs()
    {
      Directory.CreateDirectory(AppFolder);
      // "0123" is too short to be a 32-digit MD5 hex string, so it cannot match the server's hash
      // and a fresh download is forced.
      File.WriteAllText(Path.Combine(AppFolder, "com.example.demo.json"),
        "{\"UrlJson\":\"" + ServerJson + "\",\"ApkPackageName\":\"com.example.demo\",\"MD5Hash\":\"0123\",\"ApkUrl\":\"http://127.0.0.1:45080/files/com.example.demo.apk\"}");
      // These few bytes differ in length from the served APK, so the length check below shows the
      // file was replaced.
      File.WriteAllText(Path.Combine(AppFolder, "com.example.demo.apk"), "old build");
      Assert.Equal(0, Launch("ok", "web=com.example.demo", "hideform"));
      Assert.Contains("Another MD5 hash on server", Output);
      Assert.Equal(new FileInfo(Path.Combine(Store, "files", "com.example.demo.apk")).Length, new FileInfo(Path.Combine(AppFolder, "com.example.demo.apk")).Length);
    }

    [Fact]
    public void ApkThePlayerCannotFindEndsInExit1WithTheErrorReported()
    {
      // Points the served ApkUrl at a file the server does not have. The run must then fail with
      // exit 1, report the download error, log StartApplicationFailed and ask for error reports.
      File.WriteAllText(Path.Combine(Store, "api30/getAppJson/en/com.example.demo.json"),
        File.ReadAllText(Path.Combine(Store, "api30/getAppJson/en/com.example.demo.json")).Replace("files/com.example.demo.apk", "files/missing.apk"));
      Assert.Equal(1, Launch("ok", Path.Combine(Store, "app.json"), "hideform"));
      Assert.Contains("Can't download 'http://127.0.0.1:45080/files/missing.apk'", Output);
      Assert.Contains("StartApplicationFailed", File.ReadAllText(PlayerLog));
      Assert.Contains("CollectErrorReports", WindowCalls);
    }

    [Fact]
    public void PackageNameThatIsNoFolderNameIsRefused()
    {
      Directory.CreateDirectory(Path.Combine(Store, "api30/getAppJson/en"));
      // "../bad" contains a parent-directory segment, so as a folder name it would point outside
      // the apps folder.
      File.WriteAllText(Path.Combine(Store, "api30/getAppJson/en/bad.json"), "{\"UrlJson\":\"http://127.0.0.1:45080/api30/getAppJson/en/bad.json\",\"ApkPackageName\":\"../bad\",\"ApkUrl\":\"http://127.0.0.1:45080/files/com.example.demo.apk\"}");
      Assert.Equal(1, Launch("ok", "web=bad", "hideform"));
      Assert.Contains("Package name '../bad' is not a valid folder name.", Output);
      // No player log means the run stopped before the player was started.
      Assert.False(File.Exists(PlayerLog));
    }
  }
}
