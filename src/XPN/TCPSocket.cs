/*
 * Wraps one IPv4 TCP socket in an asynchronous connect-and-receive cycle that reports outcomes
 * through result queues taken from the shared singleton's client object. Connect starts
 * BeginConnect, and OnAsyncConnected, running as the completion callback, packs the outcome and
 * OnConnected into a ConnectResult and enqueues it. On success OnConnected marks the socket
 * Connected and issues the first BeginReceive. Each OnAsyncReceived enqueues a receive result and
 * re-arms itself only while reads succeed. OnReceived takes the same buffer, count and error
 * values, passing data to the received handler or closing the socket. state_ gates Send and Close,
 * so the close handler fires once per Connected-to-Disconnected transition.
 */
using System;
using System.Net;
using System.Net.Sockets;

using DRADAVIO;
using DRADAVIO.Client;


namespace XPN
{
	public class TCPSocket : ITCPSocket
	{
		private const string NOT_CONNECTED = "NotConnected";

		private enum SocketState
		{
			Connected,
			Disconnected
		}

		/// <summary>
		/// Becomes Connected only in OnConnected after a successful connect and returns to
		/// Disconnected only in Close; Send and the closing branches of OnReceived check it.
		/// </summary>
		private SocketState state_ = SocketState.Disconnected;

		/// <summary>
		/// Carries the socket, the queue and the callback from Connect through BeginConnect's state
		/// argument into the static OnAsyncConnected.
		/// </summary>
		internal class AsyncConnectContext
		{
			public Socket s_;

			public ConnectResultQueue connectResultQueue_;

			public OnConnectCallback resultCallback;

		}

		/// <summary>
		/// Per-read state for OnAsyncReceived; the first read swaps in readBuffer_, while each
		/// re-armed read gets a fresh 1024-byte buffer from this initializer.
		/// </summary>
		internal class AsyncReceiveContext
		{
			public const int BufferSize = 1024;

			public TCPSocket tcpSocket_;

			public Socket s_;

			public ReceiveResultQueue receiveResultQueue_;

			public byte[] buffer = new byte[BufferSize];
		}


		/// <summary>
		/// Stored as an int in each receive result; only ReceiveError_Ok (0) keeps the receive loop
		/// going and makes OnReceived deliver data.
		/// </summary>
		internal enum ReceiveError
		{
			ReceiveError_Ok = 0,
			ReceiveError_ReadStreamClosed = 1,
			ReceiveError_Disconnected = 2,
			ReceiveError_ArgumentNullException = 3,
			ReceiveError_ArgumentOutOfRangeException = 4,
			ReceiveError_ArgumentException = 5,
			ReceiveError_ObjectDisposedException = 6,
			ReceiveError_InvalidOperationException = 7,
			ReceiveError_SocketException = 8,
			ReceiveError_Exception = 9,
			ReceiveError_InvalidReceiveBytes = 10,
		}

		/// <summary>
		/// Buffer for the first receive after connecting, sized in the constructor.
		/// </summary>
		private byte[] readBuffer_;
		/// <summary>
		/// Created once per instance; Close disposes it, so after a Close a later Connect on the
		/// same instance ends in the ObjectDisposedException branch and returns false.
		/// </summary>
		private Socket client_ = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
		private XPNStream readStream_ = new XPNStream();
		/// <summary>
		/// Both endpoint strings keep NOT_CONNECTED until OnConnected reads the real endpoints, and
		/// stay that way if that read throws.
		/// </summary>
		private string strLocalEndPoint_ = NOT_CONNECTED;
		private string strRemoteEndPoint_ = NOT_CONNECTED;

		private ITCPSocket.TCPSocketConnectEventHandler onConnected_;
		private object onConnectedContext_;

		private ITCPSocket.TCPSocketEventHandler onReceived_;
		private object onReceivedContext_;

		private ITCPSocket.TCPSocketCloseEventHandler onClose_;
		private object onCloseContext_;

		private ITCPSocket.TCPSocketEventHandler onNetworkError_;
		private object onNetworkErrorContext_;

