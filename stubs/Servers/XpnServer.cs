// Stand-in for the host side of the game's XPN sessions: accepts TCP links, answers the TCP_TP
// handshake (plain or secure), sends AnsJoinSession with the host's and the client's ids, then
// carries RPC packets in direct messages, each frame with its transport sequence number.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;

using XPN;
using XPN.Security;
using XPN.TCP_TP;

namespace Servers
{
	public class Connection
	{
		internal TcpClient client_;
		internal CryptoManager crypto_;
		internal ushort sendSeq_;
		internal ushort recvSeq_;
		public uint xpnId;
		public object user;

		internal void SendFrame(byte flag, byte[] payload)
		{
			lock (this)
			{
				if (crypto_ != null && flag == TCPTransportProvider.FLAG_USER)
					payload = crypto_.Encrypt(payload);
				XPNMemory packet = new XPNMemory((uint)payload.Length + TcpTransportHeader.GetHeaderSize());
				packet.Write(payload, (uint)payload.Length);
				TcpTransportHeader header = new TcpTransportHeader();
				header.payloadLength = (uint)payload.Length;
				header.sequence = sendSeq_++;
				header.flag = flag;
				header.Save(packet);
				try
				{
					client_.GetStream().Write(packet.GetByteArray(), (int)packet.GetOffset(), (int)packet.GetLength());
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Sends an RPC packet (an answer or a one-way call) as a direct message.
		/// </summary>
		internal void SendRpc(byte kind, uint callId, XRPC.IMessage arg)
		{
			byte[] rpc = XRPC.XRPC.Encode(kind, callId, arg);
			XPNMemory msg = new XPNMemory((uint)rpc.Length + 2);
			msg.Write(rpc, (uint)rpc.Length);
			msg.WriteByte(0);
			new DirectMsg().Save(msg);
			SendFrame(TCPTransportProvider.FLAG_USER, msg.ToArray());
		}

		public void Send(XRPC.IMessage arg)
		{
			SendRpc(XRPC.XRPC.KIND_ONEWAY, 0, arg);
		}

		public void Close()
		{
			client_.Close();
		}
	}

	public abstract class XpnServer
	{
		public const uint HOST_XPN_ID = 1;

		TcpListener listener_;
		uint nextXpnId_ = HOST_XPN_ID + 1;
		protected readonly object lock_ = new object();
		readonly List<Connection> connections_ = new List<Connection>();

		/// <summary>
		/// When set, the secure handshake sends a key hash that does not match the key.
		/// </summary>
		public bool breakKeyHash;

		public int Port { get { return ((IPEndPoint)listener_.LocalEndpoint).Port; } }

		public string XpnAddress { get { return "XPN:/p=XTCP;ip=127.0.0.1;port=" + Port; } }

		protected XpnServer(int port)
		{
			listener_ = new TcpListener(IPAddress.Loopback, port);
			listener_.Start();
			new Thread(AcceptLoop) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			listener_.Stop();
			lock (lock_)
			{
				foreach (Connection connection in connections_.ToArray())
					connection.Close();
			}
		}

		/// <summary>
		/// Fills the answer of one call: AnsArg_ and the call's name, its form number taken as _1.
		/// </summary>
		protected abstract void OnCall(Connection connection, string name, dynamic arg, dynamic answer);

		protected virtual void OnClosed(Connection connection)
		{
		}

		void AcceptLoop()
		{
			try
			{
				while (true)
				{
					Connection connection = new Connection();
					connection.client_ = listener_.AcceptTcpClient();
					new Thread(() => Serve(connection)) { IsBackground = true }.Start();
				}
			}
			catch (SocketException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
		}

		byte[] ReadFrame(Connection connection, BinaryReader reader)
		{
			TcpTransportHeader header = new TcpTransportHeader();
			header.Load(new BinaryReader(new MemoryStream(reader.ReadBytes((int)TcpTransportHeader.GetHeaderSize()))));
			if (header.sequence != connection.recvSeq_++)
				throw new IOException("sequence error");
			byte[] payload = reader.ReadBytes((int)header.payloadLength);
			if (header.flag == TCPTransportProvider.FLAG_USER && connection.crypto_ != null)
				payload = connection.crypto_.Decrypt(payload);
			return payload;
		}

		void Serve(Connection connection)
		{
			try
			{
				BinaryReader reader = new BinaryReader(connection.client_.GetStream());
				Handshake(connection, ReadFrame(connection, reader));

				lock (lock_)
				{
					connection.xpnId = nextXpnId_++;
					connections_.Add(connection);
				}
				AnsJoinSession ans = new AnsJoinSession();
				ans.xpnHostId = HOST_XPN_ID;
				ans.xpnYourId = connection.xpnId;
				XPNMemory join = new XPNMemory(AnsJoinSession.GetHeaderSize());
				ans.Save(join);
				connection.SendFrame(TCPTransportProvider.FLAG_USER, join.ToArray());

				while (true)
				{
					byte[] payload = ReadFrame(connection, reader);
					if (payload.Length < 2 || payload[0] != Header.HPSP_CMDID_DIRECT_MSG)
						continue;
					BinaryReader rpc = new BinaryReader(new MemoryStream(payload, 2, payload.Length - 2));
					byte kind = rpc.ReadByte();
					uint callId = XDR.Translator.Serializer.LoadUInt(rpc);
					string name = XDR.Translator.Serializer.LoadString(rpc, "utf-8");
					Type type = typeof(XRPC.IMessage).Assembly.GetType("DRADAVIO.Client._XRPCArgs.ReqArg_" + name);
					XRPC.IMessage arg = (XRPC.IMessage)Activator.CreateInstance(type);
					arg.Load(rpc);
					Type answerType = type.Assembly.GetType("DRADAVIO.Client._XRPCArgs.AnsArg_" + name.Substring(0, name.Length - 1) + "1");
					XRPC.IMessage answer = (XRPC.IMessage)Activator.CreateInstance(answerType);
					lock (lock_)
					{
						OnCall(connection, name, arg, answer);
					}
					connection.SendRpc(XRPC.XRPC.KIND_ANSWER, callId, answer);
				}
			}
			catch (Exception)
			{
			}
			connection.Close();
			lock (lock_)
			{
				if (connections_.Remove(connection))
					OnClosed(connection);
			}
		}

		void Handshake(Connection connection, byte[] payload)
		{
			BinaryReader reader = new BinaryReader(new MemoryStream(payload));
			if (IPAddress.NetworkToHostOrder(BitConverter.ToInt32(payload, 0)) == ReqConnect.nMsgID)
			{
				new ReqConnect().Load(reader);
				connection.SendFrame(TCPTransportProvider.FLAG_HANDSHAKE, TCPTransportProvider.MakeFrame(new AnsConnect()).ToArray());
				return;
			}

			ReqSecureConnect req = new ReqSecureConnect();
			req.Load(reader);
			RSAParameters clientKey = new RSAParameters();
			clientKey.Modulus = req.n.ToArray();
			clientKey.Exponent = req.e.ToArray();
			RSA rsa = RSA.Create();
			rsa.ImportParameters(clientKey);

			byte[] key = RandomNumberGenerator.GetBytes(4);
			byte[] iv = RandomNumberGenerator.GetBytes(4);
			AnsSecureConnect ans = new AnsSecureConnect();
			ans.IV.AddRange(iv);
			ans.Key_Cipher.AddRange(rsa.Encrypt(key, RSAEncryptionPadding.Pkcs1));
			ans.Key_SHA1.AddRange(SHA1.HashData(breakKeyHash ? iv : key));
			connection.SendFrame(TCPTransportProvider.FLAG_HANDSHAKE, TCPTransportProvider.MakeFrame(ans).ToArray());
			connection.crypto_ = new CryptoManager(key, iv);
		}
	}
}
