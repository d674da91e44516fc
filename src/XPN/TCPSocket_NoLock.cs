/*
 * Wraps one IPv4 TCP socket behind ITCPSocket using the asynchronous Begin/End socket calls, whose
 * completion callbacks do not touch the object directly but post results into queues. Connect
 * starts BeginConnect, and OnAsyncConnected queues a ConnectResult whose callback is OnConnected.
 * OnConnected records the endpoints, marks the socket connected, registers receiveResultQueue_
 * with the client's queue collection and starts the first receive. Each OnAsyncReceived completion
 * queues a ReceiveResult and starts the next read while reads succeed, and OnReceived takes the
 * fields of such a result to feed readStream_ and the onReceived_ handler or to close. Close
 * unregisters the queue, shuts the socket down once per connection and raises onClose_.
 */
using System;
using System.Net.Sockets;
using System.Net;
using System.Collections.Generic;
using Common;
using DRADAVIO.Client;


namespace XPN
{
	public class TCPSocket_NoLock : ITCPSocket
	{
		/// <summary>
		/// Status codes stored in ReceiveResult.errorCode. OnAsyncReceived starts another read only
		/// after ReceiveError_Ok, and OnReceived closes with one reason for ReadStreamClosed,
		/// another for ObjectDisposedException and -1 for any other failure.
		/// </summary>
		internal enum ReceiveError
		{
			ReceiveError_Ok 							= 0,
			ReceiveError_ReadStreamClosed				= 1,
			ReceiveError_Disconnected					= 2,
			ReceiveError_ArgumentNullException			= 3,
			ReceiveError_ArgumentOutOfRangeException	= 4,
			ReceiveError_ArgumentException				= 5,
			ReceiveError_ObjectDisposedException		= 6,
			ReceiveError_InvalidOperationException		= 7,
			ReceiveError_SocketException				= 8,
			ReceiveError_Exception						= 9,
			ReceiveError_InvalidReceiveBytes	= 10,
		}

		private enum SocketState {
			Connected    = 0,
			Disconnected = 1,
		}
		/// <summary>
		/// Starts Disconnected; only OnConnected sets Connected and only Close sets it back. Send
		/// refuses to write while Disconnected, and Close relies on it so onClose_ fires once per
		/// connection.
		/// </summary>
		SocketState state_ = SocketState.Disconnected;
		/// <summary>
		/// Created once per instance and never replaced. Close disposes it, so a later Connect on
		/// the same instance fails in BeginConnect and returns false through the
		/// ObjectDisposedException branch.
		/// </summary>
		Socket client_ = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
		byte[] readBuffer_;
		ITCPSocket.TCPSocketConnectEventHandler onConnected_;
		private object onConnectedContext_;
		ITCPSocket.TCPSocketEventHandler onReceived_;
		private object onReceivedContext_;
		ITCPSocket.TCPSocketCloseEventHandler onClose_;
		private object onCloseContext_;
		ITCPSocket.TCPSocketEventHandler onNetworkError_;
		private object onNetworkErrorContext_;
		private object data_;
		XPNStream readStream_ = new XPNStream();
		private string strLocalEndPoint_	= "NotConnected";
		private string strRemoteEndPoint_	= "NotConnected";
		const string NOT_CONNECTED			= "NotConnected";
		SingletonManager singletonInstance_;
		
		/// <summary>
		/// Carries what the static OnAsyncConnected needs, since it gets no instance: the socket to
		/// finish, the queue to post to, and the callback to attach to the result.
		/// </summary>
		internal class AsyncConnectContext {
			public Socket						s_;
			public ConnectResultQueue			connectResultQueue_;
			public ITCPSocket.OnConnectCallback resultCallback;
		}

		/// <summary>
		/// Per-read state for OnAsyncReceived. The default buffer is 1024 bytes; OnConnected swaps
		/// in readBuffer_ for the first read only.
		/// </summary>
		internal class AsyncReceiveContext_NoLock {
			public const int		BufferSize = 1024;
			public TCPSocket_NoLock	tcpSocket_;
			public Socket			s_;
			public ReceiveResultQueue_NoLock	receiveResultQueue_;
			public byte[] buffer = new byte[BufferSize];

		}

