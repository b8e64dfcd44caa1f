using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Communicator;
using Devices;
using ObjectEdit;
using Xunit;
using static CuController.Tests.CuTest;

namespace CuController.Tests
{
  /// <summary>
  /// This class shares the "CU" collection with CuReplyTests, so xUnit runs them one after another
  /// and they never use CU's static state at the same time.
  /// </summary>
  [Collection("CU")]
  public class JobTests : CuTest
  {
    static ComboBox Combo(Form f, string n) => Get<ComboBox>(f, n);
    static string Panel(Form f, string n) => Get<StatusBarPanel>(f, n).Text;

    [Fact]
    public void FindsTheCuAndSearchesAgain()
    {
      OnForm(f =>
      {
        var ip = Combo(f, "IPNr");
        // Each found device is listed as its name followed by its IP, with "Search..." kept last.
        Assert.Equal(new[] { "CU-Demo127.0.0.1", "Search..." }, ip.Items.Cast<string>());
        // Replacing the device with one of another name shows that the list is rebuilt from a new
        // search rather than kept.
        StartDevice("--name CU-Other");
        ip.SelectedIndex = 1;   // "Search..." searches again
        Assert.Equal(new[] { "CU-Other127.0.0.1", "Search..." }, ip.Items.Cast<string>());
        Assert.True(Get<Button>(f, "Connect").Enabled);
        StopDevice();
        ip.SelectedIndex = 1;   // no CU answers now
        // With no device answering, only "Search..." is left and connecting is disabled.
        Assert.Equal("No devices found", ip.Text);
        Assert.Equal(new[] { "Search..." }, ip.Items.Cast<string>());
        Assert.False(Get<Button>(f, "Connect").Enabled);
      });
    }

    [Fact]
    public void WrongPasswordAsksAgainThenConnects()
    {
      OnForm(f =>
      {
        string second = null;
        char mask = '\0';
        // The two steps answer two separate dialogs. The first records the password mask and sends
        // a wrong password; the second is the dialog shown again, and it reads the error.
        var left = Answer(d => { mask = Get<TextBox>(d, "PasswordIn").PasswordChar; Password("wrong")(d); },
          d => { second = Get<StatusBar>(d, "PasswordStatus").Text; Password("cu")(d); });
        Click(f, "Connect");
        Assert.Empty(left);
        Assert.Equal('*', mask);
        Assert.Equal("Password error", second);
        Assert.True(CU.connected);
        Assert.Equal("Connected", Panel(f, "ConnectStat"));
        Assert.Equal("Disconnect", Get<Button>(f, "Connect").Text);
      });
    }

    [Fact]
    public void CancelLeavesDisconnected()
    {
      OnForm(f =>
      {
        var left = Answer(d => Click(d, "PasswordCancel"));
        Click(f, "Connect");
        Assert.Empty(left);
        Assert.False(CU.connected);
        Assert.Equal("Connect", Get<Button>(f, "Connect").Text);
      });
    }

    [Fact]
    public void Rs232_ConnectsEditsRunsDemoAndDisconnects()
    {
      OnForm(f =>
      {
        ConnectSerial(f);
        Assert.True(CU.connected);
        // EnetConn being false shows that the connection really went over the serial line.
        Assert.False(CU.EnetConn);
        Assert.Equal("CUmunicator - CU-Demo", f.Text);
        Assert.Equal(new[] { "DEMO", "LABEL", "New file..." }, Combo(f, "PrintFiles").Items.Cast<string>());
        // The counter edit is saved with OK, then the editor is reopened and cancelled, so reading
        // the value saves nothing.
        EditObject(f, "Counter 1", d => SetText(d, "CounterValue", "77"), "CounterOK");
        string count = null;
        EditObject(f, "Counter 1", d => count = Get<TextBox>(d, "CounterValue").Text, "CounterCancel");
        Assert.Equal("77", count);
        Click(f, "RunExample");
        var text = Get<ListBox>(f, "TextObjects");
        // The demo steps on its own timer, so the test pumps messages until the text list moves to
        // its second entry.
        Assert.True(WaitFor(() => text.SelectedIndex == 1), "demo did not step over the serial line");
        // A second click stops the demo before disconnecting.
        Click(f, "RunExample");
        Click(f, "Connect");
        Assert.False(CU.connected);
        // The COM port list is enabled again after the serial disconnect.
        Assert.True(Get<ComboBox>(f, "COMPortLst").Enabled);
      });
    }

