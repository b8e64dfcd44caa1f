/*
 * Drives Devices.CU against a loopback TCP peer that reads the login, writes one fixed reply and
 * then stays silent. ConnectTo sets up that peer and connects to it. Each test then reads with
 * ReceiveMsg, ReadNextMsg or GetObjectData and checks both the return values and the static fields
 * CU.rcv, CU.LastEndChar and CU.ObjectData. The last two tests check that Connect returns -1 when
 * nothing listens on the TCP port and when the serial port has no line.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Devices;
using Xunit;

namespace CuController.Tests
{
  // Devices.CU against a scripted TCP peer: how replies are split and what a missing reply gives.
  [Collection("CU")]
  public class CuReplyTests
  {
    // Connects a CU to a peer that sends `reply` once it has read the login.
    static CU ConnectTo(string reply, out TcpListener listener)
    {
      // Port 0 lets the system pick a free port, which is read back from LocalEndpoint below.
      var l = new TcpListener(IPAddress.Loopback, 0);
      l.Start();
      listener = l;
      new Thread(() =>
      {
        var c = l.AcceptTcpClient();
        // The peer reads once for the login before writing, so the reply is sent only after
        // Connect has logged in.
        c.GetStream().Read(new byte[256], 0, 256);
        var b = Encoding.UTF8.GetBytes(reply);
        c.GetStream().Write(b, 0, b.Length);
        // The socket stays open for five seconds after the reply, so the peer does not close it
        // while the test is still reading.
        Thread.Sleep(5000);
        c.Close();
      }) { IsBackground = true }.Start();
      var cu = new CU();
      // Connect returns 0 even when the peer never answers the login, as the empty-reply case
      // shows, so the scripted reply is what the test's first read gets.
      Assert.Equal(0, cu.Connect(true, "127.0.0.1", ((IPEndPoint)l.LocalEndpoint).Port, "pw"));
      return cu;
    }

    [Theory]
    [InlineData("RES:10#", 10, "RES:10#")]
    [InlineData("U;1;5;RES:0#", 0, "U;1;5;RES:0#")]
    [InlineData("", -1, "")]
    public void ReceiveMsgKeepsTheReplyAndReturnsItsResult(string reply, int result, string rcv)
    {
      var cu = ConnectTo(reply, out var l);
      // For example, "RES:10#" gives 10, while no reply at all gives -1 and leaves CU.rcv empty.
      Assert.Equal(result, cu.ReceiveMsg());
      Assert.Equal(rcv, CU.rcv);
      cu.Disconnect();
      l.Stop();
    }

    [Fact]
    public void ReadNextMsgSplitsFieldsAndKeepsTheEndChar()
    {
      var cu = ConnectTo("FD;DEMO#RES:0#", out var l);
      Assert.Equal("FD", cu.ReadNextMsg());
      Assert.Equal(';', CU.LastEndChar);
      Assert.Equal("DEMO", cu.ReadNextMsg());
      Assert.Equal('#', CU.LastEndChar);
      Assert.Equal("RES:0", cu.ReadNextMsg());
      Assert.Equal("RES:-1", cu.ReadNextMsg());   // nothing more: ends any reading loop
      Assert.Equal('#', CU.LastEndChar);
      cu.Disconnect();
      l.Stop();
    }

    [Fact]
    public void ObjectDataValueMayHoldSeveralFields()
    {
      var cu = ConnectTo("OD;Active;1#OD;Text;a;b#OD;Count;42#RES:0#", out var l);
      cu.GetObjectData(0, 1);
      Assert.True(CU.ObjectData.Active);
      Assert.Equal("a;b", CU.ObjectData.Text);
      Assert.Equal(42, CU.ObjectData.Count);
      cu.Disconnect();
      l.Stop();
    }

    [Fact]
    public void ConnectFailsWhenNothingListens()
    {
      var l = new TcpListener(IPAddress.Loopback, 0);
      l.Start();
      int port = ((IPEndPoint)l.LocalEndpoint).Port;
      l.Stop();
      Assert.Equal(-1, new CU().Connect(true, "127.0.0.1", port, "pw"));
    }

    [Fact]
    public void SerialConnectFailsForAPortWithNoLine()
    {
      // The variable stays set for later tests in this process; CuTest's constructor sets its own
      // folder again before each UI test.
      Environment.SetEnvironmentVariable("WIN32_COMDIR", "/nonexistent");
      Assert.Equal(-1, new CU().Connect(false, "", 3, ""));
    }
  }
}
