namespace Syritia.Components
{
    using System;
    using System.Globalization;
    using System.Runtime.Serialization;

    /// <summary>
    /// Thrown when a requested service is not available.
    /// </summary>
    [Serializable]
    public sealed class ServiceNotFoundException : SyritiaException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceNotFoundException"/> class.
        /// </summary>
        /// <param name="serviceName">The name of the missing service.</param>
        public ServiceNotFoundException(string serviceName)
            : base(string.Format(CultureInfo.InvariantCulture, "The service '{0}' is not available.", serviceName))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceNotFoundException"/> class.
        /// </summary>
        /// <param name="serviceType">The type name of the missing service.</param>
        /// <param name="componentName">The component that should provide it.</param>
        public ServiceNotFoundException(string serviceType, string componentName)
            : base(string.Format(CultureInfo.InvariantCulture, "The service '{0}' is not provided by '{1}'.", serviceType, componentName))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceNotFoundException"/> class.
        /// </summary>
        /// <param name="message">The reason.</param>
        /// <param name="serviceType">The type name of the missing service.</param>
        /// <param name="componentName">The component that should provide it.</param>
        public ServiceNotFoundException(string message, string serviceType, string componentName)
            : base(string.Format(CultureInfo.InvariantCulture, "The service '{0}' is not provided by '{1}': {2}", serviceType, componentName, message))
        {
        }

        private ServiceNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