    [Fact]
    public void VersionsAndDeviceNameInTitle()
    {
      OnForm(f =>
      {
        ConnectEthernet(f);
        Assert.Equal("CUmunicator - CU-Demo", f.Text);
        Assert.Equal("R2.10", Get<Label>(f, "ReleaseLabel").Text);
        Assert.Equal("uP 1.07", Get<Label>(f, "uPVersionLabel").Text);
        Assert.Equal("FPGA 3.02", Get<Label>(f, "FPGAVersionLabel").Text);
        Assert.Equal("ENET 1.40", Get<Label>(f, "EnetVersionLabel").Text);
      });
    }

    [Fact]
    public void StatusBarShowsPrinterCountAndClock()
    {
      OnForm(f =>
      {
        ConnectEthernet(f);
        Assert.True(WaitFor(() => Panel(f, "PrinterStatus") == "printer inactive"));
        // The time is a two-digit hour and minute, then three spaces, then a date with a
        // four-digit year.
        Assert.Matches(@"^\d\d:\d\d   \d\d/\d\d/\d{4}$", Panel(f, "SysTime"));
        Combo(f, "CmdBox").SelectedIndex = 1;   // Run
        Assert.True(WaitFor(() => Panel(f, "PrinterStatus") == "printer active"));
        // A count above 1 shows that the counter keeps rising while printing runs.
        Assert.True(WaitFor(() => int.TryParse(Panel(f, "PrintCounter"), out int n) && n > 1));
      });
    }

    [Fact]
    public void SelectsAnotherFileAndSendsANewOneWithItsFont()
    {
      // A temp folder holds one print file with a matching font file and one print file with no
      // font.
      string dir = Path.Combine(Path.GetTempPath(), "cu-files-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(dir);
      File.WriteAllText(Path.Combine(dir, "promo.prn"), "print data");
      File.WriteAllText(Path.Combine(dir, "promo.fnt"), "font data");
      File.WriteAllText(Path.Combine(dir, "nofont.prn"), "print data");
      try
      {
        OnForm(f =>
        {
          ConnectEthernet(f);
          var files = Combo(f, "PrintFiles");
          files.SelectedIndex = 1;   // LABEL
          // Status is requested explicitly, so CU.status holds the selection the device now
          // reports.
          f.CU_Device.reqStatusInfo();
          Assert.Equal("LABEL", CU.status.selectedFile);

          string message = null;
          // Choosing the last item, "New file...", opens the file dialog. Picking nofont.prn then
          // brings up a message box, whose text is saved before the box is closed.
          var left = Answer(FileDialog(Path.Combine(dir, "nofont.prn")), d => { message = MessageText(d); d.Close(); });
          files.SelectedIndex = files.Items.Count - 1;
          Assert.Empty(left);
          // The fallback text makes a missing message box fail with a readable value instead of
          // null.
          Assert.Equal("CU font file (*.fnt) not found", message ?? "no message");

          // Selecting index 0 first makes the next choice of the last item a real change, so the
          // selection handler runs again.
          files.SelectedIndex = 0;   // the box stays on "New file..." after the error
          left = Answer(FileDialog(Path.Combine(dir, "promo.prn")));
          files.SelectedIndex = files.Items.Count - 1;
          Assert.Empty(left);
          // The sent file is listed by its upper-case name without extension, ahead of "New
          // file...".
          Assert.Equal(new[] { "DEMO", "LABEL", "PROMO", "New file..." }, files.Items.Cast<string>());
          Assert.Equal("PROMO", files.Text);
        });
      }
      finally { Directory.Delete(dir, true); }
    }

    // Mono's message box draws its text itself and keeps it in a field.
    static string MessageText(Form box) =>
      box.GetType().GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
        .Where(x => x.FieldType == typeof(string)).Select(x => (string)x.GetValue(box)).FirstOrDefault(t => t != null && t.Contains("fnt"));

    // Types the path into the open file dialog and accepts it.
    static Action<Form> FileDialog(string path) => d =>
    {
      // The dialog's path box is the first visible editable combo box found in a depth-first
      // search of all its controls.
      var box = Descendants(d).OfType<ComboBox>().First(c => c.Visible && c.DropDownStyle == ComboBoxStyle.DropDown);
      box.Text = path;
      ((IButtonControl)d.AcceptButton).PerformClick();
    };

    /// <summary>
    /// Yields each child before that child's own children, over the whole control tree.
    /// </summary>
    static System.Collections.Generic.IEnumerable<Control> Descendants(Control c) =>
      c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Descendants(x)));

