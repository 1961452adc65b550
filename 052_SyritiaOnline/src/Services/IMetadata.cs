using System;
using System.Collections;

namespace Syritia.Online.Services
{
    /// <summary>
    /// Describes the loaded application image; CodeCrc and MetaCrc match the SolvaDorCodeCRC and
    /// SolvaDorMetaCRC device attributes.
    /// </summary>
    public interface IMetadata
    {
        string ApplicationName { get; }

        int CodeCrc { get; }

        int MetaCrc { get; }

        IEnumerable GetAssemblies();

        /// <summary>
        /// Resolves a runtime type handle to its type.
        /// </summary>
        Type GetType(int typeHandle);
    }
}