		/// <summary>
		/// One queue per socket, added to the client's recvQueueCollection_ before the first
		/// receive and removed in Close or when that receive cannot start.
		/// </summary>
		internal ReceiveResultQueue_NoLock receiveResultQueue_ = new ReceiveResultQueue_NoLock();

		/// <summary>
		/// Sizes readBuffer_ from the socket's receive buffer size, falling back to 1024 bytes if
		/// reading that property throws.
		/// </summary>
		internal TCPSocket_NoLock(SingletonManager singletonInstance)
		{
			singletonInstance_ = singletonInstance;
			
			try
			{
				readBuffer_ = new byte[client_.ReceiveBufferSize];
			}
			catch
			{
				readBuffer_ = new byte[AsyncReceiveContext_NoLock.BufferSize];
			}
		}
		
		/// <summary>
		/// Completion callback for BeginConnect. The result is posted in finally, so one result is
		/// queued on every path, including the early return after a completed connect.
		/// </summary>
		internal static void OnAsyncConnected(IAsyncResult result) {
			AsyncConnectContext context = (AsyncConnectContext)result.AsyncState;
			
			ITCPSocket.ConnectResult connectResult = new ITCPSocket.ConnectResult();
			connectResult.onConnectedCallback = context.resultCallback;
			connectResult.socket_ = context.s_;
			try {	
				// EndConnect throws on failure and the catches map it to a connect error code; a
				// completion that leaves Connected false is reported as ConnectError_NotConnected.
				context.s_.EndConnect(result);
				if (context.s_.Connected == false) {
					connectResult.errorCode = (int)ConnectError.ConnectError_NotConnected;
					connectResult.socketErrorCode = 0;
					connectResult.errorMessage = string.Empty;
					connectResult.stackTrace = string.Empty;
				} else {
					connectResult.errorCode = (int)ConnectError.ConnectError_Ok;
					connectResult.socketErrorCode = 0;
					connectResult.errorMessage = string.Empty;
					connectResult.stackTrace = string.Empty;
				}
				return ;
			}
			catch (SocketException socketException) {
				connectResult.errorCode = (int)ConnectError.ConnectError_SocketException;
				connectResult.socketErrorCode = socketException.ErrorCode;
				connectResult.errorMessage = string.Empty;
				connectResult.stackTrace = socketException.StackTrace;
			}
			catch (System.Exception e) {
				connectResult.errorCode = (int)ConnectError.ConnectError_Exception;
				connectResult.socketErrorCode = 0;
				connectResult.errorMessage = e.Message;
				connectResult.stackTrace = e.StackTrace;
			}
			finally {			
				context.connectResultQueue_.Enqueue(connectResult);
			}
		}
		
