/*
 * Hosts one launcher test. Each instance creates fresh store, data and player folders, starts the
 * Python game store with its demo app and the Mono progress window stub, and waits until both
 * report they are up. Launch and LaunchExe run the launcher under Mono through /bin/sh, send its
 * output to a log file, and pass the player mode and log path through the environment. They return
 * the exit code and put the log in Output. A random run mark in that environment lets MessageBoxes
 * and KillMessageBoxes find, through /proc, only the message box processes this instance's
 * launches started.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Launcher.Tests
{
  // Starts the launcher's stand-ins for one test: the game store / file / statistics / ping server
  // (demo app in a fresh folder, port 45080 as App.config names) and the progress window (9090).
  // Each launch runs out/Launcher/Communicator.exe as a process, the way the README starts it.
  public class LauncherTest : IDisposable
  {
    public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", ".."));
    public readonly string Store = NewDir("store");
    public readonly string Data = NewDir("data");
    readonly string runMark = Guid.NewGuid().ToString("N");
    readonly Process store, window;
    /// <summary>
    /// This buffer is filled from the window's output events on another thread, so every read and
    /// write takes its lock.
    /// </summary>
    readonly StringBuilder windowOut = new StringBuilder();

    public LauncherTest()
    {
      store = Start("python3", $"\"{Root}/stubs/gamestore/gamestore.py\" 45080 \"{Store}\" --demo", null);
      // Waits up to 20 seconds for a line starting with "serving". If the store exits, ReadLine
      // returns null and the wait simply continues until the timeout.
      WaitFor(() => store.StandardOutput.ReadLine()?.StartsWith("serving") == true, 20);
      window = Start("mono", $"\"{Root}/out/stubs/progress-window/ProgressWindow.exe\" 9090", s => { lock (windowOut) windowOut.AppendLine(s); });
      WaitFor(() => WindowCalls.Contains("listening"), 20);
    }

    public void Dispose()
    {
      foreach (var p in new[] { store, window })
      {
        try { p.Kill(); p.WaitForExit(); } catch (InvalidOperationException) { }
      }
      KillMessageBoxes();
    }

    public string WindowCalls { get { lock (windowOut) return windowOut.ToString(); } }
    public string Statistics => File.Exists(Path.Combine(Store, "statistics.log")) ? File.ReadAllText(Path.Combine(Store, "statistics.log")) : "";
    public string AppFolder => Path.Combine(Data, "com.example.demo");
    public string PlayerLog = Path.Combine(NewDir("player"), "mobiplayer.log");

    // Runs the launcher with args (and --localAppDataPath=Data); returns its exit code, its log in Output.
    public int Launch(string playerMode, params string[] args) => LaunchExe(Path.Combine(Root, "out/Launcher/Communicator.exe"), playerMode, args);

    public string Output = "";

    public int LaunchExe(string exe, string playerMode, params string[] args)
    {
      string log = Path.Combine(Data, "launcher-" + Guid.NewGuid().ToString("N") + ".log");
      // Empty arguments are dropped, so a test can pass "" for no mode. Every word is
      // single-quoted for the shell.
      string line = string.Join(" ", new[] { exe }.Concat(args.Where(a => a.Length > 0)).Concat(new[] { "--localAppDataPath=" + Data }).Select(Quote));
      // exec makes the started process mono itself, so Kill and ExitCode refer to the launcher
      // rather than to the shell.
      var info = new ProcessStartInfo("/bin/sh", $"-c {Quote($"exec mono {line} > {Quote(log)} 2>&1")}") { UseShellExecute = false, WorkingDirectory = Root };
      info.EnvironmentVariables["MONO_CONFIG"] = Path.Combine(Root, "out/stubs/mono-config");
      // MONO_IOMAP=all lets Mono resolve Windows-style paths case-insensitively and with
      // backslashes.
      info.EnvironmentVariables["MONO_IOMAP"] = "all";
      info.EnvironmentVariables["MOBIPLAYER_MODE"] = playerMode;
      info.EnvironmentVariables["MOBIPLAYER_LOG"] = PlayerLog;
      // Child processes inherit this mark, which is how OwnMessageBoxes tells this test's boxes
      // apart.
      info.EnvironmentVariables["LAUNCHER_TEST_RUN"] = runMark;
      using (var p = Process.Start(info))
      {
        // After two minutes the launcher is killed, and its log becomes the exception text.
        if (!p.WaitForExit(120000))
        {
          p.Kill();
          throw new TimeoutException("The launcher did not exit: " + File.ReadAllText(log));
        }
        Thread.Sleep(300);
        Output = File.ReadAllText(log);
        return p.ExitCode;
      }
    }

    // Command lines of the message box processes this test's launches started.
    public List<string> MessageBoxes() => OwnMessageBoxes().Values.ToList();

    public void KillMessageBoxes()
    {
      foreach (int pid in OwnMessageBoxes().Keys)
      {
        try { Process.GetProcessById(pid).Kill(); } catch (Exception) { }
      }
    }

    Dictionary<int, string> OwnMessageBoxes()
    {
      var found = new Dictionary<int, string>();
      foreach (var dir in Directory.GetDirectories("/proc"))
      {
        // Processes that exit during the scan, or whose files cannot be read, are skipped by the
        // catch.
        try
        {
          // cmdline separates arguments with NUL bytes; they are joined with spaces for matching.
          string cmdline = File.ReadAllText(dir + "/cmdline").Replace('\0', ' ');
          if (cmdline.Contains("--message-box") && File.ReadAllText(dir + "/environ").Contains("LAUNCHER_TEST_RUN=" + runMark))
            found[int.Parse(Path.GetFileName(dir))] = cmdline;
        }
        catch (Exception) { }
      }
      return found;
    }

    public static string Run(string file, string args)
    {
      using (var p = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true }))
      {
        // Reading all output before waiting keeps a full pipe from blocking the child.
        string output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return output.Trim();
      }
    }

    public static void WaitFor(Func<bool> condition, int seconds)
    {
      var end = DateTime.Now.AddSeconds(seconds);
      while (!condition())
      {
        // Once the time is up, the test fails through an assertion rather than a false return.
        Assert.True(DateTime.Now < end, "timed out");
        Thread.Sleep(100);
      }
    }

    public static string NewDir(string name)
    {
      string dir = Path.Combine(Path.GetTempPath(), "launcher-test-" + name + "-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(dir);
      return dir;
    }

    /// <summary>
    /// POSIX single quoting: it's becomes 'it'\''s'.
    /// </summary>
    static string Quote(string s) => "'" + s.Replace("'", "'\\''") + "'";

    static Process Start(string file, string args, Action<string> onLine)
    {
      var p = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = Root });
      if (onLine != null)
      {
        // Lines arrive on a thread-pool thread; the null Data sent at the end of the stream is
        // skipped.
        p.OutputDataReceived += (s, e) => { if (e.Data != null) onLine(e.Data); };
        p.BeginOutputReadLine();
      }
      return p;
    }
  }
}
