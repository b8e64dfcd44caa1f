/*
 * Holds the batch bytes and the socket for the single send in flight; reused for every batch.
 */
using System;
namespace Communicator.Emulator.VirtualBox {
	public class SendStateObject {
		public  byte[] Buffer {get;set; }
		public System.Net.Sockets.Socket WorkSocket { get; set; }
	}
}
