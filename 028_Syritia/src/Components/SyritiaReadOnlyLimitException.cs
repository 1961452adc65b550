namespace Syritia.Components
{
	using System;
	using System.Runtime.Serialization;

	/// <summary>
	/// The exception that is thrown when a write operation is not
	/// support on resource limitations but was actually performed.
	/// </summary>
	[Serializable]
	public sealed class SyritiaReadOnlyLimitException : SyritiaException
	{
		/// <summary>
		/// Initializes an instance of type <see cref="SyritiaReadOnlyLimitException"/>.
		/// </summary>
		public SyritiaReadOnlyLimitException()
		{ }

		/// <summary>
		/// Initializes an instance of type <see cref="SyritiaReadOnlyLimitException"/>.
		/// </summary>
		/// <param name="message">The exception text to set.</param>
		public SyritiaReadOnlyLimitException(string message)
			: base(message)
		{ }
		/// <summary>
		/// Initializes an instance of type <see cref="SyritiaReadOnlyLimitException"/>.
		/// </summary>
		/// <param name="message">The exception text to set.</param>
		/// <param name="innerException">The inner exception.</param>
		public SyritiaReadOnlyLimitException(string message, Exception innerException)
			: base(message, innerException)
		{ }

		/// <summary>
		/// Initializes an instance of type <see cref="SyritiaReadOnlyLimitException"/>.
		/// </summary>
		/// <param name="info">Holds serialized object data about the exception being thrown.</param>
		/// <param name="context">Contains contextual information about the source or destination.</param>
		private SyritiaReadOnlyLimitException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }
	}
}
