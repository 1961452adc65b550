using System;

namespace Syritia.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// Represents the current supported dataset id
	/// FDT 1.2 - Current / <see href="http://documentation.jig-fdt.com/1.4/DataSetFormatsElements.htm">Online Documentation</see>
	/// </summary>
	/// <resource>No resources</resource>
	public interface ICurrent: IAbstractBaseElement, ICloneable
    {
        /// <summary>
        /// Identifies the dataset format the DTM creates at present.
        /// </summary>
        Guid DataSetId { get; }
        /// <summary>
        /// Description of the dataset. It shall describe all containers the DTM supports in its current dataset format version.
        /// FDT 1.2 - Description / <see href="http://documentation.jig-fdt.com/1.4/DataSetFormatsElements.htm">Online Documentation</see>
        /// </summary>
        string Description { get; }
    }
}
