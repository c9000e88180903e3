using System;

namespace ChatControl
{
	/// <summary>
	/// The arguments of the EventChat event: which event came.
	/// </summary>
	public class MyEventArgs : EventArgs
	{
		/// <summary>
		/// Creates the arguments of an event of the given type.
		/// </summary>
		/// <param name="eventType">the type of the event</param>
		public MyEventArgs(EventTypeChat eventType)
		{
			EventType = eventType;
		}

		/// <summary>
		/// The type of the event.
		/// </summary>
		public EventTypeChat EventType { get; }
	}
}
