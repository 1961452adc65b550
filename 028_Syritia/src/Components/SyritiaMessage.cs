namespace Syritia.Components
{
	using System;
	using System.Globalization;

	/// <summary>
	/// Defines a message that will be sent to a message subscriber.
	/// </summary>
	public struct SyritiaMessage
	{
		/// <summary>
		/// Initializes an instance of type <see cref="SyritiaMessage"/>.
		/// </summary>
		/// <param name="category">The message category.</param>
		/// <param name="text">The message text.</param>
		/// <param name="severity">The indication of the message's severity.</param>
		/// <param name="jumpUri">A URI to jump at an object that triggered the message.</param>
		/// <param name="helpUri">A URI to HTML/help documentation that represents the message (explanation of a compiler error).</param>
		/// <param name="tag">An external application-specific object.</param>
		/// <param name="timestamp">When the message was send, e.g. when the compiler did trigger the event.</param>
		public SyritiaMessage(
			string category,
			string text,
			MessageSeverity severity,
			Uri jumpUri,
			Uri helpUri,
			object tag,
			DateTime timestamp)
			: this()
		{
			// The constructor chains to this() so the struct is fully assigned before its
			// auto-properties are set, as C# requires.
			this.Category = category;
			this.Text = text;
			this.Severity = severity;
			this.JumpUri = jumpUri;
			this.HelpUri = helpUri;
			this.Tag = tag;
			this.Timestamp = timestamp;
		}

		/// <summary>
		///  The message category.
		/// </summary>
		/// <value>The message category.</value>
		public string Category { get; private set; }

		/// <summary>
		/// The message text.
		/// </summary>
		/// <value>The message text.</value>
		public string Text { get; private set; }

		/// <summary>
		/// A URI to jump at an object that triggered the message.
		/// </summary>
		/// <value>The jump URI.</value>
		public Uri JumpUri { get; private set; }

		/// <summary>
		/// When the message was send, e.g. when the compiler did trigger the event.
		/// </summary>
		/// <value>The time when the message was generated.</value>
		public DateTime Timestamp { get; private set; }

		/// <summary>
		/// A URI to HTML/help documentation that represents the message (explanation of a compiler error).
		/// </summary>
		/// <value>The help URI.</value>
		public Uri HelpUri { get; private set; }

		/// <summary>
		/// The severity of the message as defined by <see cref="MessageSeverity"/>.
		/// </summary>
		/// <value>The severity of the message.</value>
		public MessageSeverity Severity { get; private set; }
		
		/// <summary>
		/// An external application-specific object.
		/// </summary>
		/// <value>Some (generic) external application-specific object.</value>
		public object Tag { get; private set; }

		/// <summary>
		/// Returns the message text and timestamp if the instance is converted to a <see cref="string"/>-instance.
		/// </summary>
		/// <returns>The message text and timestamp of the message instance.</returns>
		public override string ToString()
		{
			// The doubled braces print literal braces, so the result looks like "Text = { abc },
			// TimeStamp = { ... }".
			return string.Format(CultureInfo.InvariantCulture, "Text = {{ {0} }}, TimeStamp = {{ {1} }}", Text, Timestamp);
		}

		/// <summary>
		/// Overrides the original <see cref="ValueType.Equals(object)"/>
		/// method with a type safe manner.
		/// </summary>
		/// <param name="other">The other instance to compare.</param>
		/// <returns><see langword="true"/> if both instances are equal; else <see langword="false"/>.</returns>
		public bool Equals(SyritiaMessage other)
		{
			// Category and Text use string value equality. JumpUri and HelpUri use Uri's equality
			// operator. Tag is compared by reference, because object's == operator does not call
			// Equals.
			return Category == other.Category
				&& Text == other.Text
				&& Severity == other.Severity
				&& JumpUri == other.JumpUri
				&& HelpUri == other.HelpUri
				&& Tag == other.Tag
				&& Timestamp == other.Timestamp;
		}

		/// <summary>
		/// Overrides <see cref="ValueType.Equals"/>.
		/// </summary>
		/// <param name="obj">The object to test against.</param>
		/// <returns><see langword="true"/> if both objects are deemed equal, else <see langword="false"/>.</returns>
		public override bool Equals(object obj)
		{
			// A boxed SyritiaMessage compares by value; any other type, or null, returns false.
			return obj is SyritiaMessage && this.Equals((SyritiaMessage)obj);
		}

		/// <summary>
		/// Gets the hash code.
		/// </summary>
		/// <returns>The hash code for the instance.</returns>
		public override int GetHashCode()
		{
			// This uses the ValueType hash, which is not built from the same member comparison
			// that Equals uses.
			return base.GetHashCode();
		}

		/// <summary>
		/// The equality operator.
		/// </summary>
		/// <param name="message1">One message.</param>
		/// <param name="message2">The other message.</param>
		/// <returns>The Operator returns <see langword="true"/> if both messages have equal values.</returns>
		public static bool operator ==(SyritiaMessage message1, SyritiaMessage message2)
		{
			// The operands are a non-nullable struct, so this is a lifted comparison with null and
			// is never true; execution always reaches the Equals call below.
			if (message1 == null)
			{
				return message2 == null;
			}

			return message1.Equals(message2);
		}

		/// <summary>
		/// The inverted equality operator.
		/// </summary>
		/// <param name="message1">One message.</param>
		/// <param name="message2">The other message.</param>
		/// <returns>
		/// This method is the inverse of the <see cref="Equals(SyritiaMessage)"/> method.
		/// </returns>
		public static bool operator !=(SyritiaMessage message1, SyritiaMessage message2)
		{
			// This is defined through == so the two operators always give opposite answers.
			return !(message1 == message2);
		}
	}
}
