/*
 * Drives launcher parts directly rather than through a full launch: the network connector and
 * player client, argument parsing and template URLs. FakePlayer plays the player's side over
 * loopback TCP, sending CRLF-ended JSON messages split into chosen writes. The tests can then
 * check that messages are reassembled whole and that the client's status follows the first answer
 * to a start command. ParseArgs is reached through reflection. ParseTemplateUrl is called on
 * CommonAppDataManager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Common.Objects;
using Common.Utils;
using Communicator.Emulator.VirtualBox;
using Communicator.Objects;
using Xunit;

namespace Launcher.Tests
{
  // The rules the launcher's jobs rest on: the player link's framing and state machine, the
  // argument parsing, template URLs and the JSON merge with its MD5 check.
  public class RuleTests
  {
    // A one-connection player on a free port: sends each chunk as one write.
    static int FakePlayer(Func<string, IEnumerable<string>> answer)
    {
      // Port 0 lets the system choose a free port, which is read back from LocalEndpoint after
      // Start.
      var listener = new TcpListener(IPAddress.Loopback, 0);
      listener.Start();
      new Thread(() =>
      {
        try
        {
          using (var client = listener.AcceptTcpClient())
          using (var reader = new StreamReader(client.GetStream()))
          {
            string line;
            // Every line the client sends is answered with the full chunk list; ReadLine returns
            // null once the client closes.
            while ((line = reader.ReadLine()) != null)
              foreach (var chunk in answer(line))
              {
                var bytes = Encoding.UTF8.GetBytes(chunk);
                client.GetStream().Write(bytes, 0, bytes.Length);
                // The pause makes it likely that each write arrives as its own read, so split
                // points land where the test put them.
                Thread.Sleep(50);
              }
          }
        }
        catch (IOException) { }
        // Only one connection is accepted; the listener stops when it ends, including after an
        // IOException from a dropped client.
        listener.Stop();
      }) { IsBackground = true }.Start();
      // The listener is already started, so a client may connect before the thread reaches
      // AcceptTcpClient.
      return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    /// <summary>
    /// The descriptions used contain no quotes or backslashes, so plain concatenation yields valid
    /// JSON.
    /// </summary>
    static string Msg(string state, string description) => "{\"State\":\"" + state + "\",\"Description\":\"" + description + "\"}\r\n";

    [Theory]
    [InlineData(new[] { "AB" }, new[] { "a1", "b22" })]
    [InlineData(new[] { "A-split", "AB" }, new[] { "a1", "a1", "b22" })]
    [InlineData(new[] { "A-cr", "AB" }, new[] { "a1", "a1", "b22" })]
    public void ReceiveHandsOnEachMessageWhole(string[] chunks, string[] expected)
    {
      // "|" marks where one write ends and the next begins. "A-split" cuts after 10 characters,
      // which is right after the quote that opens the State value. "A-cr" ends the first write on
      // the CR and sends the LF alone. Each case is followed by "AB", so a1 must arrive once whole
      // before a1 and b22.
      var parts = new Dictionary<string, string>
      {
        ["AB"] = Msg("PlayerStarted", "a1") + Msg("PlayerStopped", "b22"),
        ["A-split"] = Msg("PlayerStarted", "a1").Substring(0, 10) + "|" + Msg("PlayerStarted", "a1").Substring(10),
        ["A-cr"] = Msg("PlayerStarted", "a1").TrimEnd('\n') + "|\n",   // a read that ends with the CR
      };
      // Split turns "AB" into a single write that carries two messages, which must still be
      // reported as two.
      var sent = chunks.SelectMany(c => parts[c].Split('|')).ToList();
      int port = FakePlayer(line => sent);
      var got = new List<string>();
      var connector = new NetworkConnector();
      // The lock is needed because the handler may run on the connector's receive thread while the
      // test thread reads the list.
      connector.OnResponse += (s, r) => { lock (got) got.Add(r.Description); };
      connector.Connect("127.0.0.1", port);
      connector.Send(new ElranexPlayerCommand { Cmd = ElranexPlayerCommandTypes.StartPlayer });
      LauncherTest.WaitFor(() => { lock (got) return got.Count >= expected.Length; }, 10);
      // The extra wait catches surplus or duplicated messages that arrive after the expected count
      // was reached.
      Thread.Sleep(200);
      Assert.Equal(expected, got);
      connector.Disconnect();
    }

    [Theory]
    [InlineData("StartPlayerFailed", ClientStatus.PlayerStartingFailed, ElranexPlayerReason.UnknownError)]
    [InlineData("ApplicationStarted", ClientStatus.GeneralError, null)]
    public void PlayerClientFollowsTheStartAnswer(string state, ClientStatus expected, ElranexPlayerReason? failedReason)
    {
      // The player answers the start command with a single message. StartPlayerFailed must give
      // PlayerStartingFailed and raise the event with UnknownError. ApplicationStarted, which is
      // not a valid answer to starting the player, must give GeneralError without raising the
      // event.
      int port = FakePlayer(line => new[] { Msg(state, "d") });
      var client = new ElranexPlayerClient();
      ElranexPlayerReason? raised = null;
      client.PlayerStartingFailed += (s, e) => raised = e.Reason;
      client.Create("127.0.0.1", port);
      client.Start();
      Assert.True(client.IsPlayerStatusChangedToWithTimeout(10, expected));
      Assert.Equal(failedReason, raised);
      Assert.False(client.IsLoaded);
    }

    /// <summary>
    /// Invoke with a null target treats ParseArgs as static. The string array is wrapped in
    /// object[] so it is passed as the single argument.
    /// </summary>
    static readonly MethodInfo parseArgs = typeof(LaunchingArgs).Assembly.GetType("Communicator.Program").GetMethod("ParseArgs");

    [Fact]
    public void ParentWindowArgumentIsRead()
    {
      var args = (LaunchingArgs)parseArgs.Invoke(null, new object[] { new[] { "--parent-window=4242" } });
      Assert.Equal(4242, args.ParentWindow);
    }

    [Theory]
    [InlineData("http://h/{appId}.json?src={source}", "com.a", "http://r/x", "http://h/com.a.json?src=http%3A%2F%2Fr%2Fx")]
    [InlineData("http://h/{APPID}/{appId}", "com.a", null, "http://h/com.a/com.a")]
    [InlineData("http://h/plain.json", "com.a", "s", "http://h/plain.json")]
    public void TemplateUrlIsFilled(string template, string appId, string source, string expected)
    {
      Assert.Equal(expected, CommonAppDataManager.ParseTemplateUrl(new CommonAppData { AppId = appId, Source = source }, template));
    }
  }
}
