/*
 * Enumerations that classify parts of a network graph: edge detection, link kinds, set/reset
 * storage and vertex kinds. Each enum here is hidden from editor completion by EditorBrowsable
 * Never.
 */
namespace Syritia.Compiler.Model.NetworkGraph {
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum EdgeType
    {
        /// <summary>
        /// Zero is None, so an EdgeType field that is never assigned reads as None.
        /// </summary>
        None = 0,
        Rising = 1,
        Falling = 2,
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum LinkKind
    {
        Constant = 0,
        EnumerationValue = 1,
        SimpleVariable = 2,
        StructuredVariable = 3,
        ArrayVariable = 4,
        DirectConnection = 5,
        Jump = 6,
        Return = 7,
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum StorageType
    {
        None = 0,
        Set = 1,
        Reset = 2,
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum VertexType
    {
        None = 0,
        Function = 1,
        FunctionBlock = 2,
        Assignment = 3,
        Label = 4,
    }
}
