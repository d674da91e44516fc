// Stand-in for the game's directory server: answers a framed CDS_ReqChannelList (4-byte big-endian
// length, then the message) with the configured lobbies of the asked lobby type and game number,
// one row each laid out as LobbyID, IP, Port.
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Servers
{
	public class LobbyEntry
	{
		public uint lobbyId;
		public uint lobbyType;
		public long gameNo;
		public string ip;
		public int port;
	}

	public class DirectoryServer
	{
		TcpListener listener_;
		public readonly List<LobbyEntry> lobbies = new List<LobbyEntry>();

		public int Port { get { return ((IPEndPoint)listener_.LocalEndpoint).Port; } }

		public DirectoryServer(int port)
		{
			listener_ = new TcpListener(IPAddress.Loopback, port);
			listener_.Start();
			new Thread(AcceptLoop) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			listener_.Stop();
		}

		void AcceptLoop()
		{
			try
			{
				while (true)
				{
					TcpClient client = listener_.AcceptTcpClient();
					new Thread(() => Serve(client)) { IsBackground = true }.Start();
				}
			}
			catch (SocketException)
			{
			}
		}

		void Serve(TcpClient client)
		{
			using (client)
			{
				try
				{
					BinaryReader reader = new BinaryReader(client.GetStream());
					int length = IPAddress.NetworkToHostOrder(reader.ReadInt32());
					CDS_ReqChannelList req = new CDS_ReqChannelList();
					req.Load(new BinaryReader(new MemoryStream(reader.ReadBytes(length))));

					CDS_ResChannelList res = new CDS_ResChannelList();
					res.contextid = req.contextid;
					res.table = req.table;
					res.columns.AddRange(new string[] { "LobbyID", "IP", "Port" });
					lock (lobbies)
					{
						foreach (LobbyEntry lobby in lobbies)
						{
							if (lobby.lobbyType.ToString() != req.keyData[0] || lobby.gameNo.ToString() != req.keyData[1])
								continue;
							StrList row = new StrList();
							row.strList.AddRange(new string[] { lobby.lobbyId.ToString(), lobby.ip, lobby.port.ToString() });
							res.chnDataList.Add(row);
						}
					}

					MemoryStream body = new MemoryStream();
					BinaryWriter writer = new BinaryWriter(body);
					writer.Write(IPAddress.HostToNetworkOrder(res.GetLength()));
					res.Save(writer);
					writer.Flush();
					client.GetStream().Write(body.ToArray(), 0, (int)body.Length);
					client.GetStream().ReadByte();
				}
				catch (IOException)
				{
				}
			}
		}
	}
}
