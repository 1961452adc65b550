/*
 * Routes messages to a static list of registered listeners or, when there are none, to
 * Syritia.ObjectStore.Tracing at the level matching the message type. The list is static and
 * guarded by a lock on itself. The single instance serves the interface methods, which wrap the
 * text in the matching message class and forward it to the static Write.
 */
namespace Syritia.Internal.ObjectStore.Common.Logging
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Hands the object store's messages to the listeners; with none they are traced.
	/// </summary>
	public sealed class MessageHandler : Syritia.ObjectStore.IMessageHandler
	{
		private static readonly MessageHandler instance = new MessageHandler();
		private static readonly List<IMessageListener> listeners = new List<IMessageListener>();

		private MessageHandler()
		{
		}

		public static Syritia.ObjectStore.IMessageHandler Instance
		{
			get { return instance; }
		}

		public static void AddListener(IMessageListener listener)
		{
			if (listener == null)
				throw new ArgumentNullException("listener");
			lock (listeners)
				listeners.Add(listener);
		}

		/// <summary>Closes and drops every listener.</summary>
		public static void Clear()
		{
			// Each listener is closed while the lock is held, so a concurrent Write copies either
			// the full list or the cleared one.
			lock (listeners)
			{
				foreach (IMessageListener listener in listeners)
					listener.Close();
				listeners.Clear();
			}
		}

		public static void Write(Message message)
		{
			if (message == null)
				throw new ArgumentNullException("message");
			IMessageListener[] current;
			lock (listeners)
				current = listeners.ToArray();
			if (current.Length == 0)
			{
				// Information and any other Message subclass fall through to TraceInformation.
				if (message is Error)
					Syritia.ObjectStore.Tracing.TraceError("{0}", message.ToString());
				else if (message is Warning)
					Syritia.ObjectStore.Tracing.TraceWarning("{0}", message.ToString());
				else
					Syritia.ObjectStore.Tracing.TraceInformation("{0}", message.ToString());
				return;
			}
			foreach (IMessageListener listener in current)
				listener.WriteMessage(message);
		}

		public void WriteInformation(string text)
		{
			Write(new Information(text));
		}

		public void WriteWarning(string text)
		{
			Write(new Warning(text));
		}

		public void WriteError(string text)
		{
			Write(new Error(text));
		}

		public void WriteError(string text, Exception exception)
		{
			Write(new Error(text, exception));
		}

		public void WriteError(string text, object obj, Exception exception)
		{
			// Appends the object in parentheses, so "Save failed" and an obj printing as "X" give
			// "Save failed (X)".
			Write(new Error(obj == null ? text : text + " (" + obj + ")", exception));
		}
	}
}
