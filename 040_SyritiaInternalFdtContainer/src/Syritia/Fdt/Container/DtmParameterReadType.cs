namespace Syritia.Fdt.Container
{
    using System.Reflection.Emit;
    using Jigfdt.Fdt100;

    /// <summary>
    /// This enumerator specifies parameter reading behaviour in different cases.
    /// </summary>
    public enum DtmParameterReadType : int
    {
        /// <summary>
        /// Reads the complete parameter document. 
        /// </summary>
        CompleteDocument = 0,

        /// <summary>
        /// Reads only header of the parameter document.
        /// </summary>
        HeaderOnly = 1,
    }
}
