/*
 * One queued outgoing message: its serialized JSON text, held without the CR LF terminator.
 */
namespace Communicator.Emulator.VirtualBox
{
	public class Packet
	{
		public  string Data { set; get; }
	}
}
