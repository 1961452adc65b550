/*
 * Base type for event arguments, with a shared Empty instance for events that carry no data.
 */
namespace System
{
	public class EventArgs {
		public EventArgs() {
		}

		public static readonly EventArgs Empty = new EventArgs();	
	}
}
