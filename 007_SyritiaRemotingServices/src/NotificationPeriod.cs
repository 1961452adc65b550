namespace Syritia.Remoting.Services
{
	/// <summary>
	/// Represents a notification period.
	/// </summary>
	public enum NotificationPeriod : byte
	{
		/// <summary>
		/// None.
		/// </summary>
		None = 0,

		/// <summary>
		/// Pre trigger event notification.
		/// </summary>
		PreTriggerEvent = 1,

		/// <summary>
		/// Trigger event notification.
		/// </summary>
		TriggerEvent,

		/// <summary>
		/// Post trigger event notification.
		/// </summary>
		PostTriggerEvent,
	}
}
