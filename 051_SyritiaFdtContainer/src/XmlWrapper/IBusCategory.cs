using System;
using System.Xml;

namespace Syritia.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// Represents the Bus Category supported by the DTM
	/// FDT 1.4 - ResourceData / <see href="http://documentation.jig-fdt.com/1.4/FdtProjectType_ResourceType.htm">Online Documentation</see>
	/// </summary>
    /// <resource>BusCategory/MasterSlave: Supported and required bus categories.</resource>
   public interface IBusCategory : IAbstractBaseElement, ICloneable
    {
        /// <summary>
        /// The bus category GUID along with whether it is supported and whether it is required.
        /// </summary>
        Guid BusCategoryValue { get; }
        string BusCategoryName { get; }
        bool Supported { get; }
        bool Required { get; }

        /// <summary>
        /// Takes an XmlTextWriter, unlike WriteInstanceToXml, which takes an XmlWriter.
        /// </summary>
        void AddInstanceAsXmlTo(XmlTextWriter xmlTextWriter);
    }
}
