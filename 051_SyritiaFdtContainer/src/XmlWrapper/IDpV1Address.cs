namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDpV1Address
    /// description: Provides necessary IDpV1Address Element
    public interface IDpV1Address : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// The slot and index values are required; the bit position and length below are nullable
        /// and may be absent.
        /// </summary>
        uint Api { get; set; }

        uint SlotNumber { get; set; }

        uint Index { get; set; }

        // Optional

        uint? BitPosition { get; set; }

        /// <summary>
        /// Null means no bit length is given, which differs from a length of zero.
        /// </summary>
        uint? BitLength { get; set; }
    }
}