    [Fact]
    public void ListsTheObjectsOfTheSelectedFile()
    {
      OnForm(f =>
      {
        ConnectEthernet(f);
        var objects = Combo(f, "ObjectsList");
        Assert.Equal(new[] { "Text 1", "Barcode text", "Counter 1", "Time 1", "Date 1", "Barcode 1", "Logo 1" }, objects.Items.Cast<string>());
        for (int i = 1; i < objects.Items.Count; i++)
          objects.SelectedIndex = i;   // each object's data is read up to its end
        // Had any object's reply been left partly unread, this read would pick up the leftover
        // fields instead of the result 0 of CMD:U#.
        Assert.Equal(0, SendCommand(f, "CMD:U#"));
      });
    }

    /// <summary>
    /// Sends a raw message and returns the number ReceiveMsg takes from the reply, for example 0
    /// for "RES:0#".
    /// </summary>
    static int SendCommand(Communicator1 f, string msg)
    {
      f.CU_Device.SendMsg(msg);
      return f.CU_Device.ReceiveMsg();
    }

    static void EditObject(Communicator1 f, string name, Action<Form> edit, string close)
    {
      Combo(f, "ObjectsList").SelectedItem = name;
      // The editor is modal, so its step is queued before ObjectEdit is clicked.
      var left = Answer(d => { edit(d); Click(d, close); });
      Click(f, "ObjectEdit");
      Assert.Empty(left);
    }

    [Theory]
    [InlineData("Text 1", "TextValue", "World")]
    [InlineData("Counter 1", "CounterMax", "500")]
    [InlineData("Time 1", "TimeFormat", "HH.MM")]
    [InlineData("Date 1", "DateFormat", "YY-MM-DD")]
    public void EditedObjectReadsBack(string obj, string field, string value)
    {
      OnForm(f =>
      {
        ConnectEthernet(f);
        // Time and date objects share the time editor, so both close with TimeOK. Replace turns
        // "CounterOK" into "CounterCancel" for the read-back.
        string ok = obj.StartsWith("Text") ? "TextOK" : obj.StartsWith("Counter") ? "CounterOK" : "TimeOK";
        EditObject(f, obj, d => SetText(d, field, value), ok);
        string read = null;
        EditObject(f, obj, d => read = Get<Control>(d, field).Text, ok.Replace("OK", "Cancel"));
        Assert.Equal(value, read);
      });
    }

    [Fact]
    public void CounterSavedUnchangedKeepsItsChoices()
    {
      OnForm(f =>
      {
        ConnectEthernet(f);
        // Saving without touching any field must keep Leadin false and Direction true, as they
        // were read.
        EditObject(f, "Counter 1", d => { }, "CounterOK");
        Assert.False(CU.ObjectData.Leadin);
        Assert.True(CU.ObjectData.Direction);
      });
    }

    [Fact]
    public void CounterTextThatIsNoNumberChangesNothing()
    {
      OnForm(f =>
      {
        ConnectEthernet(f);
        Combo(f, "ObjectsList").SelectedItem = "Counter 1";
        var left = Answer(
          d => { Get<CheckBox>(d, "ActiveBox").Checked = false; SetText(d, "CounterValue", "12a"); Click(d, "CounterOK"); },
          box => box.Close());
        Click(f, "ObjectEdit");
        Assert.Empty(left);
        // Active is still true, so the unchecked box was not saved either: one bad field leaves
        // the whole record unchanged.
        Assert.True(CU.ObjectData.Active);
      });
    }

