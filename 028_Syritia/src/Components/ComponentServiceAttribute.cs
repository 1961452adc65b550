namespace Syritia.Components
{
    using System;
    using System.ComponentModel.Composition;

    /// <summary>
    /// Exports a component as a service of the given type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class SyritiaComponentServiceAttribute : ExportAttribute
    {
        private Type serviceType;

        /// <summary>
        /// Gets the type of the export.
        /// </summary>
        /// <value>The type of the export.</value>
        public Type ServiceType
        {
            get
            {
                return this.serviceType;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SyritiaComponentServiceAttribute" /> class.
        /// </summary>
        /// <param name="serviceType">The type of the export.</param>
        public SyritiaComponentServiceAttribute(Type serviceType) : base(serviceType)
        {
            // The base ExportAttribute takes the same type as its contract. This copy exposes the
            // Type object itself, and several attributes may be applied to one class.
            this.serviceType = serviceType;
        }
    }
}
