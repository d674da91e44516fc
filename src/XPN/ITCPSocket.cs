/*
 * Abstract TCP socket contract used by links: callers register connect, receive and close
 * handlers, each with its own context, then connect, send byte ranges and close with a reason
 * code. It also carries one user data object per socket and exposes the read stream. Nested types
 * describe connect outcomes: an error enum, a result record for the connect callback, and the
 * three handler delegates.
 */
using System.Net.Sockets;

namespace XPN
{
	public abstract class ITCPSocket
	{
		public abstract void SetOnConnected( TCPSocketConnectEventHandler callback, object context );

		public abstract void SetOnReceived( TCPSocketEventHandler callback, object context );

		public abstract void SetOnClose( TCPSocketCloseEventHandler callback, object context );

		public abstract bool Connect( string ip, int port );

		/// <summary>
		/// Sends length bytes of byteArray starting at offset.
		/// </summary>
		public abstract bool Send( byte[] byteArray, uint offset, uint length );

		public abstract string GetLocalEndPoint();

		public abstract string GetRemoteEndPoint();

		public abstract void SetData( object data );

		public abstract object GetData();

		public abstract XPNStream GetReadStream();

		public abstract bool Close( int disconnectReason );

		internal enum ConnectError
		{
			ConnectError_Ok = 0,
			ConnectError_NotConnected,
			ConnectError_SocketException,
			ConnectError_Exception,
			ConnectError_ReceivePendingFailed,
		}

		public delegate void OnConnectCallback( Socket s, int erorCode, int socketErrorCode, string msg, string stackTrace );

		/// <summary>
		/// Holds the connect callback together with the values it takes: error codes, message,
		/// stack trace and socket.
		/// </summary>
		public class ConnectResult
		{
			public OnConnectCallback onConnectedCallback;
			public int errorCode;
			public int socketErrorCode;

			public string errorMessage;
			public string stackTrace;

			public Socket socket_;
		}

		public delegate void TCPSocketEventHandler( ITCPSocket tcpSocket, object context );
		public delegate void TCPSocketConnectEventHandler( ITCPSocket tcpSocket, object context, int error );
		public delegate void TCPSocketCloseEventHandler( ITCPSocket tcpSocket, int disconnectReason, object context );
	}

}
