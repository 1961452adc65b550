using Syritia.Components;

namespace Syritia.Compiler
{
    /// <summary>
    /// A compiler that turns a source file into a cil image.
    /// </summary>
    public interface ICilCompiler
    {
        /// <summary>
        /// Generates a cil image.
        /// </summary>
        /// <param name="source">The IECSource file that is the source file for the compilation.</param>
        /// <param name="messageLog">The message log that receives messages emitted during image generation.</param>
        /// <param name="parameters">The parameters for the image generation, when null default parameters are used.</param>
        /// <returns>True, when the image was generated successfully, false, if not.</returns>
        bool GenerateImage(string source, IMessageLog messageLog, params string[] parameters);
    }
}
