using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Contains the informtation of the bus. <see cref="BusInformationEntry"/> is added to distiguis between the type of
    /// the children. The Children for BusInformation is type of:
    /// -<see cref="IMasterSlaveBus"/> or <br/>
    /// -<see cref="IBusRedundancy"/> or <br/>
    /// -<see cref="ISlaveAddress"/>.
    /// <br/>
    /// This type can be only children at once.<br/><br/>
    /// FDT 1.2 - BusInformation / <see href="http://documentation.jig-fdt.com/1.4/BusInformationElements.htm">Online Documentation</see>
    /// </summary>
    /// <remarks>
    /// Definitions for BusInformationEntries can be found in the FDT Specification at <see href="http://www.jig-fdt.com">www.jig-fdt.com</see>.
    /// </remarks>
    /// <resource>Container specific resource</resource>
    public interface IBusInformation : IAbstractBaseElement
    {
        /// <summary>
        /// Only the list that matches BusInformationEntry is expected to hold items, since just one
        /// type of child is present at a time.
        /// </summary>
        IList<ISlaveAddress> SlaveAddresses { get; }
        IList<IMasterSlaveBus> MasterSlaveBusses { get; }
        IList<IUserDefinedBus> UserDefinedBusses { get; }

        IBusRedundancy BusRedundancy { get; set; }
        BusInformationEntry BusInformationEntry { get; }
        string BusCategory { get; set; }
    }
}
