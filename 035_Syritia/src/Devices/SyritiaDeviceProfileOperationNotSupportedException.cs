/*
 * Serializable device profile exception for an operation that is not supported; it is a different
 * type from the framework's NotSupportedException thrown by BaseTypeConverter, and it forwards
 * every constructor argument to SyritiaDeviceProfileException.
 */
using System;
using System.Runtime.Serialization;

namespace Syritia.Devices
{
    [Serializable]
    public class SyritiaDeviceProfileOperationNotSupportedException : SyritiaDeviceProfileException
    {
        public SyritiaDeviceProfileOperationNotSupportedException()
        {
        }

        public SyritiaDeviceProfileOperationNotSupportedException(string message)
            : base(message)
        {
        }

        public SyritiaDeviceProfileOperationNotSupportedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected SyritiaDeviceProfileOperationNotSupportedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
