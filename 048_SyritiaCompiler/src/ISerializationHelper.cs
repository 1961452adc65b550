using Syritia.Compiler.Model;

namespace Syritia.Compiler
{
    /// <summary>
    /// Handed in as the streaming context of a binary serialization of a compiler project: it
    /// tells whether code worksheets are left empty, or else keeps each node of a load-on-demand
    /// collection in a stream of its own.
    /// </summary>
    public interface ISerializationHelper
    {
        /// <summary>
        /// Gets whether code worksheets are written as empty placeholders.
        /// </summary>
        bool OnlyEmptyCodeWorksheets { get; }

        /// <summary>
        /// Writes the node to a stream of its own and returns the stream's name.
        /// </summary>
        string WriteSeperateStream(CompilerProjectNode node);

        /// <summary>
        /// Reads the node back from the named stream.
        /// </summary>
        CompilerProjectNode ReadSeperateStream(string streamName);
    }
}
