using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using Common;
using XPN;

namespace XRPC
{
	/// <summary>
	/// Called with the loaded answer, or with a null answer and an error code when its remote is freed
	/// first. An answer that does not load is dropped as a bad packet and its call is not answered.
	/// </summary>
	internal delegate void OnAnswer( IMessage answer, int errorCode, object context );

	/// <summary>
	/// The remote end of one peer's session: calls made through it are answered by that end.
	/// </summary>
	internal interface IRemote
	{
		bool Call( IMessage arg, IMessage answer, OnAnswer onAnswer, object context );
	}

	/// <summary>
	/// The RPC layer over XPN peers. An RPC packet is a kind byte (call, answer or one-way call), a
	/// call id, the RPC's name (the argument class name less its ReqArg_/AnsArg_/Args_ prefix) and
	/// the argument message. Received packets reach it through the peer's event hook.
	/// </summary>
	internal class XRPC
	{
		public const byte KIND_CALL = 0;
		public const byte KIND_ANSWER = 1;
		public const byte KIND_ONEWAY = 2;

		const string HOOK_NAME = "XRPC";

		class Remote : IRemote
		{
			public XRPC xrpc_;
			public IPeer peer_;
			public uint xpnId_;
			public bool freed_;

			public bool Call( IMessage arg, IMessage answer, OnAnswer onAnswer, object context )
			{
				return xrpc_.Call( this, arg, answer, onAnswer, context );
			}
		}

		class PendingCall
		{
			public Remote remote_;
			public IMessage answer_;
			public OnAnswer onAnswer_;
			public object context_;
		}

		SingletonManager singletonInstance_;
		uint nextCallId_ = 1;
		Dictionary<uint, PendingCall> pendingCalls_ = new Dictionary<uint, PendingCall>();

		public XRPC( SingletonManager singletonInstance )
		{
			singletonInstance_ = singletonInstance;
		}

		public void XRPCInit( IPeer peer )
		{
			peer.UnhookEventCallback( HOOK_NAME );
			peer.HookEventCallback( OnPeerEvent, HOOK_NAME, this );
		}

		public void XRPCUninit( IPeer peer )
		{
			peer.UnhookEventCallback( HOOK_NAME );
			singletonInstance_.xrpcStub_.Unregister( peer );
		}

		public IRemote GetRemote( IPeer peer, uint xpnId )
		{
			Remote remote = new Remote();
			remote.xrpc_ = this;
			remote.peer_ = peer;
			remote.xpnId_ = xpnId;
			return remote;
		}

		/// <summary>
		/// Calls still waiting on the remote are answered with the reason and dropped.
		/// </summary>
		public void FreeRemote( IRemote remote, int reason )
		{
			Remote freed = (Remote)remote;
			freed.freed_ = true;
			List<PendingCall> dropped = new List<PendingCall>();
			foreach ( KeyValuePair<uint, PendingCall> item in new List<KeyValuePair<uint, PendingCall>>( pendingCalls_ ) )
			{
				if ( item.Value.remote_ == freed )
				{
					pendingCalls_.Remove( item.Key );
					dropped.Add( item.Value );
				}
			}
			foreach ( PendingCall call in dropped )
			{
				call.onAnswer_( null, reason, call.context_ );
			}
		}

		public static string GetRPCName( IMessage arg )
		{
			string name = arg.GetName();
			foreach ( string prefix in new string[] { "ReqArg_", "AnsArg_", "Args_" } )
			{
				if ( name.StartsWith( prefix ) )
				{
					return name.Substring( prefix.Length );
				}
			}
			return name;
		}

		public static byte[] Encode( byte kind, uint callId, IMessage arg )
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter( ms );
			bw.Write( kind );
			XDR.Translator.Serializer.SaveUInt( bw, callId );
			XDR.Translator.Serializer.SaveString( bw, GetRPCName( arg ), "utf-8" );
			arg.Save( bw );
			bw.Flush();
			return ms.ToArray();
		}

		bool Call( Remote remote, IMessage arg, IMessage answer, OnAnswer onAnswer, object context )
		{
			if ( remote.freed_ )
			{
				return false;
			}

			uint callId = nextCallId_++;
			if ( !remote.peer_.Send( remote.xpnId_, Encode( KIND_CALL, callId, arg ), null, 0 ) )
			{
				return false;
			}

			PendingCall call = new PendingCall();
			call.remote_ = remote;
			call.answer_ = answer;
			call.onAnswer_ = onAnswer;
			call.context_ = context;
			pendingCalls_[callId] = call;
			return true;
		}

		PlugInReturnType OnPeerEvent( IPeer peer, EventID evtId, Event evt, object callbackContext, object hookContext )
		{
			if ( evtId != EventID.EVTID_RECEIVED )
			{
				return PlugInReturnType.HOOK_PASS;
			}

			BinaryReader reader = ( (EVT_RECEIVED)evt ).recvedBuffer;
			try
			{
				byte kind = reader.ReadByte();
				uint callId = XDR.Translator.Serializer.LoadUInt( reader );
				string name = XDR.Translator.Serializer.LoadString( reader, "utf-8" );

				if ( kind == KIND_ANSWER )
				{
					PendingCall call;
					if ( pendingCalls_.TryGetValue( callId, out call ) )
					{
						pendingCalls_.Remove( callId );
						call.answer_.Load( reader );
						call.onAnswer_( call.answer_, 0, call.context_ );
					}
				}
				else if ( !singletonInstance_.xrpcStub_.Dispatch( peer, name, reader ) )
				{
					singletonInstance_.log_.DebugLog( "[XRPC] no handler for " + name );
				}
			}
			catch ( Exception ex )
			{
				singletonInstance_.log_.DebugLog( "[XRPC] bad packet : " + ex.Message );
			}

			return PlugInReturnType.HOOK_RETURN;
		}
	}

	/// <summary>
	/// The handlers of the calls a server makes to this client, registered per peer by name.
	/// </summary>
	internal class XRPCStub
	{
		public delegate void Handler( IMessage arg );

		class Entry
		{
			public Func<IMessage> create_;
			public Handler handler_;
		}

		Dictionary<IPeer, Dictionary<string, Entry>> handlers_ = new Dictionary<IPeer, Dictionary<string, Entry>>();

		public void Register( IPeer peer, string name, Func<IMessage> create, Handler handler )
		{
			if ( !handlers_.ContainsKey( peer ) )
			{
				handlers_[peer] = new Dictionary<string, Entry>();
			}

			Entry entry = new Entry();
			entry.create_ = create;
			entry.handler_ = handler;
			handlers_[peer][name] = entry;
		}

		public void Unregister( IPeer peer )
		{
			handlers_.Remove( peer );
		}

		public bool Dispatch( IPeer peer, string name, BinaryReader reader )
		{
			Dictionary<string, Entry> entries;
			Entry entry;
			if ( !handlers_.TryGetValue( peer, out entries ) || !entries.TryGetValue( name, out entry ) )
			{
				return false;
			}

			IMessage arg = entry.create_();
			arg.Load( reader );
			entry.handler_( arg );
			return true;
		}
	}
}
