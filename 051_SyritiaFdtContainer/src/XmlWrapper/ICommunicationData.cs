using System;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// <para>Contains data. Data is transferred in base64 coded format. This data type is introduced to bypass data byte order changes in an XML based data transfer.</para>
    /// 
    /// <para><b>Note</b>: The implementation of this interface doesn't encode/decode the given data, you have to take care about that.</para>
    /// </summary>
    /// <remarks>
    /// <para>
    /// <b>ByteArray</b> <br/>
    /// It depends on the implementation which bit and byte handling is used. 
    /// More information can be found in the <a href="http://www.jig-fdt.com/download_info_&_documents.html">FDT Specification</a> at <see href="http://www.jig-fdt.com">www.jig-fdt.com</see>.
    /// </para>
    /// <para>
    /// The implementation of this interface doesn't encode/decode the given data, you have to take care about that. 
    /// </para>
    /// </remarks>
	/// <resource>No resources</resource>
    public interface ICommunicationData : IAbstractBaseElement, ICloneable
    {
        /// <summary>
        /// Holds the bytes as they are; any base64 encoding is left to the caller.
        /// </summary>
        byte[] ByteArray { get; set; }
    }
}
