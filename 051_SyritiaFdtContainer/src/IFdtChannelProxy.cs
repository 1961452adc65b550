using Syritia.Fdt.Container.XmlWrapper;
using System.Collections.Generic;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// FDT 1.2 - IFdtChannel / <see href="http://documentation.jig-fdt.com/1.4/fdt_fdtchannel.htm">Online Documentation</see>
    /// </summary>
    public interface IFdtChannelProxy : IProjectNode
    {
        /// <summary>
        /// The channel functions the channel offers, as read from its FDT XML data.
        /// </summary>
        IChannelFunctions Functions { get; }
        string ChannelPath { get; }
        /// <summary>
        /// The Add overloads differ only in position, id tags and isNewInstance; the overloads
        /// without a position leave the placement to the implementation.
        /// </summary>
        void Add(IDtmProxy child, int position, IList<object> idTags, bool isNewInstance);
        void Add(IDtmProxy child, int position, object idTag, bool isNewInstance);
        void Add(IDtmProxy child, IList<object> idTags, bool isNewInstance);
        void Add(IDtmProxy child, object idTag, bool isNewInstance);
        void Add(IDtmProxy child, int position, bool isNewInstance);
        void Add(IDtmProxy child, bool isNewInstance);
        /// <summary>
        /// Scanning returns a bool for whether the scan started or succeeded, and
        /// AbortScanChannelTopology cancels a scan that is running.
        /// </summary>
        bool ScanChannelTopology();
        bool AbortScanChannelTopology();
        /// <summary>
        /// Takes a device list and gives back the list with the children's addresses applied.
        /// </summary>
        IDeviceList SetChildrenAddresses(IDeviceList deviceList);

        /// <summary>
        /// FDT 1.2 - ChannelParameters / <see href="http://documentation.jig-fdt.com/1.4/fdt_fdtchannel.htm">Online Documentation</see>
        /// </summary>
        /// <returns>FDT XML Document as <see cref="IFdtChannelParameters"/></returns>
        IFdtChannelParameters GetParameters();
        
        /// <summary>
        /// FDT 1.2 - ChannelParameters / <see href="http://documentation.jig-fdt.com/1.4/fdt_fdtchannel.htm">Online Documentation</see>
        /// </summary>
        /// <returns>FDT XML Document as <see cref="string"/></returns>
        string GetParametersAsString();
        /// <summary>
        /// Both SetParameters overloads take the same channel parameters, one as a wrapper object
        /// and one as a raw FDT XML string.
        /// </summary>
        bool SetParameters(IFdtChannelParameters fdtChannelParameters);
        bool SetParameters(string fdtXmlDocument);
    }
}