		/// <summary>
		/// Completion callback for BeginReceive. It turns the outcome into a ReceiveResult, posts
		/// it, and starts the next read only when data arrived, so the chain runs until a zero-byte
		/// read or an error.
		/// </summary>
		internal static void OnAsyncReceived(IAsyncResult result) {
			AsyncReceiveContext_NoLock context = (AsyncReceiveContext_NoLock)result.AsyncState;
			ReceiveResultQueue_NoLock.ReceiveResult receiveResult = new ReceiveResultQueue_NoLock.ReceiveResult();
			receiveResult.tcpSocket			= context.tcpSocket_;
			receiveResult.errorCode			= (int)ReceiveError.ReceiveError_Ok;
			receiveResult.socketErrorCode	= 0;
			receiveResult.errorMessage		= string.Empty;
			receiveResult.bytes				= 0;
			receiveResult.buffer			= null;
			int recvBytes = 0;
		
			try
			{
				recvBytes = context.s_.EndReceive(result);
				
				receiveResult.bytes		= recvBytes;
				receiveResult.buffer	= context.buffer;
				
				// Zero bytes from EndReceive means the peer closed its side; the result still
				// carries the buffer but ends the read chain.
				if( recvBytes == 0) {
					receiveResult.errorCode= (int)ReceiveError.ReceiveError_ReadStreamClosed;
					
				} else if (recvBytes < 0) {
					receiveResult.errorCode= (int)ReceiveError.ReceiveError_InvalidReceiveBytes;

				}
				
			}
			
			catch(SocketException e)
			{
				receiveResult.errorCode			= (int)ReceiveError.ReceiveError_SocketException;
				receiveResult.socketErrorCode	= e.ErrorCode;
				receiveResult.errorMessage		= e.Message;
			}
			catch(ArgumentNullException ane)
			{
				// ArgumentNullException is caught before ArgumentException, and
				// ObjectDisposedException before InvalidOperationException, because each derives
				// from the later type; ArgumentOutOfRangeException has no catch of its own here
				// and is reported as ReceiveError_ArgumentException.
				receiveResult.errorCode			= (int)ReceiveError.ReceiveError_ArgumentNullException;
				receiveResult.socketErrorCode	= 0;
				receiveResult.errorMessage		= ane.Message;
			}
			catch(ArgumentException ae)
			{
				receiveResult.errorCode			= (int)ReceiveError.ReceiveError_ArgumentException;
				receiveResult.socketErrorCode	= 0;
				receiveResult.errorMessage		= ae.Message;
			}
			catch(ObjectDisposedException ode)
			{
				receiveResult.errorCode			= (int)ReceiveError.ReceiveError_ObjectDisposedException;
				receiveResult.socketErrorCode	= 0;
				receiveResult.errorMessage		= ode.Message;
			}
			catch(InvalidOperationException  ioe)
			{
				receiveResult.errorCode			= (int)ReceiveError.ReceiveError_InvalidOperationException;
				receiveResult.socketErrorCode	= 0;
				receiveResult.errorMessage		= ioe.Message;
			}
			catch (System.Exception e) {
				receiveResult.errorCode			= (int)ReceiveError.ReceiveError_Exception;
				receiveResult.socketErrorCode	= 0;
				receiveResult.errorMessage		= e.Message;
			}
			finally
			{
				context.receiveResultQueue_.Enqueue(receiveResult);
			}
		
		
			// A fresh context brings a new 1024-byte buffer, so the next read does not overwrite
			// the buffer just handed to the queued result.
			if(receiveResult.errorCode == (int)ReceiveError.ReceiveError_Ok) {
				AsyncReceiveContext_NoLock asyncReceiveContext = new AsyncReceiveContext_NoLock();
				asyncReceiveContext.s_					= context.s_;
				asyncReceiveContext.tcpSocket_			= context.tcpSocket_;
				asyncReceiveContext.receiveResultQueue_	= context.receiveResultQueue_;
				try {
					asyncReceiveContext.s_.BeginReceive(asyncReceiveContext.buffer, 0, asyncReceiveContext.buffer.Length, 
					                 SocketFlags.None,
					           		 new AsyncCallback(OnAsyncReceived), 
					              	 asyncReceiveContext);
				} catch (Exception e) {
					// If the next read cannot start, no completion will follow, so the failure is
					// posted as its own result; here ArgumentOutOfRangeException gets its own
					// code, unlike the catches above.
					ReceiveResultQueue_NoLock.ReceiveResult nextReceiveResult = new ReceiveResultQueue_NoLock.ReceiveResult();
					nextReceiveResult.tcpSocket		= context.tcpSocket_;
					nextReceiveResult.errorCode		= (int)ReceiveError.ReceiveError_Ok;
					nextReceiveResult.socketErrorCode	= 0;
					nextReceiveResult.errorMessage		= string.Empty;
					nextReceiveResult.bytes			= 0;
					nextReceiveResult.buffer			= null;
					if(e is ArgumentNullException) {
						nextReceiveResult.errorCode		= (int)ReceiveError.ReceiveError_ArgumentNullException;
						nextReceiveResult.socketErrorCode	= 0;
						nextReceiveResult.errorMessage		= e.Message;

					}  else if(e is ObjectDisposedException) {
						nextReceiveResult.errorCode		= (int)ReceiveError.ReceiveError_ObjectDisposedException;
						nextReceiveResult.socketErrorCode	= 0;
						nextReceiveResult.errorMessage		= e.Message;

					} else if(e is ArgumentOutOfRangeException) {
						nextReceiveResult.errorCode		= (int)ReceiveError.ReceiveError_ArgumentOutOfRangeException;
						nextReceiveResult.socketErrorCode	= 0;
						nextReceiveResult.errorMessage		= e.Message;

					} else if(e is SocketException) {
						nextReceiveResult.errorCode		= (int)ReceiveError.ReceiveError_SocketException;
						nextReceiveResult.socketErrorCode	= 0;
						nextReceiveResult.errorMessage		= e.Message;
					} else {
						nextReceiveResult.errorCode		= (int)ReceiveError.ReceiveError_Exception;
						nextReceiveResult.socketErrorCode	= 0;
						nextReceiveResult.errorMessage		= e.Message;
					}
					asyncReceiveContext.receiveResultQueue_.Enqueue(nextReceiveResult);
				}
			}
			
		}
		
