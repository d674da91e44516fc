/*
 * Connect parses ip and port, opens a socket and records its link as current. The socket's
 * connect, receive and close callbacks then drive the handshake, frame splitting and teardown.
 * Each callback first checks that its link is still link_, so a socket replaced or dropped by
 * Uninit, Fail or an earlier close is ignored. Until the handshake answer arrives, failures reach
 * the caller as OnConnected with an error; after it, payloads go to OnRecved and a close goes to
 * OnDisconnected.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

using Common;
using XPN.Security;
using XPN.TCP_TP;

namespace XPN
{
	/// <summary>
	/// One TCP link at a time. Every frame is a TcpTransportHeader (payload length, sequence number,
	/// flag) and its payload; the link opens with the TCP_TP handshake (ReqConnect/AnsConnect, or
	/// ReqSecureConnect/AnsSecureConnect for a secure link, whose payloads then travel AES-encrypted).
	/// </summary>
	class TCPTransportProvider : ITransportProvider
	{
		/// <summary>
		/// A frame announcing more than 1048576 payload bytes ends the link with
		/// XPNTE_TOO_LARGE_PACKET.
		/// </summary>
		public const uint MAX_PAYLOAD_SIZE = 1024 * 1024;
		public const byte FLAG_USER = 0;
		public const byte FLAG_HANDSHAKE = 1;

		SingletonManager singletonInstance_;
		TransportProviderParams params_;
		TCPLink link_;
		/// <summary>
		/// Received bytes that do not yet form a whole frame; it is cleared on every Connect.
		/// </summary>
		MemoryStream recvBuffer_ = new MemoryStream();
		/// <summary>
		/// The private key is kept from OnSocketConnected until the handshake answer's session key
		/// is decrypted.
		/// </summary>
		RSA rsa_;
		CryptoManager crypto_;

		public TCPTransportProvider( SingletonManager singletonInstance )
		{
			singletonInstance_ = singletonInstance;
		}

		public bool Init( TransportProviderParams p )
		{
			params_ = p;
			params_.callback.OnInitCompleted( params_, true );
			return true;
		}

		public bool Uninit()
		{
			// link_ is cleared before Close, so a close callback raised by it finds a stale link
			// and reports nothing.
			TCPLink link = link_;
			link_ = null;
			if ( link != null )
			{
				link.GetTCPSocket().Close( 0 );
			}
			// With params_ null, later connect and close callbacks return early.
			params_ = null;
			return true;
		}

		public bool Connect( string targetAddr, object context )
		{
			XPNAddress addr = new XPNAddress( targetAddr );
			string ip = addr.GetValue( "ip" );
			int port;
			if ( ip == null || !int.TryParse( addr.GetValue( "port" ), out port ) )
			{
				return false;
			}

			ITCPSocket socket;
			if ( singletonInstance_.dradavioClient_.NoLock() )
			{
				socket = new TCPSocket_NoLock( singletonInstance_ );
			}
			else
			{
				socket = new TCPSocket( singletonInstance_ );
			}

			TCPLink link = new TCPLink( socket );
			link.SetConnectContext( context );
			socket.SetOnConnected( OnSocketConnected, link );
			socket.SetOnReceived( OnSocketReceived, link );
			socket.SetOnClose( OnSocketClosed, link );

			// Set before socket.Connect so that callbacks raised during the connect match link_.
			link_ = link;
			recvBuffer_.SetLength( 0 );
			try
			{
				if ( socket.Connect( ip, port ) )
				{
					return true;
				}
			}
			catch ( Exception ex )
			{
				singletonInstance_.log_.DebugLog_XpnTcp( "[TCPTransportProvider.Connect] " + ex.Message );
			}
			// On a false return or an exception the link is forgotten and no callback is made.
			link_ = null;
			return false;
		}

		public bool Disconnect( ILink link, int reason )
		{
			TCPLink tcpLink = link as TCPLink;
			if ( tcpLink == null )
			{
				return false;
			}

			tcpLink.SetDisconnectReason( reason );
			return tcpLink.GetTCPSocket().Close( reason );
		}

		public bool Send( ILink link, XPNMemory packet, uint flags )
		{
			TCPLink tcpLink = link as TCPLink;
			// Fails before the handshake is done and on any link that is no longer current.
			if ( tcpLink == null || tcpLink != link_ || !tcpLink.IsHandShaked() )
			{
				return false;
			}

			if ( tcpLink.IsSecure() )
			{
				// Only the written bytes are encrypted; the cipher goes into a new packet that
				// leaves room in front for the frame header.
				byte[] cipher = crypto_.Encrypt( packet.ToArray() );
				packet = new XPNMemory( (uint)cipher.Length + TcpTransportHeader.GetHeaderSize() );
				packet.Write( cipher, (uint)cipher.Length );
			}

			return SendFrame( tcpLink, FLAG_USER, packet );
		}

		public uint GetMaxHeaderSizeOfUserMsg()
		{
			return TcpTransportHeader.GetHeaderSize();
		}

		public static XPNMemory MakeFrame( XDR.IMessage msg )
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter( ms );
			msg.Save( bw );
			bw.Flush();

			// The capacity leaves header room in front: a 20-byte message with header size H gets
			// capacity 20 + H, and the payload starts at offset H.
			XPNMemory packet = new XPNMemory( (uint)ms.Length + TcpTransportHeader.GetHeaderSize() );
			packet.Write( ms.ToArray(), (uint)ms.Length );
			return packet;
		}

		bool SendFrame( TCPLink link, byte flag, XPNMemory packet )
		{
			TcpTransportHeader header = new TcpTransportHeader();
			// Read before the header is saved, so the length counts the payload only; Save then
			// writes the header in front of it.
			header.payloadLength = packet.GetLength();
			header.sequence = link.SendSeq();
			header.flag = flag;
			header.Save( packet );

			return link.GetTCPSocket().Send( packet.GetByteArray(), packet.GetOffset(), packet.GetLength() );
		}

		void OnSocketConnected( ITCPSocket socket, object context, int error )
		{
			TCPLink link = (TCPLink)context;
			// Ignores a stale link or a provider already uninitialised.
			if ( link != link_ || params_ == null )
			{
				return;
			}

			if ( error != 0 )
			{
				// A connect failure reaches the caller as OnConnected with the error.
				link_ = null;
				params_.callback.OnConnected( link, error, link.GetConnectContext() );
				return;
			}

			XDR.IMessage req = new ReqConnect();
			if ( params_.security )
			{
				// A new 1024-bit key is made per connection, and only its public modulus and
				// exponent are sent.
				rsa_ = RSA.Create( 1024 );
				RSAParameters key = rsa_.ExportParameters( false );
				ReqSecureConnect secureReq = new ReqSecureConnect();
				secureReq.n.AddRange( key.Modulus );
				secureReq.e.AddRange( key.Exponent );
				req = secureReq;
			}

			// The handshake request goes out with FLAG_HANDSHAKE; a send failure is not checked
			// here.
			SendFrame( link, FLAG_HANDSHAKE, MakeFrame( req ) );
		}

		void OnSocketReceived( ITCPSocket socket, object context )
		{
			TCPLink link = (TCPLink)context;
			if ( link != link_ )
			{
				return;
			}

			XPNStream stream = socket.GetReadStream();
			// New bytes are appended after the leftover from earlier reads.
			recvBuffer_.Write( stream.GetByteArray(), 0, (int)stream.GetLength() );

			// GetBuffer returns the underlying array, which can be longer than the data, so length
			// bounds every read.
			byte[] data = recvBuffer_.GetBuffer();
			int length = (int)recvBuffer_.Length;
			int pos = 0;
			uint headerSize = TcpTransportHeader.GetHeaderSize();
			// Stops if a frame handler has replaced or cleared link_.
			while ( link == link_ && length - pos >= headerSize )
			{
				TcpTransportHeader header = new TcpTransportHeader();
				header.Load( new BinaryReader( new MemoryStream( data, pos, (int)headerSize ) ) );
				if ( header.payloadLength > MAX_PAYLOAD_SIZE )
				{
					Fail( link, ErrorCode.XPNTE_TOO_LARGE_PACKET );
					return;
				}
				// A partial payload waits for more data: if 10 bytes are announced but 6 have
				// arrived, the loop breaks and the bytes are kept.
				if ( length - pos - headerSize < header.payloadLength )
				{
					break;
				}
				// The link checks the sequence number; a frame out of order ends the link.
				if ( !link.recvSeq( header.sequence ) )
				{
					Fail( link, ErrorCode.XPNTE_SEQUENCE_ERROR );
					return;
				}

				byte[] payload = new byte[header.payloadLength];
				Array.Copy( data, pos + headerSize, payload, 0, payload.Length );
				pos += (int)( headerSize + header.payloadLength );
				OnFrame( link, payload );
			}

			// The unread bytes are moved to the front: of 100 bytes with 70 consumed, 30 are kept
			// for the next read.
			if ( link == link_ )
			{
				byte[] rest = new byte[length - pos];
				Array.Copy( data, pos, rest, 0, rest.Length );
				recvBuffer_.SetLength( 0 );
				recvBuffer_.Write( rest, 0, rest.Length );
			}
		}

		void OnFrame( TCPLink link, byte[] payload )
		{
			// The first frame on a link is read as the handshake answer; its flag is not checked.
			if ( !link.IsHandShaked() )
			{
				OnHandshake( link, payload );
				return;
			}

			if ( link.IsSecure() )
			{
				payload = crypto_.Decrypt( payload );
			}

			params_.callback.OnRecved( link, 0, payload, payload.Length );
		}

		void OnHandshake( TCPLink link, byte[] payload )
		{
			BinaryReader reader = new BinaryReader( new MemoryStream( payload ) );
			try
			{
				if ( !params_.security )
				{
					AnsConnect ans = new AnsConnect();
					ans.Load( reader );
					// A nonzero answer code is passed on as the connect error.
					if ( ans.errorCode != 0 )
					{
						Fail( link, (int)ans.errorCode );
						return;
					}
					link.SetHandShaked();
				}
				else
				{
					AnsSecureConnect ans = new AnsSecureConnect();
					ans.Load( reader );
					if ( ans.errorCode != 0 )
					{
						// Any error in a secure answer is reported as security not supported.
						Fail( link, ErrorCode.XPNTE_SECURITY_NOT_SUPPORTED );
						return;
					}
					// The session key is decrypted with RSA PKCS#1, and its SHA-1 must equal the
					// hash the server sent.
					byte[] key = rsa_.Decrypt( ans.Key_Cipher.ToArray(), RSAEncryptionPadding.Pkcs1 );
					if ( !SHA1.HashData( key ).SequenceEqual( ans.Key_SHA1 ) )
					{
						Fail( link, ErrorCode.XPNTE_HANDSHAKING_FAILED );
						return;
					}
					crypto_ = new CryptoManager( key, ans.IV.ToArray() );
					// Passes the key's first four bytes, read as an Int32, along with the
					// handshake.
					link.SetHandShaked( BitConverter.ToInt32( key, 0 ) );
				}
			}
			catch ( Exception ex )
			{
				singletonInstance_.log_.DebugLog_XpnTcp( "[TCPTransportProvider.OnHandshake] " + ex.Message );
				// A load or decrypt exception is mapped to an error that depends on whether
				// security was requested.
				Fail( link, params_.security ? ErrorCode.XPNTE_SECURITY_NOT_SUPPORTED : ErrorCode.XPNTE_HANDSHAKING_FAILED );
				return;
			}

			// Reached only after a successful handshake.
			params_.callback.OnConnected( link, 0, link.GetConnectContext() );
		}

		void Fail( TCPLink link, int errorCode )
		{
			// After the handshake, a failure goes through Disconnect, and the close callback then
			// reports OnDisconnected.
			if ( link.IsHandShaked() )
			{
				Disconnect( link, errorCode );
				return;
			}

			// Before the handshake, link_ is cleared first so the close callback is ignored, and
			// the failure is reported directly as OnConnected.
			link_ = null;
			link.GetTCPSocket().Close( errorCode );
			params_.callback.OnConnected( link, errorCode, link.GetConnectContext() );
		}

		void OnSocketClosed( ITCPSocket socket, int disconnectReason, object context )
		{
			TCPLink link = (TCPLink)context;
			if ( link != link_ || params_ == null )
			{
				return;
			}

			// A close before the handshake reaches the caller as a failed connect.
			link_ = null;
			if ( link.IsHandShaked() )
			{
				params_.callback.OnDisconnected( link, disconnectReason );
			}
			else
			{
				params_.callback.OnConnected( link, disconnectReason, link.GetConnectContext() );
			}
		}
	}
}
