using System;

namespace Syritia.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// Represents a command parameter
	/// FDT 1.2 - CommandParameters / <see href="http://documentation.jig-fdt.com/1.4/MasterCommandTypeElements.htm">Online Documentation</see>
	/// </summary>
	/// <resource>No resource</resource>
	public interface ICommandParameters : IAbstractBaseElement, ICloneable
    {
        /// <summary>
        /// ByteLength is stored on its own and is expected to match BinData.Length.
        /// </summary>
        byte[] BinData { get; }
        uint ByteLength { get; }
    }
}