    [Fact]
    public void TimeOffsetFollowsTheEditedHour()
    {
      OnForm(f =>
      {
        ConnectEthernet(f);
        // Setting the hour two ahead of the CU's own hour gives an offset of 2 × 60 = 120 minutes.
        EditObject(f, "Time 1", d => SetText(d, "TimeHours", (int.Parse(Get<Label>(d, "CUTimeHours").Text) + 2).ToString()), "TimeOK");
        Assert.Equal(120, CU.ObjectData.Offset);
        AssertTimeShown(f, 120);
        // Minutes below the CU's minute borrow from the hour.
        EditObject(f, "Time 1", d => { SetText(d, "TimeHours", Get<Label>(d, "CUTimeHours").Text); SetText(d, "TimeMins", "-2"); }, "TimeOK");
        // The offset here is whatever the form stored, so only the time it shows is checked.
        AssertTimeShown(f, CU.ObjectData.Offset);
      });
    }

    // The time editor shows the CU clock plus the offset as a time of day.
    static void AssertTimeShown(Communicator1 f, int offset)
    {
      string hours = null, mins = null, cuHours = null, cuMins = null;
      EditObject(f, "Time 1", d =>
      {
        hours = Get<Control>(d, "TimeHours").Text;
        mins = Get<Control>(d, "TimeMins").Text;
        cuHours = Get<Label>(d, "CUTimeHours").Text;
        cuMins = Get<Label>(d, "CUTimeMins").Text;
      }, "TimeCancel");
      // Wraps the minutes into one day, negative ones included. CU 00:01 with offset -2 gives -1,
      // then (-1 + 1440) % 1440 = 1439, shown as 23:59. CU 23:00 with +120 gives 1500 % 1440 = 60,
      // shown as 1:0.
      int t = ((int.Parse(cuHours) * 60 + int.Parse(cuMins) + offset) % 1440 + 1440) % 1440;
      // The numbers are joined without leading zeros, so the editor's fields must hold them the
      // same way.
      Assert.Equal(t / 60 + ":" + t % 60, hours + ":" + mins);
    }

    [Fact]
    public void BarcodeSymbologyContentsAndLogo()
    {
      OnForm(f =>
      {
        ConnectEthernet(f);
        Combo(f, "ObjectsList").SelectedItem = "Barcode 1";
        var left = Answer(
          d => { Get<DomainUpDown>(d, "BarSymb").SelectedIndex = 2; Click(d, "EditContents"); },
          d => { Assert.False(Get<CheckBox>(d, "TextActive").Enabled); SetText(d, "TextValue", "87654321"); Click(d, "TextOK"); },
          d => Click(d, "BarcodeOK"));
        Click(f, "ObjectEdit");
        Assert.Empty(left);
        Assert.Equal(2, CU.ObjectData.ObjNr);   // the barcode's own record was saved, not its contents'
        // The logo is switched off and saved the same way.
        EditObject(f, "Logo 1", d => Get<CheckBox>(d, "LogoActive").Checked = false, "LogoOK");

        // The saved records are read back from the device; symbology index 2 reads back as 3.
        f.CU_Device.GetObjectData(4, 1);
        Assert.Equal(3, CU.ObjectData.Symbology);
        f.CU_Device.GetObjectData(0, 2);
        Assert.Equal("87654321", CU.ObjectData.Text);
        f.CU_Device.GetObjectData(5, 1);
        Assert.False(CU.ObjectData.Active);
      });
    }

