/*
 * Serializable device profile exception for errors concerning attribute values; like its siblings
 * it adds no state, and its four constructors simply forward their arguments to
 * SyritiaDeviceProfileException.
 */
using System;
using System.Runtime.Serialization;

namespace Syritia.Devices
{
    [Serializable]
    public class SyritiaDeviceProfileValueException : SyritiaDeviceProfileException
    {
        public SyritiaDeviceProfileValueException()
        {
        }

        public SyritiaDeviceProfileValueException(string message)
            : base(message)
        {
        }

        public SyritiaDeviceProfileValueException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected SyritiaDeviceProfileValueException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
