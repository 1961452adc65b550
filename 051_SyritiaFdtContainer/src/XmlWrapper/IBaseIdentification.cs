using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// 
    /// Contains different IdElements and a List of IIdValues that are specific for the attached bus.
    /// e.g. :	IdElements for Profibus: IdBusProtocol (= Profibus), IdBusProtocolVersion (= 5.1), IdHardwareRevision (= 07.91), IdManufacturer (= Siemens),
    ///							    IdProductCode (= 6ES7 135-4FB01-0AB0), IdRevisionCounter (= 0), IdSoftwareRevision (= V01.14.03), IdStandardizedProfileId (= 00H)
    ///								IdValues (e.g. IdSubstitutedMode = 00H)
    /// 
    /// 
    /// FDT 1.2 - BaseIdentification / <see href="http://documentation.jig-fdt.com/1.4/ScanIdentificationElements.htm">Online Documentation</see>
    /// </summary>
    /// <remarks>
    /// 
		/// IdBusProtocol			- Gets the IdBusProtocol. <see href="http://documentation.jig-fdt.com/1.4/ScanIdentification_BaseIdentification_IdBusProtocol.htm">Online Documentation</see>
		/// IdBusProtocolVersion	- Gets the IdBusProtocolVersion. <see href="http://documentation.jig-fdt.com/1.4/ScanIdentification_BaseIdentification_IdBusProtocolVersion.htm">Online Documentation</see>
		/// IdManufacturer			- Gets the IdManufacturer. <see href="http://documentation.jig-fdt.com/1.4/ScanIdentification_BaseIdentification_IdManufacturer.htm">Online Documentation</see>
		/// IdHardwareRevision		- Gets the IdHardwareRevision. <see href="http://documentation.jig-fdt.com/1.4/ScanIdentification_BaseIdentification_IdHardwareRevision.htm">Online Documentation</see>
		/// IdSoftwareRevision		- Gets the IdSoftwareRevision. <see href="http://documentation.jig-fdt.com/1.4/ScanIdentification_BaseIdentification_IdSoftwareRevision.htm">Online Documentation</see>
    /// </remarks>
    public interface IBaseIdentification: IAbstractBaseElement
    {
        /// <summary>
        /// The identification elements read from the scan, next to the bus-specific IdValueList.
        /// Any of them may be absent.
        /// </summary>
        IIdElement IdBusProtocol { get; }
        IIdElement IdBusProtocolVersion { get; }
        IIdElement IdManufacturer { get; }
        /// <summary>
        /// IdTypeID is also part of the identification even though the remarks above do not list
        /// it.
        /// </summary>
        IIdElement IdTypeID { get; }
        IIdElement IdSoftwareRevision { get; }
        IIdElement IdHardwareRevision { get; }
        IList<IIdValue> IdValueList { get; }
    }
}
