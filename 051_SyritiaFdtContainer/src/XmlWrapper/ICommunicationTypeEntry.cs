using System;
using System.Xml;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// A communication entry can be an IValue, an IVariant or an IDtmVariable. 
    /// pindex="0" means the parameter is transferred as only four byte dump
    /// pindex="1" means the parameter is transferred as full uint32 variable
    /// pindex="2" means the parameter is transferred as IEEE og IEC floating point
    /// values
    /// FDT 1.2 - CommunicationType / <see href="http://documentation.jig-fdt.com/1.4/IoType_ConnectFunction_MessageElements.htm">Online Documentation</see>
    /// </summary>
    /// <resource>No resources</resource>
	public interface ICommunicationTypeEntry : IAbstractBaseElement, ICloneable
    {
        /// <summary>
        /// The entry's communication type, which tells which form of entry it is.
        /// </summary>
        CommunicationType CommunicationType { get; }
        void AddInstanceAsXmlTo(XmlTextWriter xmlTextWriter);
    }
}
