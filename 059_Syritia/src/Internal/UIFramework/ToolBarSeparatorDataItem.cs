namespace Syritia.Internal.UIFramework
{
    using System.Reflection;

    /// <summary>
    /// Data item for a toolbar separator.
    /// </summary>
    [Obfuscation(Exclude = true)]
    internal class ToolBarSeparatorDataItem : ToolBarControlDataItem
    {
    }
}