		private object data_;

		private Common.SingletonManager singletonInstance_;

		/// <summary>
		/// Sizes readBuffer_ from the socket's ReceiveBufferSize, falling back to
		/// AsyncReceiveContext.BufferSize (1024) if reading that property throws.
		/// </summary>
		internal TCPSocket(Common.SingletonManager singletonInstance)
		{
			this.singletonInstance_ = singletonInstance;

			try {
				this.readBuffer_ = new byte[this.client_.ReceiveBufferSize];
			} catch {
				this.readBuffer_ = new byte[AsyncReceiveContext.BufferSize];
			}
		}

		/// <summary>
		/// Static so it can serve as the AsyncCallback; it never throws, since every outcome,
		/// including exceptions from EndConnect, is recorded in the ConnectResult and enqueued in
		/// the finally block.
		/// </summary>
		internal static void OnAsyncConnected(System.IAsyncResult result)
		{
			AsyncConnectContext context = (AsyncConnectContext)result.AsyncState;
			ConnectResult cr = new ConnectResult();
			cr.onConnectedCallback = context.resultCallback;
			cr.socket_ = context.s_;
			try
			{
				context.s_.EndConnect(result);
				// EndConnect can return without throwing while the socket still reports not
				// connected; that case gets its own error code, not Ok.
				if (!context.s_.Connected)
				{
					cr.errorCode = (int)ConnectError.ConnectError_NotConnected;
					cr.socketErrorCode = 0;
					cr.errorMessage = "";
					cr.stackTrace = "";
				}
				else
				{
					cr.errorCode = (int)ConnectError.ConnectError_Ok;
					cr.socketErrorCode = 0;
					cr.errorMessage = "";
					cr.stackTrace = "";
				}
			}
			catch (SocketException e)
			{
				cr.errorCode = (int)ConnectError.ConnectError_SocketException;
				cr.socketErrorCode = e.ErrorCode;
				cr.errorMessage = "";
				cr.stackTrace = e.StackTrace;
			}
			catch (Exception e)
			{
					cr.errorCode = (int)ConnectError.ConnectError_Exception;
					cr.socketErrorCode = 0;
					cr.errorMessage = e.Message;
					cr.stackTrace = e.StackTrace;
			}
			finally
			{
				context.connectResultQueue_.Enqueue(cr);
			}
		}

