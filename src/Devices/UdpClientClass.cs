// This class is here to create a abstraction of the internal workings of UdpClient class.
// We need to get the number of bytes in then rx buffer that is private in the UdpClient class.
using System.Net.Sockets;

namespace Devices
{
  /// <summary>
  /// Derives from UdpClient only to reach the protected Client socket.
  /// </summary>
  public class UdpClientClass : System.Net.Sockets.UdpClient
  {
    public int GetAvailable()
    {
      // Bytes received and waiting to be read; 0 when nothing is queued.
      return Client.Available; // Extended with this function
    }


  }

}
