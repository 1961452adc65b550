/*
 * Read-only view of a configuration section: its name, its type name, its instance mode and its
 * extension objects.
 */
namespace Syritia.Internal.Components
{
    using System.Collections;

    public interface ISectionData
    {
        string Name { get; }

        string TypeName { get; }

        bool IsSingleInstance { get; }

        ArrayList Extensions { get; }
    }
}
