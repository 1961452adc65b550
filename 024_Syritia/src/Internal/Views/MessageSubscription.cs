using System;
using System.Collections.Generic;
using Syritia;
using Syritia.Components;
using Syritia.Properties;
using Syritia.Views;
using System.ComponentModel;

namespace Syritia.Internal.Views
{
	/// <summary>
	/// A message subscription object.
	/// </summary>
	internal class MessageSubscription : IMessageSubscription
	{
		private OutputWindowComponent component;

		/// <summary>
		/// Volatile because AddMessage reads and sets this outside the lock while GetMessages
		/// clears it inside the lock.
		/// </summary>
		private volatile bool messagesAvailable;

		private List<SyritiaMessage> messageList;

		private ISynchronizeInvoke synchronizeInvoke;

		private delegate void VoidDelegate();

		/// <summary>
		/// Initializes a new instance of the <see cref="MessageSubscription"/> class.
		/// </summary>
		/// <param name="component">Component that owns this subscription.</param>
		public MessageSubscription(OutputWindowComponent component)
		{
			this.component = component;

			this.messageList = new List<SyritiaMessage>();
		}

		#region Private Methods

		/// <summary>
		/// Ensures that a synch invoke object exists.
		/// </summary>
		/// <returns>True, if an ISynchronizeInvoke object is available, otherwise false.</returns>
		bool EnsureSynchronizeInvoke()
		{
			bool result = false;

			if (this.synchronizeInvoke == null)
			{
				this.synchronizeInvoke = this.component.GetService(typeof(ISynchronizeInvoke)) as ISynchronizeInvoke;
			}

			if (this.synchronizeInvoke != null)
				result = true;

			return result;
		}

		/// <summary>
		/// Called when new messages are available.
		/// </summary>
		internal void OnMessagesAvailable()
		{
			// Re-enters itself through Invoke so that handlers run on the UI thread. Without an
			// ISynchronizeInvoke service, the event is raised on the caller's thread.
			if (EnsureSynchronizeInvoke() && this.synchronizeInvoke.InvokeRequired)
			{
				this.synchronizeInvoke.Invoke(new VoidDelegate(this.OnMessagesAvailable), null);
			}
			else
			{
				if (MessagesAvailable != null)
					MessagesAvailable(this, EventArgs.Empty);

				return;
			}
		}

		#endregion

		/// <summary>
		/// Adds the given message with parameters to this instance.
		/// </summary>
		/// <param name="text">The message text.</param>
		/// <param name="severity">The severity.</param>
		/// <param name="jumpUri">The jump URI.</param>
		/// <param name="helpUri">The help URI.</param>
		/// <param name="tag">The tag object.</param>
		internal void AddMessage(string text, MessageSeverity severity, Uri jumpUri, Uri helpUri, object tag)
		{
			lock (this)
			{
				this.messageList.Add(new SyritiaMessage(string.Empty, text, severity, jumpUri, helpUri, tag, DateTime.Now));
			}

			// Only the first message since the last GetMessages raises the event. Later messages
			// accumulate until the listener drains the list.
			if (!this.messagesAvailable)
			{
				this.messagesAvailable = true;
				this.OnMessagesAvailable();
			}
		}

		#region IMessageSubscription Members

		/// <summary>
		/// Occurs when new messages are available.
		/// </summary>
		public event EventHandler<EventArgs> MessagesAvailable;

		/// <summary>
		/// Gets the available new messages.
		/// </summary>
		/// <returns>A collection of available new messages.</returns>
		public IEnumerable<SyritiaMessage> GetMessages()
		{
			lock (this)
			{
				// Copy, clear and reset happen under the same lock as Add, so each message lands
				// in exactly one returned batch.
				SyritiaMessage[] messageCopy = this.messageList.ToArray();
				this.messageList.Clear();
				this.messagesAvailable = false;
				return messageCopy;
			}
		}

		/// <summary>
		/// Removes this subscription forever.
		/// </summary>
		public void Destroy()
		{
			lock (this)
			{
				// Taken under the same lock as add and drain, so removal cannot interleave with
				// GetMessages.
				this.component.RemoveSubscription(this);
			}
		}

		#endregion
	}
}
