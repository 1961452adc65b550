using System;

namespace Syritia.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// Represents the classifiaction id
	/// FDT 1.2 - ClassificationId / <see href="http://documentation.jig-fdt.com/1.4/ClassificationIdsElements.htm">Online Documentation</see>
	/// </summary>
	/// <resource>No resources</resource>
    public interface IClassificationId : IAbstractBaseElement, ICloneable
    {
        /// <summary>
        /// Holds a single classification value.
        /// </summary>
        ClassificationId ClassificationIdValue { get; }
    }
}
