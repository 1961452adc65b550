using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// Contains the basend informtation to the channel functions
	/// FDT 1.2 - ChannelFunctions / <see href="http://documentation.jig-fdt.com/1.4/ChannelFunctionsElements.htm">Online Documentation</see>
	/// </summary>
	/// <resource>No resources</resource>
    public interface IChannelFunctions: IAbstractBaseElement
    {
        /// <summary>
        /// FunctionEntries mixes IChannelFunction and IChannelStandardFunction, so readers must
        /// check the type of each entry.
        /// </summary>
        string Label { get; }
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
