/*
 * Defines the messages the object store reports: an abstract base holding a text and an optional
 * exception, and three sealed kinds whose static Write methods build a message and pass it to
 * MessageHandler.Write. The handler tells the kinds apart by their type.
 */
namespace Syritia.Internal.ObjectStore.Common.Logging
{
	using System;

	/// <summary>
	/// A message of the object store to its listeners.
	/// </summary>
	public abstract class Message
	{
		private readonly string text;
		private readonly Exception exception;

		protected Message(string text)
			: this(text, null)
		{
		}

		protected Message(string text, Exception exception)
		{
			this.text = text;
			this.exception = exception;
		}

		public string Text
		{
			get { return this.text; }
		}

		public Exception Exception
		{
			get { return this.exception; }
		}

		public override string ToString()
		{
			// Appends the exception's Message after a space, so "Load failed" with exception
			// message "Access denied" gives "Load failed Access denied".
			return this.exception == null ? this.text : this.text + " " + this.exception.Message;
		}
	}

	/// <summary>An error.</summary>
	public sealed class Error : Message
	{
		public Error(string text) : base(text) { }

		public Error(string text, Exception exception) : base(text, exception) { }

		public static void Write(string text)
		{
			MessageHandler.Write(new Error(text));
		}
	}

	/// <summary>A warning.</summary>
	public sealed class Warning : Message
	{
		public Warning(string text) : base(text) { }

		public static void Write(string text)
		{
			MessageHandler.Write(new Warning(text));
		}
	}

	/// <summary>An information.</summary>
	public sealed class Information : Message
	{
		public Information(string text) : base(text) { }

		public static void Write(string text)
		{
			MessageHandler.Write(new Information(text));
		}
	}
}
