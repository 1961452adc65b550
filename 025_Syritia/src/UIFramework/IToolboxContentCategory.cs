/*
 * Describes one toolbox category by its name, parent name and icon name.
 */
namespace Syritia.UIFramework {
    public interface IToolboxContentCategory {
        string Name { get; }
        string Parent { get; }
        string IconName { get; }
    }
}
