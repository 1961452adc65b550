namespace Syritia.Compiler
{
    using Syritia.Compiler.Model;
    using Syritia.Components;
    using Syritia.Online.Services;

    /// <summary>
    /// The code generator component: it hands out instance path mappers for compiled projects.
    /// </summary>
    public interface ICilGenerator
    {
        /// <summary>
        /// Gets the version of the generator.
        /// </summary>
        int Version { get; }

        /// <summary>
        /// Returns a mapper between the IEC instance paths of the project and the runtime's symbol paths.
        /// </summary>
        IInstancePathMapper GetInstancePathMapper(CompilerProject compilerProject);
    }

    /// <summary>
    /// Base of the code generator components: a component that is a cil generator and the
    /// serialization helper of the projects it is given.
    /// </summary>
    public abstract class CilGeneratorBase : SyritiaComponent, ICilGenerator, ISerializationHelper
    {
        public abstract int Version { get; }

        public abstract IInstancePathMapper GetInstancePathMapper(CompilerProject compilerProject);

        public abstract bool OnlyEmptyCodeWorksheets { get; }

        public abstract string WriteSeperateStream(CompilerProjectNode node);

        public abstract CompilerProjectNode ReadSeperateStream(string streamName);
    }
}