		/// <summary>
		/// Completion callback for every BeginReceive: records the outcome, enqueues it, then
		/// starts the next read only if this one succeeded, so exactly one read is pending at a
		/// time while the connection is healthy.
		/// </summary>
		internal static void OnAsyncReceived(System.IAsyncResult result)
		{
			AsyncReceiveContext context = (AsyncReceiveContext)result.AsyncState;
			ReceiveResultQueue.ReceiveResult rr = new ReceiveResultQueue.ReceiveResult();
			rr.tcpSocket = context.tcpSocket_;

			rr.errorCode = (int)ReceiveError.ReceiveError_Ok;
			rr.socketErrorCode = 0;
			rr.errorMessage = string.Empty;

            rr.bytes = 0;
			rr.buffer = null;

			int bytes = 0;
			try
			{
				bytes = context.s_.EndReceive(result);
				rr.bytes = bytes;
				rr.buffer = context.buffer;
				// A return of 0 means the peer closed its side; it is reported as ReadStreamClosed
				// and, not being Ok, ends the receive loop.
				if (bytes == 0)
				{
					rr.errorCode = (int)ReceiveError.ReceiveError_ReadStreamClosed;
				}
				else if (bytes < 0)
				{
					rr.errorCode = (int)ReceiveError.ReceiveError_InvalidReceiveBytes;
				}
			}
			catch (System.Net.Sockets.SocketException e)
			{
				rr.errorCode = (int)ReceiveError.ReceiveError_SocketException;
				rr.socketErrorCode = e.ErrorCode;
				rr.errorMessage = e.Message;
			}
			catch (System.ArgumentNullException e)
			{
				rr.errorCode = (int)ReceiveError.ReceiveError_ArgumentNullException;
				rr.socketErrorCode = 0;
				rr.errorMessage = e.Message;
			}
			catch (System.ArgumentException e)
			{
				rr.errorCode = (int)ReceiveError.ReceiveError_ArgumentException;
				rr.socketErrorCode = 0;
				rr.errorMessage = e.Message;
			}
			catch (System.ObjectDisposedException e)
			{
				rr.errorCode = (int)ReceiveError.ReceiveError_ObjectDisposedException;
				rr.socketErrorCode = 0;
				rr.errorMessage = e.Message;
			}
			catch (System.InvalidOperationException e)
			{
				rr.errorCode = (int)ReceiveError.ReceiveError_InvalidOperationException;
				rr.socketErrorCode = 0;
				rr.errorMessage = e.Message;
			}
			catch (Exception e)
			{
				// 上記以外の例外
				rr.errorCode = (int)ReceiveError.ReceiveError_Exception;
				rr.socketErrorCode = 0;
				rr.errorMessage = e.Message;
			}
			finally
			{
				// Enqueuing before the next BeginReceive keeps results in the order the reads
				// completed.
				context.receiveResultQueue_.Enqueue(rr);
			}

			if (rr.errorCode == (int)ReceiveError.ReceiveError_Ok)
			{
				// A new context gets its own new buffer, so the buffer just queued in rr is not
				// overwritten by the next read before it is consumed.
				AsyncReceiveContext newContext = new AsyncReceiveContext();
				newContext.s_ = context.s_;
				newContext.tcpSocket_ = context.tcpSocket_;
				newContext.receiveResultQueue_ = context.receiveResultQueue_;
				try
				{
					newContext.s_.BeginReceive(newContext.buffer, 0, newContext.buffer.Length, SocketFlags.None, new System.AsyncCallback(OnAsyncReceived), newContext);
				}
				catch (Exception e)
				{
					ReceiveResultQueue.ReceiveResult res = new ReceiveResultQueue.ReceiveResult();
					res.tcpSocket = context.tcpSocket_;
					res.errorCode = (int)ReceiveError.ReceiveError_Ok;
					res.socketErrorCode = 0;
					res.errorMessage = string.Empty;
					res.bytes = 0;
					res.buffer = null;

					if (e is System.ArgumentNullException)
					{
						res.errorCode = (int)ReceiveError.ReceiveError_ArgumentNullException;
						res.socketErrorCode = 0;
						res.errorMessage = e.Message;
					}
					else if (e is System.ObjectDisposedException)
					{
						res.errorCode = (int)ReceiveError.ReceiveError_ObjectDisposedException;
						res.socketErrorCode = 0;
						res.errorMessage = e.Message;
					}
					else if (e is System.ArgumentOutOfRangeException)
					{
						res.errorCode = (int)ReceiveError.ReceiveError_ArgumentOutOfRangeException;
						res.socketErrorCode = 0;
						res.errorMessage = e.Message;
					}
					else if (e is System.Net.Sockets.SocketException)
					{
						res.errorCode = (int)ReceiveError.ReceiveError_SocketException;
						res.socketErrorCode = 0;
						res.errorMessage = e.Message;
					}
					else
					{
						// 基本的にはここで返る例外はない
						res.errorCode = (int)ReceiveError.ReceiveError_Exception;
						res.socketErrorCode = 0;
						res.errorMessage = e.Message;
					}
					newContext.receiveResultQueue_.Enqueue(res);
				}
			}
		}


