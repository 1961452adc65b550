using Syritia.Compiler.Model;

namespace Syritia.Compiler
{
    /// <summary>
    /// Services of the compiler that the code generator calls.
    /// </summary>
    public interface ICompilerUtilityService
    {
        /// <summary>
        /// Returns the code worksheet with its statements transformed into network graphs.
        /// </summary>
        CodeWorksheet TransformToNetworkGraph(CodeWorksheet codeWorksheet, CompilerProject compilerProject);
    }
}
