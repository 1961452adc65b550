namespace Syritia.WpfCommon
{
    using System.Windows.Controls;

    /// <summary>
    /// The splitter between the two parts of a workspace grid; the workspace host finds it among the grid's
    /// children by its type and keeps the parts within the grid when it is dragged.
    /// </summary>
    public class FixedGridSplitter : GridSplitter
    {
    }
}
