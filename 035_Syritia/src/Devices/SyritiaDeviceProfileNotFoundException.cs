/*
 * Serializable device profile exception for a profile that cannot be found; it adds no state, and
 * its constructors pass a message, inner exception or serialization data straight to
 * SyritiaDeviceProfileException.
 */
using System;
using System.Runtime.Serialization;

namespace Syritia.Devices
{
    [Serializable]
    public class SyritiaDeviceProfileNotFoundException : SyritiaDeviceProfileException
    {
        public SyritiaDeviceProfileNotFoundException()
        {
        }

        public SyritiaDeviceProfileNotFoundException(string message)
            : base(message)
        {
        }

        public SyritiaDeviceProfileNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected SyritiaDeviceProfileNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
