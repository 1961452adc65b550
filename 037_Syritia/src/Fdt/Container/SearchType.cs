namespace Syritia.Fdt.Container
{
  /// <summary>
  /// Defines the enumeration for the definition of the algorithm which is used to search
  /// within a tree for a parent node or child node.
  /// </summary>
  public enum SearchType
  {
    /// <summary>
    /// The algorithm may only seeks through the tree using a depth-first searching order.
    /// </summary>
    DepthFirst,
    /// <summary>
    /// The algorithm may only seeks through the tree using a breadth-first searching order.
    /// </summary>
    BreadthFirst,
    /// <summary>
    /// Names that callers use for the same two orders.
    /// </summary>
    Bfs = BreadthFirst,
    TopDown = BreadthFirst,
    All = BreadthFirst,
    DepthFirstSearch = DepthFirst,
    DepthSearch = DepthFirst,
    Recursive = DepthFirst,
    SearchBelow = DepthFirst,
    Postorder = DepthFirst,
  }
}
