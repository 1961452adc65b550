/*
 * Read-only set of five boolean flags describing a function entry: toggle, checked, enabled,
 * hidden and separator.
 */
namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDtmFunctionStatus
    /// description: Provides necessary IDtmFunctionStatus Element.
    public interface IDtmFunctionStatus : IAbstractBaseElement, System.ICloneable
    {
        bool Toggle { get; }

        bool Checked { get; }

        bool Enabled { get; }

        bool Hidden { get; }

        bool Separator { get; }
    }
}
