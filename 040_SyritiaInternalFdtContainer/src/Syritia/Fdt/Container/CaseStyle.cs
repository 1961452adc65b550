namespace Syritia.Fdt.Container
{
    using System.Reflection.Emit;
    using Jigfdt.Fdt100;

    /// <summary>
    /// Represents the style used to change the case of text.
    /// </summary>
    public enum CaseStyle : int
    {
        /// <summary>
        /// Changes all characters to the lowercase version.
        /// </summary>
        ToLower = 0,

        /// <summary>
        /// Changes all characters to the uppercase version.
        /// </summary>
        ToUpper = 1,
    }
}