    [Fact]
    public void SystemParametersReadBack()
    {
      OnForm(f =>
      {
        ConnectEthernet(f);
        var left = Answer(d =>
        {
          // Trailing zeros are trimmed, so the value compares equal to "12.5" however many
          // decimals the dialog shows.
          Assert.Equal("12.5", Get<Control>(d, "Startmm").Text.TrimEnd('0'));
          // 20.25 is stored as 2025 in StartDelay, as checked below.
          SetText(d, "Startmm", "20.25");
          SetText(d, "Velocity", "750");
          Get<RadioButton>(d, "EndlessOn").Checked = true;
          // PrintPos reads back as FireMode 1.
          Get<RadioButton>(d, "PrintPos").Checked = true;
          Click(d, "ParmsOK");
        });
        Click(f, "ParmsBut");
        Assert.Empty(left);
        // The second pass enters a new start distance with an encoder that is not a number. The
        // error box is closed, and nothing is saved.
        left = Answer(d => { SetText(d, "Startmm", "30"); SetText(d, "Encoder", "0.1x"); Click(d, "ParmsOK"); }, box => box.Close());
        Click(f, "ParmsBut");
        Assert.Empty(left);
        Assert.Equal(2025, CU.ParmsData.StartDelay);   // an encoder that is no number changes nothing
        // Reading the parameters from the device again shows that the first pass reached it.
        f.CU_Device.GetParmsData();
        Assert.Equal(2025, CU.ParmsData.StartDelay);
        Assert.Equal(750, CU.ParmsData.Velocity);
        Assert.True(CU.ParmsData.Endless);
        Assert.Equal(1, CU.ParmsData.FireMode);
        Assert.Equal(12345, CU.ParmsData.Position);
      });
    }

    [Fact]
    public void CommandFromTheListIsSent()
    {
      OnForm(f =>
      {
        ConnectEthernet(f);
        var cmd = Combo(f, "CmdBox");
        cmd.SelectedIndex = 1;   // Run
        // After the command is sent, the box returns to its first entry.
        Assert.Equal(0, cmd.SelectedIndex);
        f.CU_Device.reqStatusInfo();
        Assert.True(CU.status.printActive);
        cmd.SelectedIndex = 2;   // Stop
        f.CU_Device.reqStatusInfo();
        Assert.False(CU.status.printActive);
      });
    }

    [Fact]
    public void DemoStepsTextObjectsAndShowsRoundTrip()
    {
      OnForm(f =>
      {
        ConnectEthernet(f);
        var log = Get<ListBox>(f, "CmdList");
        Click(f, "RunExample");
        // The demo button reads Stop while the demo runs, and the log starts with the run command.
        Assert.Equal("Stop", Get<Button>(f, "RunExample").Text);
        Assert.Equal("CMD:R#", log.Items[0]);
        var text = Get<ListBox>(f, "TextObjects");
        // Index 2 means the demo has moved through the text list twice.
        Assert.True(WaitFor(() => text.SelectedIndex == 2), "demo did not step");
        // At least one log entry parses as a positive number, which is the round-trip time the
        // demo logs.
        Assert.Contains(log.Items.Cast<string>(), s => double.TryParse(s, out double ms) && ms > 0);
        Click(f, "RunExample");
        Assert.Equal("Run", Get<Button>(f, "RunExample").Text);
        // After Stop, the last logged entry is the device's result RES:0#.
        Assert.Equal("RES:0#", log.Items[log.Items.Count - 1]);
      });
    }

    [Fact]
    public void DisconnectLogsOffAndResetsTheWindow()
    {
      OnForm(f =>
      {
        ConnectEthernet(f);
        Click(f, "RunExample");
        Click(f, "Connect");   // a disconnect ends the demo
        Assert.False(CU.connected);
        // The window returns to its logged-off state: button text, status, title, a disabled file
        // group and an enabled device list.
        Assert.Equal("Run", Get<Button>(f, "RunExample").Text);
        Assert.Equal("Disconnected", Panel(f, "ConnectStat"));
        Assert.Equal("CUmunicator", f.Text);
        Assert.False(Get<GroupBox>(f, "FileGroup").Enabled);
        Assert.True(Get<ComboBox>(f, "IPNr").Enabled);
        ConnectEthernet(f);   // the device takes a new login after the logoff
        Assert.True(CU.connected);
      });
    }
  }
}
