/*
 * Abstract, serializable base for the device profile exceptions, derived from SyritiaException.
 * Its protected constructors only forward a message, inner exception or serialization data, so one
 * catch of this type covers the four derived exceptions below.
 */
using Syritia.Components;
using System;
using System.Runtime.Serialization;

namespace Syritia.Devices
{
    [Serializable]
    public abstract class SyritiaDeviceProfileException : SyritiaException
    {
        protected SyritiaDeviceProfileException()
        {
        }

        protected SyritiaDeviceProfileException(string message)
            : base(message)
        {
        }

        protected SyritiaDeviceProfileException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected SyritiaDeviceProfileException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
