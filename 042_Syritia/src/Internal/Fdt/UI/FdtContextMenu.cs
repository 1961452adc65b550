/*
 * Subclasses ContextMenu without adding behavior; both constructors just forward to the base ones,
 * one passing menu items along.
 */
namespace Syritia.Internal.Fdt.UI
{
    using System.Windows.Forms;

    using Syritia.Fdt.Container;

    /// <summary>
    /// Sub-class of ContextMenu
    /// </summary>
    public class FdtContextMenu : ContextMenu
    {
        public FdtContextMenu()
        {
        }

        public FdtContextMenu(MenuItem[] menuItems)
            : base(menuItems)
        {
        }
    }
}