		/// <summary>
		/// Returns true once the connect is under way; the outcome arrives later as a queued
		/// ConnectResult whose callback is OnConnected. IPAddress.Parse and the IPEndPoint
		/// constructor run before the try, so a malformed address or out-of-range port throws to
		/// the caller instead of returning false.
		/// </summary>
		public override bool Connect(string ip, int port)
		{
			IPAddress ipAddress = IPAddress.Parse(ip);
			IPEndPoint endPoint = new IPEndPoint(ipAddress, port);
			
			singletonInstance_.log_.DebugLog_XpnTcp("[Connect TCPSocket()] state(" + state_ + "), connect to " + endPoint.ToString());
			
			try
			{
				AsyncConnectContext context = new AsyncConnectContext();
				context.s_						= client_;
				context.resultCallback			= new ITCPSocket.OnConnectCallback( OnConnected );
				context.connectResultQueue_		= singletonInstance_.dradavioClient_.GetConnectResultQueue();
				client_.BeginConnect(endPoint, new AsyncCallback(OnAsyncConnected), context);
				
			}
			catch (ArgumentNullException e)
			{
				singletonInstance_.log_.DebugLog_XpnTcp("[Connect TCPSocket()] state(" + state_ + "), " + e.ToString());
				return false;
			}
			catch (ArgumentOutOfRangeException e)
			{
				singletonInstance_.log_.DebugLog_XpnTcp("[Connect TCPSocket()] state(" + state_ + "), " + e.ToString());
				return false;
			}
			catch (SocketException e)
			{
				singletonInstance_.log_.DebugLog_XpnTcp("[Connect TCPSocket() state(" + state_ + "), " + "SocketError(" + e.ErrorCode + ")]");
				singletonInstance_.log_.DebugLog_XpnTcp(e.StackTrace);
				OnNetworkError();
				return false;
			}
			catch (ObjectDisposedException e)
			{
				singletonInstance_.log_.DebugLog_XpnTcp("[Connect TCPSocket()] state(" + state_ + "), " + e.ToString());
				return false;
			}
			return true;
		}

		/// <summary>
		/// Sends synchronously on the calling thread. Returns true only when Connected and the
		/// whole range was written; a short write returns false without closing, while any
		/// exception closes the socket and so raises onClose_.
		/// </summary>
		public override bool Send(byte[] byteArray, uint offset, uint length)
		{
			if(state_ == SocketState.Disconnected)
			{
				singletonInstance_.log_.DebugLog_XpnTcp("[Send TCPSocket()] state(" + state_ + "), Error : Write on disconnected socket");
				return false;
			}

			int sent;
			bool ret;
			try
			{
				// offset and length are cast to int; a value above int.MaxValue becomes negative,
				// Socket.Send throws, and the general catch closes the socket.
				sent = client_.Send(byteArray, (int)offset, (int)length, SocketFlags.None);
				singletonInstance_.log_.DebugLog_XpnTcp("[TCPSocket.Send(" + sent + "[" + length + "])] state(" + state_ + ")" + ", " + strLocalEndPoint_ + "<->" + strRemoteEndPoint_);
				singletonInstance_.log_.DebugLog_XpnTcp_Pakcket(byteArray, offset, (uint)sent);
				ret = (sent == length);
			}
			catch (SocketException e)
			{
				singletonInstance_.log_.DebugLog_XpnTcp("[Send TCPSocket() : " +
				                  "SocketError(" + e.ErrorCode + ")] state(" + state_ + "), " 
				                  + e.Message);
				singletonInstance_.log_.DebugLog_XpnTcp(e.StackTrace);

				// MainThreadにエラー発生を通知
				Close(1130250);
				ret = false;
			}
			catch (Exception e)
			{
				singletonInstance_.log_.DebugLog_XpnTcp("[Send TCPSocket()] state(" + state_ + "), " + e.Message);
				singletonInstance_.log_.DebugLog_XpnTcp(e.StackTrace);

				// MainThreadにエラー発生を通知
				Close(1130250);
				ret = false;
			}

			return ret;
		}
		
