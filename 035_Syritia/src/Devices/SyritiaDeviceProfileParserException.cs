/*
 * Serializable device profile exception for failures while parsing device profile data; it carries
 * no extra fields, and its constructors forward a message, inner exception or serialization info
 * unchanged to SyritiaDeviceProfileException.
 */
using System;
using System.Runtime.Serialization;

namespace Syritia.Devices
{
    [Serializable]
    public class SyritiaDeviceProfileParserException : SyritiaDeviceProfileException
    {
        public SyritiaDeviceProfileParserException()
        {
        }

        public SyritiaDeviceProfileParserException(string message)
            : base(message)
        {
        }

        public SyritiaDeviceProfileParserException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected SyritiaDeviceProfileParserException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
