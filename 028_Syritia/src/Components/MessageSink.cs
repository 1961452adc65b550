namespace Syritia.Components
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;

	/// <summary>
	/// Provides a message logging "sink"-like class that can be used from 
	/// other app domains, but not disposing the instance in other app domains 
	/// itself to avoid breaking .NET Remoting in some weird way, and delegating 
	/// disposal to the creating app domain.
	/// </summary>
	/// <remarks>
	/// This class is not thread-safe.
	/// </remarks>
	public sealed class MessageSink : MarshalByRefObject, IMessageLog
	{
		/// <summary>
		/// The resource provider service used to get resource strings.
		/// </summary>
		private ICommonResourceService crs;

		/// <summary>
		/// The last message text.
		/// </summary>
		private string message;

		/// <summary>
		/// The last tag.
		/// </summary>
		private object tag;

		/// <summary>
		/// Gets called when a client needs a hook on this object.
		/// Very useful when passing across AppDomains, since
		/// by default, .NET classes will have (in .NET 2), 20
		/// minutes of uptime! This will set the client on
		/// an infinite uptime.
		/// </summary>
		/// <returns>
		/// Always returns <see langword="null"/>.
		/// </returns>
		public override object InitializeLifetimeService()
		{
			// null means infinite lifetime
			return null;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MessageSink"/> class.
		/// </summary>
		public MessageSink()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MessageSink"/> class.
		/// </summary>
		/// <param name="commonResourceService">The resource provider service used to get resource strings.</param>
		/// <exception cref="ArgumentNullException"><paramref name="commonResourceService"/> is <see langword="null"/>.</exception>
		public MessageSink(ICommonResourceService commonResourceService)
		{
			// The resource service is required here because the LocalizableMessage overloads read
			// it without a null check; an instance built with the parameterless constructor has no
			// resource service.
			if (commonResourceService == null)
			{
				throw new ArgumentNullException("commonResourceService");
			}

			// Only this constructor sets the resource service, so it is the only one under which
			// LocalizableMessage can run.
			this.crs = commonResourceService;
		}

		/// <summary>
		/// The message text.
		/// </summary>
		public string Message
		{
			// Holds the text of the most recent Message call only; earlier messages are not kept.
			get { return message; }
		}

		/// <summary>
		/// The tag passed by the calling party or <see langword="null"/>.
		/// </summary>
		public object Tag
		{
			get { return tag; }
		}

		/// <summary>
		/// Occurs after receiving new message information.
		/// </summary>
		public event EventHandler<MessageEventArgs> NewMessage;

		/// <summary>
		/// Outputs given message into the log source.
		/// </summary>
		/// <param name="messageText">The message text to output.</param>
		/// <param name="jumpUri">
		/// A uri that will be passed to the jump action.
		/// </param>
		/// <param name="severity">
		/// The severity of the message; this information is used for filtering/sorting.
		/// </param>
		void IMessageLog.Message(string messageText, Uri jumpUri, MessageSeverity severity)
		{
			((IMessageLog)this).Message(messageText, null, jumpUri, null, severity);
		}

		/// <summary>
		/// Outputs given message into the log source.
		/// </summary>
		/// <param name="messageText">The message text to output.</param>
		/// <param name="severity">
		/// The severity of the message; this information is used for filtering/sorting.
		/// </param>
		void IMessageLog.Message(string messageText, MessageSeverity severity)
		{
			((IMessageLog)this).Message(messageText, null, null, null, severity);
		}

		/// <summary>
		/// Outputs the message given.
		/// </summary>
		/// <param name="messageText">The message text to output.</param>
		/// <param name="jumpUri">
		/// A uri that will be passed to the jump action.
		/// </param>
		void IMessageLog.Message(string messageText, Uri jumpUri)
		{
			((IMessageLog)this).Message(messageText, null, jumpUri, null, MessageSeverity.None);
		}

		/// <summary>
		/// Outputs the message given.
		/// </summary>
		/// <param name="messageText">The message text to output.</param>
		void IMessageLog.Message(string messageText)
		{
			((IMessageLog)this).Message(messageText, null, null, null, MessageSeverity.None);
		}

		/// <summary>
		/// Outputs the message given.
		/// </summary>
		/// <param name="messageText">The message text to output.</param>
		/// <param name="tag">
		/// A tag that will be passed to the timeline ruler.
		/// </param>
		void IMessageLog.Message(string messageText, object tag)
		{
			((IMessageLog)this).Message(messageText, tag, null, null, MessageSeverity.None);
		}

		/// <summary>
		/// Outputs the message given.
		/// </summary>
		/// <param name="messageText">The message text to output.</param>
		/// <param name="tag">
		/// A tag that will be passed to the timeline ruler.
		/// </param>
		/// <param name="jumpUri">
		/// A uri that will be passed to the jump action.
		/// </param>
		void IMessageLog.Message(string messageText, object tag, Uri jumpUri)
		{
			((IMessageLog)this).Message(messageText, tag, jumpUri, null, MessageSeverity.None);
		}

		/// <summary>
		/// Outputs the message given.
		/// </summary>
		/// <param name="messageText">The message text to output.</param>
		/// <param name="severity">
		/// The severity of the message; this information is used for filtering/sorting.
		/// </param>
		/// <param name="tag">
		/// A tag that will be passed to the timeline ruler.
		/// </param>
		void IMessageLog.Message(string messageText, object tag, MessageSeverity severity)
		{
			((IMessageLog)this).Message(messageText, tag, null, null, severity);
		}

		/// <summary>
		/// Outputs the message given.
		/// </summary>
		/// <param name="messageText">The message text to output.</param>
		/// <param name="tag">
		/// A tag that will be passed to the timeline ruler.
		/// </param>
		/// <param name="jumpUri">
		/// A uri that will be passed to the jump action.
		/// </param>
		/// <param name="severity">
		/// The severity of the message; this information is used for filtering/sorting.
		/// </param>
		void IMessageLog.Message(string messageText, object tag, Uri jumpUri, MessageSeverity severity)
		{
			((IMessageLog)this).Message(messageText, tag, jumpUri, null, severity);
		}

		/// <summary>
		/// Outputs the message given.
		/// </summary>
		/// <param name="messageText">The message text to output.</param>
		/// <param name="tag">
		/// A tag that will be passed to the timeline ruler.
		/// </param>
		/// <param name="jumpUri">
		/// A uri that will be passed to the jump action.
		/// </param>
		/// <param name="helpUri">
		/// A uri that will be passed to the help action.
		/// </param>
		/// <param name="severity">
		/// The severity of the message; this information is used for filtering/sorting.
		/// </param>
		void IMessageLog.Message(string messageText, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity)
		{
			// The last text and tag are stored before subscribers run, so a handler that reads
			// Message or Tag sees the values being raised. Every other overload funnels into this
			// one, so this is the single place where state changes.
			this.message = messageText;
			this.tag = tag;

			// The handler is read from the field once for the test and again for the call, so a
			// subscriber that detaches in between can leave it null. This is one reason the class
			// is documented as not thread-safe.
			if (NewMessage != null)
			{
				// The event arguments carry jumpUri, helpUri and severity, but only the text and
				// tag are kept on the instance.
				NewMessage(
					this,
					new MessageEventArgs(
						messageText,
						tag,
						jumpUri,
						helpUri,
						severity));
			}
		}

		/// <summary>
		/// Allow users to log messages in an "old-fashioned" format style, eg: log("This value is {0}", value).  This makes logging much more bearable.
		/// </summary>
		/// <param name="messageText">The format pattern.</param>
		/// <param name="parameters">The parameters that are merged into the pattern.</param>
		void IMessageLog.FormattedMessage(string messageText, params object[] parameters)
		{
			// The invariant culture keeps numbers and dates the same whatever the caller's locale.
			// A pattern with "{1}" and one parameter throws FormatException, and the message is
			// never raised.
			string formattedString = string.Format(CultureInfo.InvariantCulture, messageText, parameters);

			((IMessageLog)this).Message(formattedString, null, null, null, MessageSeverity.None);
		}

		/// <summary>
		/// Allow users to log formatted messages along with a message severity.
		/// </summary>
		/// <remarks>
		/// This works the same as <see cref="IMessageLog.FormattedMessage(string, object[])"/> but has a severity parameter as well.
		/// </remarks>
		/// <param name="messageText">The format pattern.</param>
		/// <param name="severity">The severity of the message (relative to other messages).</param>
		/// <param name="parameters">The parameters that are merged into the pattern.</param>
		void IMessageLog.FormattedMessage(string messageText, MessageSeverity severity, params object[] parameters)
		{
			string formattedString = string.Format(CultureInfo.InvariantCulture, messageText, parameters);

			((IMessageLog)this).Message(formattedString, null, null, null, severity);
		}

		/// <summary>
		/// Logs with a formatted message and all the various options to customize the tag/uri/severity.
		/// </summary>
		/// <param name="messageText">The message format pattern.</param>
		/// <param name="tag">A tag that will be passed to the timeline ruler.</param>
		/// <param name="jumpUri">A uri that will be passed to the jump action.</param>
		/// <param name="helpUri">A uri that will be passed to the help action.</param>
		/// <param name="severity">The severity of the message (relative to other messages).</param>
		/// <param name="parameters">The parameters that are merged into the pattern.</param>
		void IMessageLog.FormattedMessage(string messageText, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity, params object[] parameters)
		{
			string formattedString = string.Format(CultureInfo.InvariantCulture, messageText, parameters);

			((IMessageLog)this).Message(formattedString, tag, jumpUri, helpUri, severity);
		}

		/// <summary>
		/// Logs with messages from the <see cref="ICommonResourceService"/>.
		/// </summary>
		/// <param name="resourceIdentifier">The identifier of the message.</param>
		/// <param name="parameters">The parameters that are merged into the pattern.</param>
		void IMessageLog.LocalizableMessage(string resourceIdentifier, params object[] parameters)
		{
			// The identifier is also passed as the fallback, so an unknown key is logged as the
			// key itself. The lookup uses the UI culture, while formatting below uses the
			// invariant culture.
			string localMessage = this.crs.GetString(resourceIdentifier, resourceIdentifier, CultureInfo.CurrentUICulture);
			// The parameters are merged into the localized pattern, so every translation must use
			// the same placeholder indexes.
			string formattedString = string.Format(CultureInfo.InvariantCulture, localMessage, parameters);

			((IMessageLog)this).Message(formattedString, null, null, null, MessageSeverity.None);
		}

		/// <summary>
		/// Logs messages from the <see cref="ICommonResourceService"/>.
		/// </summary>
		/// <param name="resourceIdentifier">The identifier of the message.</param>
		/// <param name="severity">The severity of the message (relative to other messages).</param>
		/// <param name="parameters">The parameters that are merged into the pattern.</param>
		void IMessageLog.LocalizableMessage(string resourceIdentifier, MessageSeverity severity, params object[] parameters)
		{
			// The lookup and formatting steps are the same as in the parameterless
			// LocalizableMessage overload; only the severity differs.
			string localMessage = this.crs.GetString(resourceIdentifier, resourceIdentifier, CultureInfo.CurrentUICulture);
			string formattedString = string.Format(CultureInfo.InvariantCulture, localMessage, parameters);

			((IMessageLog)this).Message(formattedString, null, null, null, severity);
		}

		/// <summary>
		/// Logs localizable messages with all the various options to customize the tag/uri/severity.
		/// </summary>
		/// <param name="resourceIdentifier">The identifier of the message.</param>
		/// <param name="tag">The tag that will be passed to the timeline ruler.</param>
		/// <param name="jumpUri">A uri that will be passed to the jump action.</param>
		/// <param name="helpUri">A uri that will be passed to the help action.</param>
		/// <param name="severity">The severity of the message (relative to other messages).</param>
		/// <param name="parameters">The parameters that are merged into the pattern.</param>
		void IMessageLog.LocalizableMessage(string resourceIdentifier, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity, params object[] parameters)
		{
			// This is the same lookup as the other LocalizableMessage overloads, with the tag and
			// both URIs passed through unchanged.
			string localMessage = this.crs.GetString(resourceIdentifier, resourceIdentifier, CultureInfo.CurrentUICulture);
			string formattedString = string.Format(CultureInfo.InvariantCulture, localMessage, parameters);

			((IMessageLog)this).Message(formattedString, tag, jumpUri, helpUri, severity);
		}
	}
}
