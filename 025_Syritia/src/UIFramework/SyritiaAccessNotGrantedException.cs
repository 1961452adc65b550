using System;
using System.Runtime.Serialization;
using Syritia.Components;

namespace Syritia.UIFramework
{
    /// <summary>Exception indication a problem accessing a command.</summary>
    [Serializable]
    public sealed class SyritiaAccessNotGrantedException : SyritiaException
    {
        /// <summary>Creates a new access not granted exception.</summary>
        public SyritiaAccessNotGrantedException()
			: base()
        {
        }


        /// <summary>Creates a new access not granted exception with the given message.</summary>
        /// <param name="message">The message of the access not granted exception.</param>
        public SyritiaAccessNotGrantedException(string message)
			: base(message)
        {
        }


        /// <summary>Creates a new access not granted exception with the given message and inner exception.</summary>
        /// <param name="message">The message of the access not granted exception.</param>
        /// <param name="innerException">The inner exception.</param>
        public SyritiaAccessNotGrantedException(string message, Exception innerException)
			: base(message, innerException)
        {
        }


        /// <summary>Serialization ctor.</summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private SyritiaAccessNotGrantedException(SerializationInfo info, StreamingContext context)
			: base(info, context)
        {
        }
    }
}
