using System;
using Syritia.Components;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'MessageReceived'-event.
	/// </summary>
	public class MessageReceivedEventArgs : EventArgs
	{
		#region Variables

		private MessageSeverity messageSeverity;
		private DateTime messageTime;
		private string messageText;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the severity of the message.
		/// </summary>
		public MessageSeverity MessageSeverity
		{
			get { return messageSeverity; }
		}

		/// <summary>
		/// Gets the time of the message.
		/// </summary>
		public DateTime MessageTime
		{
			get { return messageTime; }
		}

		/// <summary>
		/// Gets the text of the message.
		/// </summary>
		public string MessageText
		{
			get { return messageText; }
		}

		#endregion

		/// <summary>
		/// Creates a new instance of the 'MessageReceivedEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="messageText">The text of the message.</param>
		/// <param name="messageSeverity">The severity of the message.</param>
		/// <param name="messageTime">The time of message.</param>
		public MessageReceivedEventArgs(string messageText, MessageSeverity messageSeverity, DateTime messageTime)
		{
            // Null text throws; empty text is allowed.
            if (messageText == null)
            {
                throw new ArgumentNullException("messageText");
            }
			this.messageText = messageText;
			// The caller's timestamp is kept as given, including its DateTimeKind.
			this.messageTime = messageTime;
			this.messageSeverity = messageSeverity;
		}

		/// <summary>
		/// Creates a new instance of the 'MessageReceivedEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="messageText">The text of the message.</param>
		/// <param name="messageSeverity">The severity of the message.</param>
		public MessageReceivedEventArgs(string messageText, MessageSeverity messageSeverity)
		{
            // Same text rule as the three-argument constructor.
            if (messageText == null)
            {
                throw new ArgumentNullException("messageText");
            }
            this.messageText = messageText;
			this.messageSeverity = messageSeverity;
			// Stamped with local time at construction, not when a handler reads the message.
			this.messageTime = DateTime.Now;
		}
	}
}
