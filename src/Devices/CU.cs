// The CU device as the Communicator1 form and the object editors see it: discovery over UDP,
// a session over TCP (Ethernet) or a serial line (RS232, through the kernel32 calls Module1
// declares), and the messages both sides exchange: text ended by '#', fields split by ';',
// every reply closed by a "RES:<n>" field.
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Devices
{
  /// <summary>
  /// Device state is kept in static fields, so the results of any instance's requests are visible
  /// through the class. The connection itself (tcp, stream, com) belongs to each instance.
  /// </summary>
  public class CU
  {
    public struct VersionInfo
    {
      public string release;
      public string uPVersion;
      public string FPGAVersion;
      public string enetVersion;
    }

    public struct SysTimeInfo
    {
      public int minute;
      public int hour;
      public int day;
      public int month;
      public int year;
      public string time;
      public string date;
    }

    public struct StatusInfo
    {
      public string selectedFile;
      public bool printActive;
      public int printCount;
      public SysTimeInfo sysTime;
    }

    public struct ObjectInfo
    {
      public bool Active;
      public bool Barcode;
      public bool Direction;
      public bool Leadin;
      public string Text;
      public string Format;
      public int Offset;
      public int HourOffset;
      public int Count;
      public int Max;
      public int Min;
      public int Decimals;
      public int Repeat;
      public int ObjType;
      public int ObjNr;
      public int Symbology;
    }

    public struct ParmsInfo
    {
      public int StartDelay;
      public int FireMode;
      public int Position;
      public int Velocity;
      public bool Edge;
      public bool Direction;
      public bool Endless;
    }

    public class CUInfo
    {
      public string Name;
      public string IP;
    }

    public class CUList
    {
      /// <summary>
      /// There are MaxCUs fixed slots. SearchCUs overwrites only the first FoundCUs of them and
      /// leaves later slots as they were.
      /// </summary>
      public CUInfo[] CUDevice = new CUInfo[MaxCUs];
    }

    public const int MaxCUs = 16;
    public const int SearchPort = 1500;      // UDP port the CUs answer discovery on
    public const int ReplyTimeout = 3000;    // ms to wait for a reply
    /// <summary>
    /// ReadNextMsg returns this when no byte arrives. Its RES prefix ends the loops in ReadFields
    /// and ReadEntries, and Result turns it into -1.
    /// </summary>
    const string NoReply = "RES:-1";

    public static bool connected;
    public static bool EnetConn;
    public static int FoundCUs;
    public static string DeviceName;
    /// <summary>
    /// Holds the text of the last reply read through ReadFields, with each field followed by the
    /// delimiter that ended it.
    /// </summary>
    public static string rcv;
    /// <summary>
    /// The delimiter (';' or '#') that ended the field ReadNextMsg last returned; it is '#' after a
    /// failed read.
    /// </summary>
    public static char LastEndChar;
    public static VersionInfo version;
    public static StatusInfo status;
    public static ObjectInfo ObjectData;
    public static ParmsInfo ParmsData;

    public CUList CUCon = new CUList();
    TcpClient tcp;
    NetworkStream stream;
    IntPtr com = new IntPtr(-1);
    /// <summary>
    /// ReadNextMsg sets this when a read fails, and ReadFields clears it at its start.
    /// </summary>
    bool timedOut;

    /// <summary>
    /// Asks the address of the CUSearchAddress setting for CUs and lists those answering.
    /// </summary>
    public void SearchCUs()
    {
      FoundCUs = 0;
      var to = new IPEndPoint(IPAddress.Parse(ConfigurationManager.AppSettings["CUSearchAddress"]), SearchPort);
      using (var udp = new UdpClientClass())
      {
        byte[] req = Encoding.UTF8.GetBytes("REQ:search#");
        udp.Send(req, req.Length, to);
        // Listens for answers for about 700 ms, polling every 20 ms when nothing is waiting, and
        // stops early once MaxCUs are listed.
        DateTime end = DateTime.Now.AddMilliseconds(700);
        while (DateTime.Now < end && FoundCUs < MaxCUs)
        {
          if (udp.GetAvailable() == 0)
          {
            Thread.Sleep(20);
            continue;
          }
          var from = new IPEndPoint(IPAddress.Any, 0);
          string[] f = Encoding.UTF8.GetString(udp.Receive(ref from)).TrimEnd('#').Split(';');
          if (f.Length > 1 && f[0] == "CU")
            CUCon.CUDevice[FoundCUs++] = new CUInfo { Name = f[1], IP = from.Address.ToString() };
        }
      }
    }

    /// <summary>
    /// Opens TCP to ip:port and sends the password as login, or opens COM(port+1). -1 on failure.
    /// </summary>
    public unsafe int Connect(bool ethernet, string ip, int port, string password)
    {
      EnetConn = ethernet;
      if (ethernet)
      {
        try
        {
          tcp = new TcpClient();
          // A refused or unreachable host throws SocketException, which gives -1. Other exception
          // types are not caught here.
          tcp.Connect(ip, port);
          stream = tcp.GetStream();
          // Each read waits at most ReplyTimeout ms. A timeout surfaces as IOException, which
          // ReadByte turns into -1.
          stream.ReadTimeout = ReplyTimeout;
        }
        catch (SocketException)
        {
          tcp.Close();
          return -1;
        }
        // Only sends the login. Any reply is left in the stream for the next read.
        SendMsg("LOG:" + password + "#");
        return 0;
      }
      // The port number is zero-based here: port 0 opens COM1 and port 2 opens COM3. The trailing
      // NUL ends the string for CreateFileA.
      byte[] name = Encoding.ASCII.GetBytes("COM" + (port + 1) + "\0");
      fixed (byte* p = name)
        com = (IntPtr)Module1.CreateFileA((sbyte*)p, 0xC0000000, 0, null, 3, 0, null); // GENERIC_READ|WRITE, OPEN_EXISTING
      // A handle of -1 is INVALID_HANDLE_VALUE, meaning the port could not be opened.
      if (com == new IntPtr(-1))
        return -1;
      _DCB dcb;
      Module1.SetupComm(com.ToPointer(), 4096, 4096);
      Module1.GetCommState(com.ToPointer(), &dcb);
      // Sets 9600 baud and 8 data bits; in the DCB, Parity 0 means no parity and StopBits 0 means
      // one stop bit.
      dcb.BaudRate = 9600;
      dcb.ByteSize = 8;
      dcb.Parity = 0;
      dcb.StopBits = 0;
      Module1.SetCommState(com.ToPointer(), &dcb);
      // Read and write calls each get at most ReplyTimeout ms in total. A read that times out
      // still succeeds but returns zero bytes, which ReadByte maps to -1.
      _COMMTIMEOUTS t = new _COMMTIMEOUTS { ReadTotalTimeoutConstant = ReplyTimeout, WriteTotalTimeoutConstant = ReplyTimeout };
      Module1.SetCommTimeouts(com.ToPointer(), &t);
      return 0;
    }

    public unsafe void Disconnect()
    {
      // Closes whichever link is open and resets its fields, so a second call does nothing.
      if (tcp != null)
      {
        tcp.Close();
        tcp = null;
        stream = null;
      }
      if (com != new IntPtr(-1))
      {
        Module1.CloseHandle(com.ToPointer());
        com = new IntPtr(-1);
      }
    }

    public void SendMsg(string msg)
    {
      Write(Encoding.UTF8.GetBytes(msg));
    }

    unsafe void Write(byte[] data)
    {
      // The static EnetConn set by the latest Connect decides which link is written.
      if (EnetConn)
      {
        stream?.Write(data, 0, data.Length);
        return;
      }
      uint n;
      fixed (byte* p = data)
        Module1.WriteFile(com.ToPointer(), p, (uint)data.Length, &n, null);
    }

    unsafe int ReadByte()
    {
      if (EnetConn)
      {
        try
        {
          // Gives -1 on end of stream, on a read timeout and on other IOException failures.
          return stream == null ? -1 : stream.ReadByte();
        }
        catch (IOException)
        {
          return -1;
        }
      }
      byte b;
      uint n = 0;
      // A missing handle, a failed ReadFile or zero bytes read (the timeout case) each give -1.
      if (com == new IntPtr(-1) || Module1.ReadFile(com.ToPointer(), &b, 1, &n, null) == 0 || n == 0)
        return -1;
      return b;
    }

    /// <summary>
    /// Next field of a reply, up to ';' or '#' (kept in LastEndChar). No reply gives "RES:-1".
    /// </summary>
    public string ReadNextMsg()
    {
      var field = new MemoryStream();
      int c;
      // Raw bytes are collected and decoded only once the field is complete, so a multi-byte UTF-8
      // character is never split.
      while ((c = ReadByte()) != ';' && c != '#')
      {
        if (c < 0)
        {
          // A failed read ends the field as if '#' had come, and any bytes already read for it are
          // discarded.
          timedOut = true;
          LastEndChar = '#';
          return NoReply;
        }
        field.WriteByte((byte)c);
      }
      LastEndChar = (char)c;
      return Encoding.UTF8.GetString(field.ToArray());
    }

    /// <summary>
    /// Reads one reply into rcv and returns its result number, -1 when none came.
    /// </summary>
    public int ReceiveMsg()
    {
      // Example: the reply "OK;RES:0#" sets rcv to "OK;RES:0#" and returns 0. After a timeout the
      // result is -1 whatever rcv holds.
      ReadFields();
      return timedOut ? -1 : Result(rcv);
    }

    // Reads fields up to the one holding "RES"; rcv gets the reply text.
    string[] ReadFields()
    {
      var text = new StringBuilder();
      var fields = new System.Collections.Generic.List<string>();
      string f;
      timedOut = false;
      // The loop stops at the first field starting with "RES:", and NoReply after a failed read
      // counts as one.
      while (!(f = ReadNextMsg()).StartsWith("RES:"))
      {
        fields.Add(f);
        text.Append(f).Append(LastEndChar);
      }
      // After a timeout the NoReply marker is left out of rcv.
      if (!timedOut)
        text.Append(f).Append(LastEndChar);
      rcv = text.ToString();
      // Only the fields before the result field are returned; the result itself is found only in
      // rcv.
      return fields.ToArray();
    }

    static int Result(string reply)
    {
      int i = reply.LastIndexOf("RES:");
      int n;
      // Parses the number after the last "RES:". For example, "x;RES:12#" gives 12, while text
      // with no RES or a non-number after it gives -1.
      return i >= 0 && int.TryParse(reply.Substring(i + 4).TrimEnd('#', ';'), out n) ? n : -1;
    }

    static int Int(string s)
    {
      int n;
      // Empty or unparsable text leaves n at 0, so missing numbers read as 0.
      int.TryParse(s, out n);
      return n;
    }

    /// <summary>
    /// Fills DeviceName and version from "name;release;uP;FPGA;enet".
    /// </summary>
    public void reqVersionInfo()
    {
      SendMsg("REQ:ver#");
      string[] f = ReadFields();
      // A short or timed-out reply leaves DeviceName and version as they were.
      if (f.Length < 5)
        return;
      DeviceName = f[0];
      version.release = f[1];
      version.uPVersion = f[2];
      version.FPGAVersion = f[3];
      version.enetVersion = f[4];
    }

    /// <summary>
    /// Fills status from "file;active;count;hour;minute;day;month;year".
    /// </summary>
    public void reqStatusInfo()
    {
      SendMsg("REQ:status#");
      string[] f = ReadFields();
      if (f.Length < 8)
        return;
      status.selectedFile = f[0];
      // Only "1" counts as printing; any other value is false.
      status.printActive = f[1] == "1";
      status.printCount = Int(f[2]);
      status.sysTime.hour = Int(f[3]);
      status.sysTime.minute = Int(f[4]);
      status.sysTime.day = Int(f[5]);
      status.sysTime.month = Int(f[6]);
      status.sysTime.year = Int(f[7]);
      // Zero-pads hour and minute, so 9 and 5 become "09:05". The date pads day and month the same
      // way but keeps the year as sent.
      status.sysTime.time = string.Format("{0:00}:{1:00}", status.sysTime.hour, status.sysTime.minute);
      status.sysTime.date = string.Format("{0:00}/{1:00}/{2}", status.sysTime.day, status.sysTime.month, status.sysTime.year);
    }

    // The caller reads these replies with ReadNextMsg.
    public void reqFileDir()
    {
      SendMsg("REQ:dir#");
    }

    public void reqObjectList()
    {
      SendMsg("REQ:objects#");
    }

    public void reqObjectData(int type, int nr)
    {
      SendMsg("REQ:object;" + type + ";" + nr + "#");
    }

    // Reads "lead;name;value#" entries up to the RES field; calls set(name, value).
    void ReadEntries(Action<string, string> set)
    {
      string lead;
      while (!(lead = ReadNextMsg()).StartsWith("RES:"))
      {
        // An entry's first field is skipped, the second is the name, and everything up to '#' is
        // the value. For example, "X;Text;A;B#" calls set("Text", "A;B"), which keeps the inner
        // ';'.
        string name = ReadNextMsg();
        string value = "";
        // A failed read sets LastEndChar to '#', which ends this loop too.
        while (LastEndChar != '#')
          value += (value.Length > 0 ? ";" : "") + ReadNextMsg();
        set(name, value);
      }
    }

    public void GetObjectData(int type, int nr)
    {
      // Resets every field first. Names the reply leaves out keep 0, false or "", and names
      // outside the switch are ignored.
      ObjectData = new ObjectInfo { Text = "", Format = "" };
      reqObjectData(type, nr);
      ReadEntries((name, v) =>
      {
        switch (name)
        {
          case "Active":
            ObjectData.Active = v == "1";
            break;
          case "Barcode":
            ObjectData.Barcode = v == "1";
            break;
          case "Direction":
            ObjectData.Direction = v == "1";
            break;
          case "Leadin":
            ObjectData.Leadin = v == "1";
            break;
          case "Text":
            ObjectData.Text = v;
            break;
          case "Format":
            ObjectData.Format = v;
            break;
          case "Offset":
            ObjectData.Offset = Int(v);
            break;
          case "HourOffset":
            ObjectData.HourOffset = Int(v);
            break;
          case "Count":
            ObjectData.Count = Int(v);
            break;
          case "Max":
            ObjectData.Max = Int(v);
            break;
          case "Min":
            ObjectData.Min = Int(v);
            break;
          case "Decimals":
            ObjectData.Decimals = Int(v);
            break;
          case "Repeat":
            ObjectData.Repeat = Int(v);
            break;
          case "ObjType":
            ObjectData.ObjType = Int(v);
            break;
          case "ObjNr":
            ObjectData.ObjNr = Int(v);
            break;
          case "Symbology":
            ObjectData.Symbology = Int(v);
            break;
        }
      });
    }

    /// <summary>
    /// Encodes a flag as "1" or "0", the same form that GetObjectData and GetParmsData read back as
    /// true or false.
    /// </summary>
    static string B(bool b)
    {
      return b ? "1" : "0";
    }

    /// <summary>
    /// Writes ObjectData to object nr of the type; the device keeps the fields the object has.
    /// </summary>
    public int SetObjectData(int type, int nr)
    {
      ObjectInfo o = ObjectData;
      // Barcode, ObjType and ObjNr are read by GetObjectData but are not part of this message.
      SendMsg("SET:object;" + type + ";" + nr + ";Active;" + B(o.Active) + ";Direction;" + B(o.Direction) +
              ";Leadin;" + B(o.Leadin) + ";Text;" + o.Text + ";Format;" + o.Format + ";Offset;" + o.Offset +
              ";HourOffset;" + o.HourOffset + ";Count;" + o.Count + ";Max;" + o.Max + ";Min;" + o.Min +
              ";Decimals;" + o.Decimals + ";Repeat;" + o.Repeat + ";Symbology;" + o.Symbology + "#");
      // Returns the RES number of the device's reply, or -1 when no reply came within the timeout.
      return ReceiveMsg();
    }

    public void GetParmsData()
    {
      // Cleared first, so any parameter the reply leaves out stays 0 or false.
      ParmsData = new ParmsInfo();
      SendMsg("REQ:parms#");
      ReadEntries((name, v) =>
      {
        switch (name)
        {
          case "StartDelay":
            ParmsData.StartDelay = Int(v);
            break;
          case "Edge":
            ParmsData.Edge = v == "1";
            break;
          case "Direction":
            ParmsData.Direction = v == "1";
            break;
          case "Endless":
            ParmsData.Endless = v == "1";
            break;
          case "FireMode":
            ParmsData.FireMode = Int(v);
            break;
          case "Position":
            ParmsData.Position = Int(v);
            break;
          case "Velocity":
            ParmsData.Velocity = Int(v);
            break;
        }
      });
    }

    public int SetParmsData()
    {
      ParmsInfo p = ParmsData;
      // Sends the same name;value pairs that GetParmsData reads, as one message ended by '#'.
      SendMsg("SET:parms;StartDelay;" + p.StartDelay + ";Edge;" + B(p.Edge) + ";Direction;" + B(p.Direction) +
              ";Endless;" + B(p.Endless) + ";FireMode;" + p.FireMode + ";Position;" + p.Position +
              ";Velocity;" + p.Velocity + "#");
      return ReceiveMsg();
    }

    /// <summary>
    /// Sends a file as "FIL:name;length#" and its bytes; 0 when the device stored it.
    /// </summary>
    public int SendFile(string path)
    {
      byte[] data = File.ReadAllBytes(path);
      // The length is the byte count that follows. For example, a 1200-byte file sends
      // "FIL:name;1200#" and then its 1200 bytes.
      SendMsg("FIL:" + Path.GetFileName(path) + ";" + data.Length + "#");
      // The raw bytes follow the header directly, with no terminator.
      Write(data);
      return ReceiveMsg();
    }
  }
}
