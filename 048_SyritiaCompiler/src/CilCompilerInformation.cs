using System;
using System.Globalization;
using Syritia.Documents;
using System.ComponentModel;
using Syritia.Compiler.Model;

namespace Syritia.Compiler
{
    /// <summary>
    /// Stores information about a cil compiler.
    /// </summary>
    [TypeConverter("Syritia.Compiler.CilCompilerInformationTypeConverter, Syritia.CompilerImpl")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class CilCompilerInformation
    {
        /// <summary>
        /// Initializes the object.
        /// </summary>
        /// <param name="processorType">The name of the processor type the cil compiler emits code for.</param>
        /// <param name="programmingModel">The name of the programming model that is used by the cil compiler.</param>
        /// <param name="version">The version of the cil compiler.</param>
        public CilCompilerInformation(string processorType, string programmingModel, Version version)
        {
            // The setters are private, so these values stay fixed after construction.
            ProcessorType = processorType;
            ProgrammingModel = programmingModel;
            Version = version;
        }

        /// <summary>
        /// The name of the processor type that generated code is emitted for.
        /// </summary>
        public string ProcessorType { get; private set; }

        /// <summary>
        /// The name of the programming model that is used by the cil compiler.
        /// </summary>
        public string ProgrammingModel { get; private set; }

        /// <summary>
        /// The version of the cil compiler.
        /// </summary>
        public Version Version { get; private set; }

        /// <summary>
        /// Returns a string representation of the CilCompilerInformation.
        /// </summary>
        /// <returns>The CilCompilerInformation as string.</returns>
        public override string ToString()
        {
            // The full Version is printed, and a null Version prints as an empty string.
            return String.Format(CultureInfo.InvariantCulture, "ProcessorType='{0}', ProgrammingModel='{1}', Version='{2}'", ProcessorType, ProgrammingModel, Version);
        }
    }
}
