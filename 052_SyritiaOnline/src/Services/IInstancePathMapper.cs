using System.Collections;

namespace Syritia.Online.Services
{
    /// <summary>
    /// Interface thats is used for converting from IEC instance path to runtimes symbol pathes.
    /// This is done when data is read or written over the online connection.
    /// </summary>
    public interface IInstancePathMapper
    {
        /// <summary>
        /// Maps an array of IEC instance paths to runtime symbol paths.
        /// </summary>
        /// <param name="iecPaths">An array of IEC instance paths</param>
        /// <returns>An array of runtime symbol paths</returns>
        string[] MapInstancePaths(IEnumerable iecPaths);

        /// <summary>
        /// Does the reverse of MapInstancePaths, turning runtime symbol paths back into IEC
        /// instance paths, in the same order as the input.
        /// </summary>
        string[] UnmapInstancePaths(IEnumerable runtimePaths);
    }
}
