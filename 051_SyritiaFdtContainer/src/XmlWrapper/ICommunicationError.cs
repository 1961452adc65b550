using System;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Represents a communication error reported by a DTM.
    /// FDT 1.2 - CommunicationError / <see href="http://documentation.jig-fdt.com/1.4/DtmErrorInformation_DtmError_ResourceType.htm">Online Documentation</see>
    /// </summary>
    /// <resource>No resources</resource>
    public interface ICommunicationError: IAbstractBaseElement, ICloneable
    {
        /// <summary>
        /// ErrorCode carries the raw error bytes. Discriptor keeps its spelling as it stands.
        /// </summary>
        CommunicationError CommunicationErrorValue { get; set; }
        string Tag { get; set; }
        byte[] ErrorCode { get; set; }
        string Discriptor { get; set; }
    }
}
