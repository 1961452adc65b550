using System;
using Syritia.Components;
using System.Security.Permissions;
using System.Runtime.Serialization;

namespace Syritia.Compiler
{
	/// <summary>
	/// Represents an SYRITIA generator exception.
	/// </summary>
	[Serializable]
	public class SyritiaGeneratorException : SyritiaException
	{
		/// <summary>
		/// Initializes a new instance of the SyritiaGeneratorException class.
		/// </summary>
		public SyritiaGeneratorException()
		{
		}

		/// <summary>
		///  Initializes a new instance of the SyritiaGeneratorException class with a specified error message.
		/// </summary>
		/// <param name="message"> A message that describes the error.</param>
		public SyritiaGeneratorException(string message)
			: base(message)
		{
		}

		/// <summary>
		///  Initializes a new instance of the SyritiaGeneratorException class with a specified error message and a reference
		/// to the inner exception that is the cause of this exception.
		/// </summary>
		/// <param name="message">The error message that explains the reason for the exception.</param>
		/// <param name="innerException">
		///  The exception that is the cause of the current exception, or a null reference if no inner exception is
		/// specified.
		/// </param>
		public SyritiaGeneratorException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		/// <summary>
		/// Initializes a new instance of the class with serialized data.
		/// </summary>
		/// <param name="info">
		/// The <see cref="T:System.Runtime.Serialization.SerializationInfo"> object that holds the serialized object data.
		/// </see>
		/// </param>
		/// <param name="context">
		/// The <see cref="T:System.Runtime.Serialization.StreamingContext"> contextual information about the source or
		/// destination.
		/// </see>
		/// </param>
		protected SyritiaGeneratorException(SerializationInfo info, StreamingContext context) :
			base(info, context)
		{
		}
	}
}
