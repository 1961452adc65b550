using System;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Represents a variable holding binary data.
    /// </summary>
    public interface IBinaryVariable : IAbstractBaseElement, ICloneable
    {
        /// <summary>
        /// The raw bytes, settable and passed on as they are.
        /// </summary>
        byte[] BinData { get; set; }
    }
}
