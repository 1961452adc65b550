using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// Contains basend informtation to the channel standard functions
	/// FDT 1.2 - ChannelStandardFunctions / <see href="http://documentation.jig-fdt.com/1.4/ChannelStandardFunctionsElements.htm">Online Documentation</see>
	/// </summary>
	/// <resource>No resources</resource>
    public interface IChannelStandardFunctions: IAbstractBaseElement
    {
        /// <summary>
        /// FunctionEntries may hold either function type, so readers must check the type of each
        /// entry.
        /// </summary>
        IChannelFunctionStatus ChannelFunctionStatus { get; }
        IList<IAbstractBaseElement> FunctionEntries { get; }
        string Help { get; }
        string Name { get; }
        /// <summary>
        /// Adds an entry to the FunctionEntires
        /// </summary>
        /// <param name="entry"><see cref=" IChannelFunction"/> or <see cref=" IChannelStandardFunction"/></param>
        void AddEntry(IAbstractBaseElement entry);
    }
}
