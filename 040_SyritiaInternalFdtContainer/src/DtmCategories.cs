namespace Syritia.Internal.Fdt.Container
{
    using System;

    /// <summary>
    /// This specifies a bit field of DTM categories.
    /// </summary>
    [FlagsAttribute]
    public enum DtmCategories : int
    {
        /// <summary>
        /// No category
        /// </summary>
        None = 0,

        /// <summary>
        /// A DTM category.
        /// </summary>
        Dtm = 1,

        /// <summary>
        /// A device category.
        /// </summary>
        Device = 2,

        /// <summary>
        /// A module category.
        /// </summary>
        Module = 4,

        /// <summary>
        /// A channel category.
        /// </summary>
        Channel = 8,

        /// <summary>
        /// A communication category.
        /// </summary>
        Communication = 0x10,

        /// <summary>
        /// An active X category.
        /// </summary>
        ActiveX = 0x20,

        /// <summary>
        /// A non embedded category.
        /// </summary>
        NonEmbedded = 0x40,

        /// <summary>
        /// A profibus DP-V0 category.
        /// </summary>
        ProfibusDPV0Id = 0x80,

        /// <summary>
        /// A HART  category.
        /// </summary>
        HartId = 0x100,

        /// <summary>
        /// A profibus DP-V1 category.
        /// </summary>
        ProfibusDPV1Id = 0x200,
    }
}
