/*
 * Exchanges JSON messages, each ended by CR LF, with a local player process over one TCP socket.
 * Send serializes a command and queues it, and an Interlocked flag lets only one send chain run:
 * StartSendPackets packs queued messages into a batch of about 32 KB for one BeginSend, and
 * SendCallback starts the next batch while the queue is not empty. Connect retries until it
 * connects, raises Connected and starts Receive. ReceiveCallback splits incoming bytes at CR LF,
 * deserializes each message to ElranexPlayerResponse and raises OnResponse through PacketHandler.
 * Every socket failure goes through OnDisconnected, which raises Disconnected at most once until
 * the next OnConnected.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json;
using ServiceStack;


using  System.Threading;

namespace Communicator.Emulator.VirtualBox {
	// State object for date received from client.
	public class StateObject
	{
		/// <summary>
		/// 128 KB receive buffer; ReceiveCallback hands the same StateObject to every following
		/// BeginReceive, so this buffer is overwritten on each read.
		/// </summary>
		public byte[] Buffer = new byte[131072];
		/// <summary>
		/// Holds the bytes of a message that is split across reads; null when no partial message is
		/// pending.
		/// </summary>
		public System.IO.MemoryStream Stream;
		/// <summary>
		/// LF means the scanner is inside a message; CR means the last byte consumed was a carriage
		/// return and an LF is awaited, and this state carries over into the next read.
		/// </summary>
		public ReadState State = ReadState.LF;
		public Socket WorkSocket = null;
	}	

	public class StatisticsEventArgs : EventArgs
	{
		public int CommandsPerSecond { get; set; }

		public int CommandPerMinute { get; set; }

		public int[] CommandsPerSecondStat { get; set; }

		public int[] CommandsPerMinuteStat { get; set; }

		public int SecondsPassed { get; set; }
	}

	public class NetworkConnector : System.IDisposable
	{
		private static readonly log4net.ILog log =
			log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		private static readonly log4net.ILog perflog =
			log4net.LogManager.GetLogger("Perfomance." + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		private static readonly log4net.ILog statlog = log4net.LogManager.GetLogger("statistics");
#pragma warning disable 414
		private const int MaxPacketSize = 8388608;
		/// <summary>
		/// Batch threshold for StartSendPackets: packets are added while the batch is under 32768
		/// bytes, so the last one added can push it past this size.
		/// </summary>
		private const long MaxExtraPacketSize = 32768;
#pragma warning restore 414
		private Socket client;
		/// <summary>
		/// Used as seconds: Connect keeps retrying for up to 200 s before it throws
		/// TimeoutException.
		/// </summary>
		private const int connectTimeout = 200;
		public event EventHandler Connected;
		public event EventHandler Disconnected;
		private System.Collections.Generic.Queue<Packet> sendQueue = new System.Collections.Generic.Queue<Packet>();
		private SendStateObject sendState = new SendStateObject();
		public event EventHandler<ElranexPlayerResponse> OnResponse;
		/// <summary>
		/// Read on callback threads. Disconnect and OnDisconnected set it, and OnConnected clears
		/// it; while it is set, Send drops commands and StartSendPackets stops the chain.
		/// </summary>
		private volatile bool isDisconnected = false;
		/// <summary>
		/// Both delegates are built once in the constructor and reused for every BeginReceive and
		/// BeginSend.
		/// </summary>
		private System.AsyncCallback asyncRecieveCallback;
		private System.AsyncCallback asyncSendCallback;
		/// <summary>
		/// 0 means no send is running; 1 means one chain owns sendState. Send sets it with
		/// CompareExchange, and every path that ends the chain resets it to 0.
		/// </summary>
		private int sendProcessing;

		public NetworkConnector(){
			asyncRecieveCallback = new System.AsyncCallback(ReceiveCallback);
			asyncSendCallback = new System.AsyncCallback(SendCallback);
		}

		/// <summary>
		/// Wraps a socket that is already connected; it neither raises Connected nor starts
		/// reading, so the caller must call Receive.
		/// </summary>
		public NetworkConnector(Socket client):this(){
			this.client =client;
		}

		/// <summary>
		/// Called from ReceiveCallback on an I/O thread for each parsed message; ReceiveCallback
		/// catches and logs exceptions thrown by subscribers, so parsing goes on.
		/// </summary>
		public void PacketHandler(ElranexPlayerResponse response){

			log.Info("got response from mobiplayer");
			if (OnResponse != null) {
				OnResponse(this,response);
			}
		}


		public void Connect(){
			Connect("127.0.0.1");
		}

		public void Connect(string host){
			Connect(host,11000);
		}

		public void Connect(string host,int port){
			
			var addresses = System.Net.Dns.GetHostAddresses(host);

			// Takes the first IPv4 address that resolves; if there is none, Array.Find returns
			// null and the IPEndPoint constructor throws ArgumentNullException.
			IPEndPoint remoteEP=new  IPEndPoint(Array.Find(addresses, a => a.AddressFamily == AddressFamily.InterNetwork),port);


			log.InfoFormat("Connecting to : {0}",remoteEP);

			// Closes any earlier socket before replacing it; async operations still pending on
			// that socket then fail in their callbacks and are handled as a disconnect.
			client?.Close();
			client=new Socket(AddressFamily.InterNetwork,SocketType.Stream,ProtocolType.Tcp);
			// Disables Nagle's algorithm so that short command lines go out without waiting to be
			// coalesced.
			client.NoDelay=true;

			// SpinUntil calls the lambda again and again; each SocketException counts as one
			// failed attempt, and it returns false once 200 s have passed.
			bool connected=SpinWait.SpinUntil(()=>{
				try{
					client.Connect(remoteEP);
				}catch(SocketException){
					log.Debug("Can't connect to mobiplayer, retrying");
					return false;
				}
				log.Debug("Connected to mobiplayer");	
				return true;
			},TimeSpan.FromSeconds(connectTimeout));
			if(!connected){
				throw new System.TimeoutException("Connection timeout during connecting to mobiplayer");
			}

			// Clears isDisconnected before reading starts, so Send accepts commands again and a
			// later failure can raise Disconnected again.
			OnConnected();

			log.Info("Connected to server");
			Receive();
		}

		/// <summary>
		/// Sets the flag first, so Send and the send chain stop. Because OnDisconnected only fires
		/// while the flag is clear, this path and any socket errors after it raise no Disconnected
		/// event. The socket stays open until Dispose.
		/// </summary>
		public void Disconnect()
		{
			isDisconnected = true;

			if (client.Connected)
			{
				client.Shutdown(SocketShutdown.Both);
				client.Disconnect(false);
			}
		}


		public void Send(ElranexPlayerCommand command){
			if (isDisconnected)
			{
				return;
			}


			if (log.IsDebugEnabled)
			{
				log.Debug(string.Format("Sending command '{0}'",command.Cmd));
			}
			var packet=new Packet();
			// Serialized without a terminator; StartSendPackets appends CR LF to each packet, and
			// the peer is expected to frame on those bytes in the same way ReceiveCallback does.
			packet.Data=ServiceStack.Text.JsonSerializer.SerializeToString<ElranexPlayerCommand>(command);
			lock (sendQueue)
			{
				sendQueue.Enqueue(packet);
			}
			// Only the caller that changes 0 to 1 starts sending. Example: two threads send at
			// once; the first sees 0 and calls StartSendPackets, the second sees 1 and returns,
			// and its packet goes out in the same batch or in the one SendCallback starts next.
			int oldValue = Interlocked.CompareExchange(ref sendProcessing,1,0);
			if(oldValue==0){
				StartSendPackets();
			}

		
		}
		/// <summary>
		/// Must be called only while sendProcessing is 1; each exit either posts a BeginSend, whose
		/// callback continues the chain, or resets the flag to 0.
		/// </summary>
		private void StartSendPackets(){
			if (isDisconnected)
			{
				Interlocked.Exchange(ref sendProcessing,0);
				return;
			}

			try
			{
				using (System.IO.MemoryStream st = new System.IO.MemoryStream())
				{
					lock (sendQueue)
					{
						// Example: three 20000-byte packets. The first brings the batch to 20002
						// bytes, which is under 32768; the second brings it to 40004, so the loop
						// stops and the third stays queued for the next batch.
						while ((sendQueue.Count > 0) && (st.Length < MaxExtraPacketSize))
						{
							var buf = (sendQueue.Dequeue().Data + "\r\n").ToUtf8Bytes();
							st.Write(buf, 0, buf.Length);
						}
					}
					// The shared sendState is refilled for each batch; the sendProcessing flag
					// keeps just one batch in flight, so it is not overwritten while a send is
					// pending.
					sendState.Buffer = st.ToArray();
					sendState.WorkSocket = client;
				}
			}
			catch (Exception ex)
			{
				Interlocked.Exchange(ref sendProcessing,0);
				log.Error("StartSendPacket", ex);
				// The flag is reset before the rethrow, so a later Send can start a new chain.
				throw;
			}

			try
			{
				if (!isDisconnected)
				{
					client.BeginSend(sendState.Buffer, 0, sendState.Buffer.Length, SocketFlags.None, asyncSendCallback, sendState);
				}else
				{
					Interlocked.Exchange(ref sendProcessing,0);
				}
			}
			catch (SocketException exp)
			{
				log.WarnFormat("Socket error while sending data: {0}", exp.Message);
				sendState.Buffer = null;
				sendState.WorkSocket = null;
				OnDisconnected();
				Interlocked.Exchange(ref sendProcessing,0);
			}
			catch (ObjectDisposedException exp)
			{
				log.WarnFormat("Socket error while sending data: {0}", exp.Message);
				sendState.Buffer = null;
				sendState.WorkSocket = null;
				OnDisconnected();
				Interlocked.Exchange(ref sendProcessing,0);
			}
			catch (Exception ex)
			{
				log.Error("StartSendPacket 2", ex);
				sendState.Buffer = null;
				sendState.WorkSocket = null;
				Interlocked.Exchange(ref sendProcessing,0);
				throw;
			}

		}



		/// <summary>
		/// Runs when a batch send completes. It ends the send and then, under the queue lock,
		/// either keeps the chain going or releases the flag, so a concurrent Send can never find
		/// the flag set with no chain running.
		/// </summary>
		private void SendCallback(IAsyncResult ar)
		{
			SendStateObject st = (SendStateObject)ar.AsyncState;
			Packet p;
			try
			{
				st.WorkSocket.EndSend(ar);
			}
			catch (SocketException exp)
			{
				log.DebugFormat("SendCallback. Socket error while sending data: {0}", exp.Message);
				OnDisconnected();
				Interlocked.Exchange(ref sendProcessing, 0);
				return;
			}
			catch (ObjectDisposedException)
			{
				log.Debug("Socket has already been disposed");
				OnDisconnected();
				Interlocked.Exchange(ref sendProcessing, 0);
				return;
			}
			catch(Exception exp)
			{
				log.Error("Unexpected exception in SendCallback",exp);
				Interlocked.Exchange(ref sendProcessing, 0);
				throw;
			}
			finally
			{
				// Runs on every path, success included, so the finished batch buffer and the
				// socket reference are released.
				if (st != null)
				{
					st.Buffer = null;
					st.WorkSocket = null;
				}
			}

			p = null;
			lock (sendQueue)
			{
				if (sendQueue.Count > 0)
				{
					// Only peeks; StartSendPackets dequeues inside its own locked loop, and since
					// the flag stays 1, the next batch is started from this callback.
					p = sendQueue.Peek();
				}else
				{
					// Released under the lock: a Send that queues after this starts a new chain.
					Interlocked.Exchange(ref sendProcessing,0);
				}
			}

			if (p != null)
			{
				StartSendPackets();
			}
			log.Debug("Data have been sent");
		}

		/// <summary>
		/// Posts the single outstanding read with a new StateObject; ReceiveCallback re-posts it
		/// with the same state, so one read is pending at a time until an error or a zero-byte read
		/// ends the loop.
		/// </summary>
		public void Receive(){
			try
			{
				StateObject st = new StateObject();
				st.WorkSocket = client;

				client.BeginReceive(st.Buffer, 0, st.Buffer.Length, SocketFlags.None, asyncRecieveCallback, st);
			}
			catch(Exception exp)
			{
				log.Error("Receive", exp);
				throw;
			}
		}

		private void ReceiveCallback(IAsyncResult ar)
		{
			// count marks the first byte in Buffer not yet copied into the current message, offset
			// is the scan position, and bytesRead is the size of this read.
			int count=0,offset=0,bytesRead=0;
			StateObject state = (StateObject)ar.AsyncState;
			try
			{
				// Read data from the remote device.
			
				Socket handler = state.WorkSocket;
			
				SocketError error;
				// This overload reports socket errors through the out parameter instead of
				// throwing SocketException.
				bytesRead = handler.EndReceive(ar,out error);

				// The method does not return here; the bytesRead checks below decide whether the
				// read loop goes on.
				if (error != SocketError.Success)
				{
					log.DebugFormat("Socket error during receving [{0}]", error);
					OnDisconnected();
				}

				if (log.IsInfoEnabled)
				{
					log.InfoFormat("Received {0} bytes. State={1}", bytesRead, state.State);
				}

				// Zero bytes means the peer closed the connection; no new BeginReceive is posted,
				// so reading stops.
				if (bytesRead <= 0)
				{
					OnDisconnected();
				}

				if (bytesRead > 0)
				{
					count = 0;
					offset = 0;


					// There  might be more data, so store the data received so far.
			
					while(offset<bytesRead){

						// Consumes one byte; a carriage return moves the scanner into CR state,
						// and any other byte stays part of the message.
						if(state.State==ReadState.LF){
							if(state.Buffer[offset++]==13){
								state.State=ReadState.CR;
							}
						}

						// A CR followed by LF ends a message; extra CRs before the LF are skipped. A CR
						// that ends the read waits for the next read's bytes.
						if(state.State== ReadState.CR && offset<bytesRead){
							if(state.Buffer[offset]==13){
								offset++;
								continue;
							}
							if(state.Buffer[offset]==10){
								// Copies the message bytes before the CR. Example: for "{a}\r\n",
								// count=0 and LF is at offset 4, so offset-1-count = 3 bytes "{a}"
								// are written. An empty line "\r\n" writes nothing and leaves
								// Stream null.
								if(offset-1>count){
									if(state.Stream==null){
										state.Stream=new System.IO.MemoryStream();
									}
									state.Stream.Write(state.Buffer,count,offset-1-count);
								}
								// Moves past the LF so the next message starts at the following
								// byte.
								count=offset+1;
								
									
								// A null Stream means there were no bytes between delimiters, so
								// an empty line raises no response.
								if(state.Stream!=null){

									ElranexPlayerResponse resp=null;
									try{
										state.Stream.Position=0;
										resp=ServiceStack.Text.JsonSerializer.DeserializeFromStream<ElranexPlayerResponse>(state.Stream);
									}catch(Exception exp){
										log.Error(exp);
										// A message that fails to deserialize is rethrown through
										// the outer catch; no BeginReceive is posted after that,
										// so the read loop ends.
										throw;
									}finally{
										// Runs whether or not deserialization succeeded, so the
										// next message starts with a fresh Stream instead of being
										// appended to this one.
										if(state.Stream!=null){
											state.Stream.Dispose();
											state.Stream=null;
										}
									}
									try{
										this.PacketHandler(resp);
									}catch(Exception exp){
										log.Error("Proceeding packet:",exp);
									}
								}
							
							}
							// After the byte that follows a CR has been checked, the scanner
							// returns to LF state and consumes that byte.
							state.State=ReadState.LF;
							offset++;
						}
					}

					// Saves the tail of a message that continues in the next read. Example: for
					// "{a}\r\n{bc" (8 bytes), count=5 and offset=8, so 3 bytes are kept in Stream.
					if(count<offset ){
						if(state.Stream==null){
							state.Stream=new System.IO.MemoryStream();
						}
						state.Stream.Write(state.Buffer,count,offset-count);
					}

					// Re-posts with the same state, so Buffer is overwritten; that is why
					// unfinished bytes are copied into Stream first.
					handler.BeginReceive(state.Buffer, 0, state.Buffer.Length, SocketFlags.None, asyncRecieveCallback, state);	
				}

			}
			catch (SocketException exp)
			{
				log.WarnFormat("ReceiveCallback. Socket error while receivieng data: {0}", exp.Message);
				OnDisconnected();
			}
			catch (ObjectDisposedException)
			{
				log.Warn("ReceiveCallback. Socket was closed");
				OnDisconnected();
			}
			catch (Exception e)
			{
				// Logs the parser position and rethrows; no new read is posted.
				log.Error("ReceiveCallback. Count="+count+",Offset="+offset+",bytesRead="+bytesRead+","+"state.State="+state.State+",msg="+e.Message);
				throw;
			}
		}



		protected void OnConnected()
		{
			isDisconnected = false;
			if (Connected != null)
			{
				Connected(this, new EventArgs());
			}

		}

		/// <summary>
		/// The flag check means that repeated failures, such as a send and a receive failing
		/// together, raise Disconnected only once per connection.
		/// </summary>
		protected void OnDisconnected()
		{
			if (!isDisconnected)
			{
				isDisconnected = true;
				if (Disconnected != null)
				{
					Disconnected(this, new EventArgs());
				}
			}

		}

		#region IDisposeble implementing
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Closing the socket makes any pending BeginSend or BeginReceive complete, and their
		/// callbacks handle the failure as a disconnect. The finalizer path (disposing false)
		/// leaves managed objects alone.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				sendQueue.Clear();
				client?.Close();
			}

		}

		~NetworkConnector()
		{
			Dispose(false);
		}
		#endregion
	}
}
