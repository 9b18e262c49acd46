using System;
using System.ComponentModel;

namespace SYRELIN.Utilities {
	public class EventFiringUtils {
		/// <summary>
		/// Note: the process is not atomic, but it should be threadsafe if you protect
		/// against the race condition.
		/// </summary>
		public static void SyncAsyncFire(MulticastDelegate eventDelegate, params object[] args) {
			// A null delegate means no subscribers, so nothing is raised.
			if (eventDelegate == null) return;
			Delegate[] subscribers = eventDelegate.GetInvocationList();
			foreach (Delegate subscriber in subscribers) {
				ISynchronizeInvoke sync = subscriber.Target as ISynchronizeInvoke;
				// Targets that are controls owned by another thread get an asynchronous post;
				// others, including static handlers with no target, run synchronously here.
				if (sync != null && sync.InvokeRequired) {
					// marshal an async call to the sink's required thread
					sync.BeginInvoke(subscriber, args);
				} else {
					// just invoke the "raw" sink in place
					subscriber.DynamicInvoke(args);
				}
			}
		}
	}
}