		/// <summary>
		/// Returns true only to say the asynchronous connect was started; the real outcome arrives
		/// later through the connect result queue and OnConnected. IPAddress.Parse runs outside the
		/// try, so a malformed address string throws to the caller.
		/// </summary>
		public override bool Connect(string ip, int port)
		{
			IPAddress ipaddress = IPAddress.Parse(ip);
			IPEndPoint ep = new IPEndPoint(ipaddress, port);
            singletonInstance_.log_.DebugLog_XpnTcp("[Connect TCPSocket()] state(" + state_ + "), connect to " + ep.ToString());

			try
			{
				AsyncConnectContext context = new AsyncConnectContext();
				context.s_ = client_;
				context.resultCallback = OnConnected;
				context.connectResultQueue_ = singletonInstance_.dradavioClient_.GetConnectResultQueue();
				client_.BeginConnect(ep, new AsyncCallback(OnAsyncConnected), context);
				return true;
			}
			catch (ArgumentNullException ex)
			{
				singletonInstance_.log_.DebugLog_XpnTcp("[Connect TCPSocket()] state(" + state_ + "), " + ex.ToString());
				return false;
			}
			catch (ArgumentOutOfRangeException ex)
			{
				singletonInstance_.log_.DebugLog_XpnTcp("[Connect TCPSocket()] state(" + state_ + "), " + ex.ToString());
				return false;
			}
			catch (SocketException ex)
			{
				singletonInstance_.log_.DebugLog_XpnTcp("[Connect TCPSocket() state(" + state_ + "), SocketError(" + ex.ErrorCode + ")]");
				singletonInstance_.log_.DebugLog_XpnTcp(ex.StackTrace);
				OnNetworkError();
				return false;
			}
			catch (ObjectDisposedException ex)
			{
				singletonInstance_.log_.DebugLog_XpnTcp("[Connect TCPSocket()] state(" + state_ + "), " + ex.ToString());
				return false;
			}
		}

		/// <summary>
		/// Blocking send that refuses to write until OnConnected has set Connected; it returns true
		/// only if the whole range went out, for example sent 100 of length 100, and any exception
		/// closes the socket with reason 1130250.
		/// </summary>
		public override bool Send(byte[] byteArray, uint offset, uint length)
		{
			if (state_ == SocketState.Disconnected)
			{
				singletonInstance_.log_.DebugLog_XpnTcp("[Send TCPSocket()] state(" + state_ + "), Error : Write on disconnected socket");
				return false;
			}

			try
			{
				int sent = client_.Send(byteArray, (int)offset, (int)length, SocketFlags.None);
                singletonInstance_.log_.DebugLog_XpnTcp("[TCPSocket.Send(" + sent + "[" + length + "])] state(" + state_ + "), " + strLocalEndPoint_ + "<->" + strRemoteEndPoint_);
				singletonInstance_.log_.DebugLog_XpnTcp_Pakcket(byteArray, offset, (uint)sent);

				return (sent == length);
			}
			catch (SocketException ex)
			{
				singletonInstance_.log_.DebugLog_XpnTcp("[Send TCPSocket() : SocketError(" + ex.ErrorCode + ")] state(" + state_ + "), " + ex.Message);
				singletonInstance_.log_.DebugLog_XpnTcp(ex.StackTrace);
                Close(1130250);
				return false;
			}
			catch (Exception ex)
			{
				singletonInstance_.log_.DebugLog_XpnTcp("[Send TCPSocket()] state(" + state_ + "), " + ex.Message);
				singletonInstance_.log_.DebugLog_XpnTcp(ex.StackTrace);
                Close(1130250);
				return false;
			}
		}

		/// <summary>
		/// Sends the stream's bytes from offset 0 through its reported length.
		/// </summary>
		public bool SendStream(XPNStream Stream)
		{
			return Send(Stream.GetByteArray(), 0, Stream.GetLength());
		}

		public override void SetData(object data)
		{
			data_ = data;
		}
		public override object GetData()
		{
			return data_;
		}

		public override string GetLocalEndPoint()
		{
			return strLocalEndPoint_;
		}
		public override string GetRemoteEndPoint()
		{
			return strRemoteEndPoint_;
		}
		public override XPNStream GetReadStream()
		{
			return readStream_;
		}

		public override void SetOnConnected(ITCPSocket.TCPSocketConnectEventHandler callback, object context)
		{
			onConnected_ = callback;
			onConnectedContext_ = context;
		}

		public override void SetOnReceived(ITCPSocket.TCPSocketEventHandler callback, object context)
		{
			onReceived_ = callback;
			onReceivedContext_ = context;
		}

