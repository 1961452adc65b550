using System;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Base of elements with read and write access flags.
    /// </summary>
    public interface IAbstractBaseReadWriteAccessElement : IAbstractBaseElement, ICloneable
    {
        /// <summary>
        /// Null means the access attribute was absent from the XML.
        /// </summary>
        bool? ReadAccess { get; }
        bool? WriteAccess { get; }
    }
}
