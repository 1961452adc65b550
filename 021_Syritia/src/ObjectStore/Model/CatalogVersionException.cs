/*
 * Exception carrying only a message and an optional inner exception, with no state beyond that of
 * Exception.
 */
using System;
using System.Security.Permissions;
using System.Runtime.Serialization;

namespace Syritia.ObjectStore.Model
{
	[Serializable]
	public sealed class CatalogVersionException : Exception
	{
		public CatalogVersionException()
			: base()
		{
		}

		public CatalogVersionException(string msg)
			: base(msg)
		{
		}
		
		public CatalogVersionException(string message, Exception innerException) 
            : base(message, innerException) 
        {
        }

		/// <summary>
		/// Private is enough because the class is sealed; the runtime formatter reaches this
		/// constructor by reflection when deserializing.
		/// </summary>
		private CatalogVersionException(SerializationInfo info, StreamingContext context) 
            : base(info, context)
        {
        }
	}
}
