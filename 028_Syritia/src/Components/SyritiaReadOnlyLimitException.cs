namespace Syritia.Components
{
	using System;
	using System.Runtime.Serialization;

	/// <summary>
	/// The exception that is thrown when a write operation is not
	/// support on resource limitations but was actually performed.
	/// </summary>
	[Serializable]
	public sealed class ReadOnlyLimitException : SyritiaException
	{
		/// <summary>
		/// Initializes an instance of type <see cref="ReadOnlyLimitException"/>.
		/// </summary>
		public ReadOnlyLimitException()
		{ }

		/// <summary>
		/// Initializes an instance of type <see cref="ReadOnlyLimitException"/>.
		/// </summary>
		/// <param name="message">The exception text to set.</param>
		public ReadOnlyLimitException(string message)
			: base(message)
		{ }
		/// <summary>
		/// Initializes an instance of type <see cref="ReadOnlyLimitException"/>.
		/// </summary>
		/// <param name="message">The exception text to set.</param>
		/// <param name="innerException">The inner exception.</param>
		public ReadOnlyLimitException(string message, Exception innerException)
			: base(message, innerException)
		{ }

		/// <summary>
		/// Initializes an instance of type <see cref="ReadOnlyLimitException"/>.
		/// </summary>
		/// <param name="info">Holds serialized object data about the exception being thrown.</param>
		/// <param name="context">Contains contextual information about the source or destination.</param>
		private ReadOnlyLimitException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }
	}
}
