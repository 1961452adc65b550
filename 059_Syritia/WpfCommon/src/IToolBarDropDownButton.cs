namespace Syritia.WpfCommon
{
    using System.Windows.Controls;

    /// <summary>
    /// A toolbar button with a drop down of items; the items are filled when it opens (Opened) and cleared
    /// when it closes (Closed).
    /// </summary>
    public interface IToolBarDropDownButton
    {
        /// <summary>Gets the items of the drop down.</summary>
        ItemCollection Items { get; }

        /// <summary>Gets or sets whether the drop down is open.</summary>
        bool IsOpen { get; set; }

        object Tag { get; set; }
    }
}
