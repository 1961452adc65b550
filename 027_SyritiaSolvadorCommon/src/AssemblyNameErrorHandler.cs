/*
 * Defines a delegate type for callbacks that take an assembly name and its file name.
 */
namespace Syritia.Solvador.Common
{
    public delegate void AssemblyNameErrorHandler(string assemblyName, string assemblyFileName);
}
