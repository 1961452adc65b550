namespace Syritia.Components
{
    using System;
    using System.Globalization;
    using System.Runtime.Serialization;
    using System.Security.Permissions;

    /// <summary>
    /// Thrown when a component cannot be found.
    /// </summary>
    [Serializable]
    public sealed class SyritiaComponentNotFoundException : SyritiaException
    {
        /// <summary>
        /// Empty unless a constructor that takes componentType sets it. The message-and-inner
        /// overload and the parameterless overload therefore report an empty ComponentType.
        /// </summary>
        private string componentType = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="SyritiaComponentNotFoundException" /> class.
        /// </summary>
        /// <param name="componentType">Type of the component.</param>
        public SyritiaComponentNotFoundException(string componentType)
            : base(string.Format(CultureInfo.CurrentCulture, Resources.TheComponentCannotBeFound, componentType))
        {
            // The message is formatted with CurrentCulture, while ComponentType keeps the raw
            // value that was passed in.
            this.componentType = componentType;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SyritiaComponentNotFoundException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public SyritiaComponentNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SyritiaComponentNotFoundException" /> class.
        /// </summary>
        /// <param name="componentType">Type of the component.</param>
        /// <param name="message">The message.</param>
        public SyritiaComponentNotFoundException(string componentType, string message)
            : base(message)
        {
            this.componentType = componentType;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SyritiaComponentNotFoundException" /> class.
        /// </summary>
        public SyritiaComponentNotFoundException()
            : base(Resources.AComponentCannotBeFound)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SyritiaComponentNotFoundException" /> class.
        /// </summary>
        /// <param name="info">The serialization information.</param>
        /// <param name="context">The streaming context.</param>
        [SecurityPermission(SecurityAction.LinkDemand, SerializationFormatter = true)]
        private SyritiaComponentNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The key must match the one written in GetObjectData. A missing key makes GetString
            // throw during deserialization.
            this.componentType = info.GetString("componentType");
        }

        /// <summary>
        /// Gets the type of the component that cannot be found.
        /// </summary>
        /// <value>The type of the component.</value>
        public string ComponentType
        {
            get
            {
                return this.componentType;
            }
        }

        /// <summary>
        /// When overridden in a derived class, sets the <see cref="T:System.Runtime.Serialization.SerializationInfo" /> with information about the exception.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo" /> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="StreamingContext" /> that contains contextual information about the source or destination.</param>
        /// <exception cref="T:System.ArgumentNullException">The <paramref name="info" /> parameter is a null reference.</exception>
        /// <PermissionSet>
        /// <IPermission class="System.Security.Permissions.FileIOPermission, mscorlib, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Read="*AllFiles*" PathDiscovery="*AllFiles*"/>
        /// <IPermission class="System.Security.Permissions.SecurityPermission, mscorlib, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Flags="SerializationFormatter" />
        /// </PermissionSet>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                // Checked before AddValue, so a null argument raises ArgumentNullException naming
                // info.
                throw new ArgumentNullException("info");
            }

            // Written before the base call. The base adds the standard exception fields that the
            // base deserialization constructor reads back.
            info.AddValue("componentType", this.componentType);

            // Important: Always call the base!
            base.GetObjectData(info, context);
        }
    }
}
