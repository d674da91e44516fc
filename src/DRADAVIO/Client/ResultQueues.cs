using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace DRADAVIO.Client
{
	/// <summary>
	/// Filled by socket and timer threads, drained by the game loop.
	/// </summary>
	public class ResultQueue<T>
	{
		private Queue<T> queue_ = new Queue<T>();

		public void Enqueue(T result)
		{
			lock (queue_)
			{
				queue_.Enqueue(result);
			}
		}

		public bool Dequeue(out T result)
		{
			lock (queue_)
			{
				if (queue_.Count == 0)
				{
					result = default(T);
					return false;
				}
				result = queue_.Dequeue();
				return true;
			}
		}
	}

	/// <summary>
	/// What one completed read of a socket left for the game loop.
	/// </summary>
	public class SocketReceiveResult<TSocket>
	{
		public TSocket tcpSocket;
		public int errorCode;
		public int socketErrorCode;
		public string errorMessage;
		public int bytes;
		public byte[] buffer;
		public DateTime timeStamp = DateTime.Now;
	}

	public class RequestTimeoutResultQueue : ResultQueue<uint>
	{}

	public class ConnectResultQueue : ResultQueue<XPN.ITCPSocket.ConnectResult>
	{}

	public class ReceiveResultQueue : ResultQueue<ReceiveResultQueue.ReceiveResult>
	{
		public class ReceiveResult : SocketReceiveResult<XPN.TCPSocket>
		{}
	}

	/// <summary>
	/// One socket's receive results, passed from its receive thread to the game loop without a lock.
	/// </summary>
	public class ReceiveResultQueue_NoLock
	{
		public class ReceiveResult : SocketReceiveResult<XPN.TCPSocket_NoLock>
		{}

		private ConcurrentQueue<ReceiveResult> queue_ = new ConcurrentQueue<ReceiveResult>();

		public void Enqueue(ReceiveResult result)
		{
			queue_.Enqueue(result);
		}

		public bool Dequeue(out ReceiveResult result)
		{
			return queue_.TryDequeue(out result);
		}
	}
}
