using System.Collections.Generic;
using System.Threading;

using Common;

namespace DRADAVIO.Client
{
	/// <summary>
	/// Pending requests, each with its answer event and timeout, and the events waiting for the
	/// game. A timeout runs on a timer thread and only hands the request id to the client, which
	/// removes the request on its next poll.
	/// </summary>
	internal class EventHandler
	{
		class RequestItem
		{
			public EventMsg eventMsg;
			public Timer timer;
		}

		private SingletonManager singletonInstance_;
		private Dictionary<uint, RequestItem> requests_ = new Dictionary<uint, RequestItem>();
		private Queue<EventMsg> events_ = new Queue<EventMsg>();
		private uint nextReqId_ = 1;

		public EventHandler(SingletonManager singletonInstance)
		{
			singletonInstance_ = singletonInstance;
		}

		/// <summary>
		/// A timeout of zero or less never expires.
		/// </summary>
		public uint InsertRequestItem(EventMsg eventMsg, int timeoutMs)
		{
			uint reqId = nextReqId_++;
			RequestItem item = new RequestItem();
			item.eventMsg = eventMsg;
			if (timeoutMs > 0)
			{
				item.timer = new Timer(OnTimeout, reqId, timeoutMs, Timeout.Infinite);
			}
			requests_[reqId] = item;
			return reqId;
		}

		public EventMsg DeleteRequestItem(uint reqId)
		{
			RequestItem item;
			if (!requests_.TryGetValue(reqId, out item))
			{
				return null;
			}

			requests_.Remove(reqId);
			if (item.timer != null)
			{
				item.timer.Dispose();
			}
			return item.eventMsg;
		}

		public void QueueEvent(EventMsg eventMsg)
		{
			events_.Enqueue(eventMsg);
		}

		public EventMsg PollEventMsg()
		{
			return (events_.Count > 0) ? events_.Dequeue() : null;
		}

		/// <summary>
		/// Hands the event to the game's callback; returns XLOERR_UNEXPECTED when there is none.
		/// </summary>
		public int Dispatch(EventMsg eventMsg)
		{
			ILobbyManagerCallback callback = singletonInstance_.dradavioClient_.GetLobbyManager().GetCallback();
			if (eventMsg == null || callback == null)
			{
				return (int)ErrorCode.XLOERR_UNEXPECTED;
			}

			callback.onDRADAVIOEvent(eventMsg);
			return (int)ErrorCode.XLOERR_OK;
		}

		private void OnTimeout(object reqId)
		{
			DRADAVIOClient client = singletonInstance_.dradavioClient_;
			if (client.GetTimeoutRequestQueue() != null)
			{
				client.AddTimeoutRequest((uint)reqId);
			}
		}
	}
}
