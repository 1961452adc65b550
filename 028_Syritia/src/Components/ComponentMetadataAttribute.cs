namespace Syritia.Components
{
    using System;
    using System.ComponentModel.Composition;

    /// <summary>
    /// Provides the name of a component as export metadata.
    /// </summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.All)]
    public sealed class ComponentMetadataAttribute : Attribute
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name { get; set; }
    }
}