		public bool SendStream(XPNStream Stream)
		{
			return this.Send(Stream.GetByteArray(),0,Stream.GetLength());
		}
		
		/*
		* 上位層のデータを設定する。
		*/
		public override void SetData(object data) {
			// This class never reads data_ itself; it only keeps it for GetData.
			data_ = data;
		}
		
		/*
		* 上位層のデータを取得する。
		*/
		public override object GetData() {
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

		/// <summary>
		/// Each setter replaces the previous handler; the context object is handed back unchanged
		/// on every invocation.
		/// </summary>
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
		/// On success the bytes go into readStream_, onReceived_ runs, and readStream_ is reset
		/// right after, so the handler must take what it needs during the call. Failures close only
		/// while Connected, so results arriving after Close do nothing.
		/// </summary>
		public void OnReceived(byte[] buffer, int bytesReceived, int errorCode, int socketError, string errorMsg)
		{
			singletonInstance_.log_.DebugLog_XpnTcp("[TCPSocket.OnReceived] bytes(" + bytesReceived + "), error(" + errorCode + "), socketError(" + socketError + "), state(" + state_ + "), " + strLocalEndPoint_ + "<->" + strRemoteEndPoint_);
			if(errorCode == (int)ReceiveError.ReceiveError_Ok)
			{
				readStream_.Write(buffer, bytesReceived);
				singletonInstance_.log_.DebugLog_XpnTcp_Packet(readStream_, buffer, bytesReceived, bytesReceived);
				if(onReceived_ != null)
					onReceived_( this, onReceivedContext_);
				readStream_.Reset();
				
			}
			else if(errorCode == (int)ReceiveError.ReceiveError_ReadStreamClosed)
			{
				// Peer closed: close with the reason kept for that case; later results find
				// Disconnected and are ignored.
				if(state_ == SocketState.Connected)
					Close(1130251);
			}
			else
			{
				if(state_ == SocketState.Connected) 
				{
					int disconnectReason = 0;
					if(errorCode == (int)ReceiveError.ReceiveError_ObjectDisposedException) {
						disconnectReason = 1130252;
					} else {
						disconnectReason = -1;
					}
						
					Close(disconnectReason);
				}
			}
			
		}

		/*******************************************************
		 * OnConnected
		 *******************************************************
		 */
		private void OnConnected(Socket s, int errorCode, int socketError, string errorMsg, string stackTrace)
		{
			if(s != client_)
			{
				singletonInstance_.log_.DebugLog_XpnTcp(
					"[TCPSocket.OnConnected] An OnConnected event arrived, but socket does not match. The event is ignored.");
				return;
			}
			if(errorCode == (int)ConnectError.ConnectError_Ok)
			{
				try
				{
					// Read once here and reused by every later log line and by GetLocalEndPoint
					// and GetRemoteEndPoint.
					strLocalEndPoint_ = client_.LocalEndPoint.ToString();
					strRemoteEndPoint_ = client_.RemoteEndPoint.ToString();
				}
				catch(SocketException e)
				{
					singletonInstance_.log_.DebugLog_XpnTcp("[TCPSocket.OnConnected] failed to get endpoint. socketError(" + e.ErrorCode + ")");
					onConnected_(this, onConnectedContext_, (int)ConnectError.ConnectError_SocketException);
				}
				catch(Exception e)
				{
					singletonInstance_.log_.DebugLog_XpnTcp("[TCPSocket.OnConnected] failed to get endpoint. (" + e.ToString() + ")");
					onConnected_(this, onConnectedContext_, (int)ConnectError.ConnectError_Exception);
				}

				state_ = SocketState.Connected;
				
				singletonInstance_.log_.DebugLog_XpnTcp("[TCPSocket.OnConnected] state(" + state_ + "), " + strLocalEndPoint_ + "<->" + strRemoteEndPoint_);
				
				AsyncReceiveContext_NoLock receiveContext = new AsyncReceiveContext_NoLock();
				receiveContext.s_						= client_;
				receiveContext.tcpSocket_				= this;
				receiveContext.receiveResultQueue_		= receiveResultQueue_;
				receiveContext.buffer					= readBuffer_;
				int connectErrorCode = (int)ConnectError.ConnectError_Ok;
				try
				{
					// Registered before the read starts, so the queue is already in the collection
					// when the first result can be posted; on failure it is removed and the
					// handler gets ConnectError_ReceivePendingFailed.
					singletonInstance_.dradavioClient_.recvQueueCollection_.Add(receiveResultQueue_);
					client_.BeginReceive(receiveContext.buffer, 0, receiveContext.buffer.Length, 
		                         SocketFlags.None,
		            			 new AsyncCallback(OnAsyncReceived), 
		               			 receiveContext);
				}
				catch(Exception e)
				{
					singletonInstance_.dradavioClient_.recvQueueCollection_.Remove(receiveResultQueue_);
					singletonInstance_.log_.DebugLog_XpnTcp("[TCPSocket.OnConnected] state(" + state_ + "), ReceivePendingFailed (" + e.Message + ") : " + strLocalEndPoint_ + "<->" + strRemoteEndPoint_);
					connectErrorCode = (int)ConnectError.ConnectError_ReceivePendingFailed;
				}

				if(onConnected_ != null)
					onConnected_(this, onConnectedContext_, connectErrorCode);

			}
			else
			{
				singletonInstance_.log_.DebugLog_XpnTcp("[TCPSocket.OnConnected] state(" + state_ + "), errorCode(" + errorCode + "), socketError(" + socketError + "), errorMsg(" + errorMsg + ")");
				onConnected_(this, onConnectedContext_, errorCode);
				
			}
		}
		
		private bool IsConnected(SocketState state)
		{
			return (state != SocketState.Disconnected);
		}

		/// <summary>
		/// Always returns true. The queue is unregistered even when already disconnected, so
		/// repeated calls are harmless; shutdown, socket close and onClose_ happen only on the
		/// first call after a connection.
		/// </summary>
		public override bool Close(int disconnectReason)
		{
			singletonInstance_.log_.DebugLog_XpnTcp("[TCPSocket.Close] : state(" + state_ + "), " + strLocalEndPoint_ + "<->" + strRemoteEndPoint_);

			// ReceiveResultQueueの登録を解除
			singletonInstance_.dradavioClient_.recvQueueCollection_.Remove(receiveResultQueue_);

			// 切断されていればそのままリターン
			if(!IsConnected(state_))
			{
				return true;
			}
			// State changes before the handler runs, so a Close called again from onClose_ or from
			// a later receive result returns early.
			state_ = SocketState.Disconnected;

			// clientにシャットダウンをクライアントの実装に依存するかもしれないが、呼んでおく
			try
			{
				// Only the send side is shut down; a SocketException here is logged and Close
				// still runs.
				client_.Shutdown(SocketShutdown.Send);
			}
			catch(SocketException e)
			{
				singletonInstance_.log_.DebugLog_XpnTcp("[TCPSocket.Shutdown] : state(" + state_ + "), + SocketException(" + e.ErrorCode + "), " + strLocalEndPoint_ + "<->" + strRemoteEndPoint_);
			}
			client_.Close();

			// イベントを通知する
			if(onClose_ != null) {
				onClose_(this, disconnectReason, onCloseContext_);
			}

			return true;
		}

		private void OnNetworkError()
		{
			singletonInstance_.log_.DebugLog_XpnTcp("[TCPSocket.Shutdown] state(" + state_ + "), OnNetworkError");
			
			if(onNetworkError_ != null) {
				onNetworkError_(this, onNetworkErrorContext_);
			}
		}
		
		private void OnSecuityError()
		{
			singletonInstance_.log_.DebugLog_XpnTcp("[TCPSocket.Shutdown] state(" + state_ + "), OnSecurityError");
			
			if(onNetworkError_ != null) {
				onNetworkError_(this, onNetworkErrorContext_);
			}
		}

	}
	
}
