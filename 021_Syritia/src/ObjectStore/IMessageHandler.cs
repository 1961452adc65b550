namespace Syritia.ObjectStore {
	using System;

	/// <summary>
	/// Receives messages about internal operations for logging or debbuging reasons.
	/// </summary>
	public interface IMessageHandler {

		/// <summary>
		/// Writes an informational message into the message pool.
		/// </summary>
		/// <param name="text">The message you want to write.</param>
		void WriteInformation(string text);

		/// <summary>
		/// Writes a warning message into the message pool.
		/// </summary>
		/// <param name="text">The warning you want to write.</param>
		void WriteWarning(string text);

		/// <summary>
		/// Writes an error message into the message pool.
		/// </summary>
		/// <param name="text">The message you want to write.</param>
		void WriteError(string text);

		/// <summary>
		/// Writes an error message into the message pool.
		/// </summary>
		/// <param name="text">The message you want to write.</param>
		/// <param name="exception">The related exception.</param>
		void WriteError(string text, Exception exception);

		/// <summary>
		/// Writes an error message into the message pool.
		/// </summary>
		/// <param name="text">The message you want to write.</param>
		/// <param name="obj">The object where the error caused.</param>
		/// <param name="exception">The related exception.</param>
		void WriteError(string text, object obj, Exception exception);
	}
}
