using System;
using Syritia.Components;
using System.Runtime.Serialization;

namespace Syritia.UserManagement
{
	/// <summary>
	/// Exception class for exceptions in user management.
	/// </summary>
	[SerializableAttribute]
	public sealed class SyritiaUserManagementException : SyritiaException
	{
		/// <summary>
		/// Instantiates an <see cref="SyritiaUserManagementException"/>.
		/// </summary>
		/// <param name="message">The exception message.</param>
		/// <param name="innerException">The inner exception. No cross application domain support.</param>
		public SyritiaUserManagementException(string message, Exception innerException)
			:
			base(message, innerException)
		{
		}

		/// <summary>
		/// Instantiates an <see cref="SyritiaUserManagementException"/>.
		/// </summary>
		/// <param name="message">The exception message.</param>
		public SyritiaUserManagementException(string message)
			:
			base(message)
		{
		}

		/// <summary>
		/// Instantiates an <see cref="SyritiaUserManagementException"/>.
		/// </summary>
		public SyritiaUserManagementException()
		{
		}

		/// <summary>
		/// Instantiates an <see cref="SyritiaUserManagementException"/>.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		private SyritiaUserManagementException(SerializationInfo info, StreamingContext context)
			:
			base(info, context)
		{
		}
	}
}