		public override void SetOnClose(ITCPSocket.TCPSocketCloseEventHandler callback, object context)
		{
			onClose_ = callback;
			onCloseContext_ = context;
		}

		/// <summary>
		/// Ok data is written to readStream_, the received handler is invoked, and the stream is
		/// reset right after, so the handler must consume the data during the call. Closing only
		/// happens while Connected, which keeps results arriving after a Close from closing twice.
		/// </summary>
		public void OnReceived(byte[] buffer, int bytesReceived, int errorCode, int socketError, string errorMsg)
		{
			singletonInstance_.log_.DebugLog_XpnTcp("[TCPSocket.OnReceived] bytes(" + bytesReceived + "), error(" + errorCode + "), socketError(" + socketError + "), state(" + state_ + "), " + strLocalEndPoint_ + "<->" + strRemoteEndPoint_);

			if (errorCode == (int)ReceiveError.ReceiveError_Ok)
			{
				readStream_.Write(buffer, bytesReceived);
				singletonInstance_.log_.DebugLog_XpnTcp_Packet(readStream_, buffer, bytesReceived, bytesReceived);
				if (onReceived_ != null)
				{
					onReceived_(this, onReceivedContext_);
				}
				readStream_.Reset();
			}
			else if (errorCode == (int)ReceiveError.ReceiveError_ReadStreamClosed)
			{
				if (state_ == SocketState.Connected)
				{
					Close(1130251);
				}
			}
			else
			{
				if (state_ == SocketState.Connected)
				{
					// Reason mapping: ObjectDisposedException gives 1130252, every other non-Ok,
					// non-closed code gives -1; a peer close gives 1130251 above.
					int disconnectReason = 0;
					if (errorCode == (int)ReceiveError.ReceiveError_ObjectDisposedException)
					{
                        disconnectReason = 1130252;
                    }
					else
					{
						disconnectReason = -1;
					}
					Close(disconnectReason);
				}
			}
		}

		/// <summary>
		/// Handles a dequeued connect result; results for any socket other than the current client_
		/// are logged and dropped.
		/// </summary>
		private void OnConnected(Socket s, int errorCode, int socketError, string errorMsg, string stackTrace)
		{
			if (s != client_)
			{
				singletonInstance_.log_.DebugLog_XpnTcp("[TCPSocket.OnConnected] An OnConnected event arrived, but socket does not match. The event is ignored.");
				return;
			}

			// Compares the queued errorCode with ConnectError_Ok (zero); OnAsyncConnected sets
			// zero only when EndConnect succeeded and the socket reports Connected.
			if (errorCode == (int)ConnectError.ConnectError_Ok)
			{
				try
				{
					strLocalEndPoint_ = client_.LocalEndPoint.ToString();
					strRemoteEndPoint_ = client_.RemoteEndPoint.ToString();
				}
				catch (SocketException ex)
				{
					singletonInstance_.log_.DebugLog_XpnTcp("[TCPSocket.OnConnected] failed to get endpoint. socketError(" + ex.ErrorCode + ")");
					onConnected_(this, onConnectedContext_, (int)ConnectError.ConnectError_SocketException);
				}
				catch (Exception e)
				{
					singletonInstance_.log_.DebugLog_XpnTcp("[TCPSocket.OnConnected] failed to get endpoint. (" + e.ToString() +")");
					onConnected_(this, onConnectedContext_, (int)ConnectError.ConnectError_Exception);
				}
				// Set before BeginReceive so that, if a read result arrives, OnReceived and Close
				// already see the connection as open.
				state_ = SocketState.Connected;
				singletonInstance_.log_.DebugLog_XpnTcp("[TCPSocket.OnConnected] state(" + state_ + "), " + strLocalEndPoint_ + "<->" + strRemoteEndPoint_);

				AsyncReceiveContext context = new AsyncReceiveContext();
				context.s_ = client_;
				context.tcpSocket_ = this;
				// The first read uses readBuffer_, sized from ReceiveBufferSize, instead of the
				// context's default 1024-byte buffer.
				context.receiveResultQueue_ = singletonInstance_.dradavioClient_.GetReceiveResultQueue();
				context.buffer = readBuffer_;

				// onConnected_がnullの場合は以下を処理しない設計だが、
				// とりあえずサーバ接続完了であればonConnectedを呼び出す(=Receiveの開始)とする。
				int errorCodeForConnectedCallback = (int)ConnectError.ConnectError_Ok;
				try
				{
					client_.BeginReceive(context.buffer, 0, context.buffer.Length, SocketFlags.None, new System.AsyncCallback(OnAsyncReceived), context);
				}
				catch (Exception e)
				{
					singletonInstance_.log_.DebugLog_XpnTcp("[TCPSocket.OnConnected] state(" + state_ + "), ReceivePendingFailed (" + e.Message + ") : " + strLocalEndPoint_ + "<->" + strRemoteEndPoint_);
					errorCodeForConnectedCallback = (int)ConnectError.ConnectError_ReceivePendingFailed;
				}

				if (onConnected_ != null)
				{
					onConnected_(this, onConnectedContext_, errorCodeForConnectedCallback);
				}
			}
			else
			{
				singletonInstance_.log_.DebugLog_XpnTcp("[TCPSocket.OnConnected] state(" + state_ + "), errorCode(" + errorCode + "), socketError(" + socketError + "), errorMsg(" + errorMsg + ")");
				onConnected_(this, onConnectedContext_, errorCode);
			}
		}

