using System;

namespace Syritia.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// Represents a bool value
	/// FDT 1.2 - BoolValue / <see href="http://documentation.jig-fdt.com/1.4/MessageElements.htm">Online Documentation</see>
	/// </summary>
    /// <resource>No resources</resource>
	public interface IBoolValue: IAbstractBaseElement, ICloneable
    {
        /// <summary>
        /// Null when the value is missing from the document.
        /// </summary>
        bool? BoolValueValue { get; }
    }
}
