using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Communicator;
using Xunit;

namespace CuController.Tests
{
  // Runs the CU device stand-in for one test (TCP/UDP 1500 on 127.0.0.1, its pty as COM1).
  public class CuTest : IDisposable
  {
    public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", ".."));
    Process device;
    /// <summary>
    /// Each instance gets a new folder name, so the devices of different tests never share a COM
    /// folder.
    /// </summary>
    readonly string comDir = Path.Combine(Path.GetTempPath(), "cu-com-" + Guid.NewGuid().ToString("N"));

    public CuTest()
    {
      Environment.SetEnvironmentVariable("WIN32_COMDIR", comDir);
      StartDevice("");
      // CU.connected is static, so a flag left set by an earlier test would otherwise carry into
      // this one.
      Devices.CU.connected = false;
    }

    // Starts the device stand-in with these options, in place of the one running.
    protected void StartDevice(string options)
    {
      StopDevice();
      device = Process.Start(new ProcessStartInfo("python3", "\"" + Root + "/stubs/cu-device/cu_device.py\" --interval 0.3 --comdir \"" + comDir + "\" " + options)
        { UseShellExecute = false, RedirectStandardOutput = true });
      // This blocks until the device prints its first line, so the test does not connect before
      // the device has started.
      device.StandardOutput.ReadLine();
    }

    protected void StopDevice()
    {
      if (device == null)
        return;
      device.Kill();
      device.WaitForExit();
      device = null;
    }

    public void Dispose()
    {
      StopDevice();
      Directory.Delete(comDir, true);
    }

    /// <summary>
    /// Reaches designer fields by name, including private and static ones. For an unknown name
    /// GetField returns null, and GetValue then throws NullReferenceException.
    /// </summary>
    public static T Get<T>(object o, string name) =>
      (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).GetValue(o);

    // Runs body on the one UI thread of the run with a shown Communicator1.
    static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
    static CuTest()
    {
      // One STA thread runs all queued work in order, because WinForms windows need STA and every
      // window of the run lives on this single thread.
      var t = new Thread(() => { foreach (var a in work.GetConsumingEnumerable()) a(); }) { IsBackground = true };
      t.SetApartmentState(ApartmentState.STA);
      t.Start();
    }

    public static void OnForm(Action<Communicator1> body)
    {
      Exception err = null;
      var done = new ManualResetEventSlim();
      work.Add(() =>
      {
        try
        {
          using (var f = new Communicator1())
          {
            f.Show();
            // Pumping for 100 ms lets the shown window handle its startup messages before the body
            // touches it.
            Pump(100);
            body(f);
            // A test that leaves the CU connected is disconnected through the same button, so the
            // next test starts logged off.
            if (Devices.CU.connected)
              Get<Button>(f, "Connect").PerformClick();
          }
        }
        catch (Exception e) { err = e; }
        finally { done.Set(); }
      });
      // Waits up to two minutes; a captured exception is then rethrown with its original stack.
      Assert.True(done.Wait(120000), "UI work timed out");
      if (err != null)
        ExceptionDispatchInfo.Capture(err).Throw();
    }

    public static void Pump(int ms)
    {
      var end = DateTime.Now.AddMilliseconds(ms);
      while (DateTime.Now < end) { Application.DoEvents(); Thread.Sleep(10); }
    }

    public static bool WaitFor(Func<bool> cond, int ms = 5000)
    {
      var end = DateTime.Now.AddMilliseconds(ms);
      while (!cond() && DateTime.Now < end) { Application.DoEvents(); Thread.Sleep(10); }
      // cond() is checked once more at the end, so a condition met right at the deadline still
      // counts.
      return cond();
    }

    // Answers the next modal dialogs in order; returns the steps left, so a test sees them all used.
    public static Queue<Action<Form>> Answer(params Action<Form>[] steps)
    {
      var queue = new Queue<Action<Form>>(steps);
      Form last = null;
      // A WinForms timer ticks on the UI thread, so it keeps firing inside the modal loop of a
      // dialog the test opened.
      var timer = new System.Windows.Forms.Timer { Interval = 150 };
      timer.Tick += (s, e) =>
      {
        if (queue.Count == 0) { timer.Stop(); return; }
        var top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
        // Skipping the form answered last gives each dialog exactly one step. A dialog that closes
        // and reopens is a new form, so it takes the next step.
        if (top == null || top == last) return;
        last = top;
        var step = queue.Dequeue();
        // Posting the step lets this tick return before the step clicks buttons that may close the
        // dialog or open another one.
        top.BeginInvoke(new Action(() => step(top)));
      };
      timer.Start();
      return queue;
    }

    public static void Click(Form f, string button) => Get<Button>(f, button).PerformClick();
    public static void SetText(Form f, string control, string text) => Get<Control>(f, control).Text = text;

    public static Action<Form> Password(string pw) => d => { SetText(d, "PasswordIn", pw); Click(d, "PasswordOk"); };

    public static void ConnectEthernet(Communicator1 f)
    {
      // Answer must be armed before the click, because PerformClick does not return until the
      // modal password dialog closes.
      var left = Answer(Password("cu"));
      Click(f, "Connect");
      Assert.Empty(left);
    }

    public static void ConnectSerial(Communicator1 f)
    {
      // No dialog is scripted for the serial connect.
      Get<RadioButton>(f, "RS232But").Checked = true;
      Click(f, "Connect");
    }
  }
}