		/// <summary>
		/// True for any state other than Disconnected.
		/// </summary>
		private bool IsConnected(SocketState state)
		{
			return (state != SocketState.Disconnected);
		}
		/// <summary>
		/// Always returns true; when already Disconnected it does nothing, so repeated calls and
		/// calls from within onClose_ are harmless.
		/// </summary>
		public override bool Close(int disconnectReason)
		{
			singletonInstance_.log_.DebugLog_XpnTcp("[TCPSocket.Close] : state(" + state_ + "), " + strLocalEndPoint_ + "<->" + strRemoteEndPoint_);

			if (!IsConnected(state_))
			{
				return true;
			}

			// Connect失敗でsocket開始しているが場合でもCloseが呼ばれる。
			// この場合にshutdownをするとSocketExceptionが発生するので、Closedフラグを用いる。
			state_ = SocketState.Disconnected;
            try
            {
                // Shutting down the send side first lets the peer see an orderly end of stream
                // before the socket is closed; a SocketException here is logged and closing
                // continues.
                client_.Shutdown(SocketShutdown.Send);
            }
            catch (System.Net.Sockets.SocketException e)
            {
                singletonInstance_.log_.DebugLog_XpnTcp("[TCPSocket.Shutdown] : state(" + state_ + "), + SocketException(" + e.ErrorCode + "), " + strLocalEndPoint_ + "<->" + strRemoteEndPoint_);
            }
            client_.Close();

			// Fires only on the Connected-to-Disconnected transition above, passing the caller's
			// reason code.
			if (onClose_ != null)
			{
				onClose_(this, disconnectReason, onCloseContext_);
			}
			return true;
		}

		/// <summary>
		/// Raised from Connect's SocketException path; invokes the network-error handler only when
		/// one has been set.
		/// </summary>
		private void OnNetworkError()
		{
			singletonInstance_.log_.DebugLog_XpnTcp("[TCPSocket.Shutdown] state(" + state_ + "), OnNetworkError");
			if (onNetworkError_ != null)
			{
				onNetworkError_(this, onNetworkErrorContext_);
			}
		}
		/// <summary>
		/// Logs a security-error line but reuses the network-error handler and its context.
		/// </summary>
		private void OnSecuityError()
		{
			singletonInstance_.log_.DebugLog_XpnTcp("[TCPSocket.Shutdown] state(" + state_ + "), OnSecurityError");
			if (onNetworkError_ != null)
			{
				onNetworkError_(this, onNetworkErrorContext_);
			}
		}
	}
}
