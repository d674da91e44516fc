namespace Common
{
	/// <summary>
	/// The objects one DRADAVIOClient shares with everything it creates.
	/// </summary>
	internal class SingletonManager
	{
		public DRADAVIO.Client.DRADAVIOClient dradavioClient_;
		public Log log_;
		public XPN.Engine engine_;
		public XRPC.XRPC xrpc_;
		public XRPC.XRPCStub xrpcStub_;

		public void Init(DRADAVIO.Client.DRADAVIOClient dradavioClient, Log log, XPN.Engine engine, XRPC.XRPC xrpc, XRPC.XRPCStub xrpcStub)
		{
			dradavioClient_ = dradavioClient;
			log_ = log;
			engine_ = engine;
			xrpc_ = xrpc;
			xrpcStub_ = xrpcStub;
		}
	}
}
