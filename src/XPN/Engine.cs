/*
 * Runs a list of registered callbacks each time Tick is called.
 */
using System;
using System.Collections.Generic;
using DRADAVIO.Client;

namespace XPN
{

	internal class Engine {

		public delegate void TickCallback();

		private List<TickCallback> tickList = new List<TickCallback>();
		public Engine() { }

		public void RegisterTick(TickCallback tickCallback) {
			tickList.Add(tickCallback);
		}

		public bool UnregisterTick(TickCallback tickCallback) {
			int idx = tickList.IndexOf(tickCallback);
			if (idx < 0) {
				return false;
			}
			// The slot is set to null instead of removed, so unregistering during Tick does not
			// shift the loop; Tick drops null slots later.
			tickList[idx] = null;
			return true;
		}

		public void Tick() {
			for (int i = 0; i < tickList.Count; ++i) {
				TickCallback tickCallback = tickList[i];
				if (tickCallback != null)
				{
					tickCallback();
				} else {
					tickList.RemoveAt(i);
					--i;
				}
			}
		}

	}
}
