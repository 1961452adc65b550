using System;
using System.Runtime.Serialization;
using Syritia.Components;

namespace Syritia.UIFramework
{
    /// <summary>Exception indicating a problem in a command configuration.</summary>
    [Serializable]
    public sealed class SyritiaCommandConfigurationException : SyritiaException
    {
        /// <summary>Creates a new command configuration exception.</summary>
        public SyritiaCommandConfigurationException()
			: base()
        {
        }


        /// <summary>Creates a new command configuration exception with the given message.</summary>
        /// <param name="message">The message of the command configuration exception.</param>
        public SyritiaCommandConfigurationException(string message)
			: base(message)
        {
        }


        /// <summary>Creates a new command configuration exception with the given message and inner exception.</summary>
        /// <param name="message">The message of the command configuration exception.</param>
        /// <param name="innerException">The inner exception.</param>
        public SyritiaCommandConfigurationException(string message, Exception innerException)
			: base(message, innerException)
        {
        }


        /// <summary>Serialization ctor.</summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private SyritiaCommandConfigurationException(SerializationInfo info, StreamingContext context)
			: base(info, context)
        {
        }
    }
}
