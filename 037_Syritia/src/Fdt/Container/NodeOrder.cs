namespace Syritia.Fdt.Container
{
  /// <summary>
  /// Defines the enumeration for the definition of the order depth search algorithm
  /// in order to allow a uniform access to parent and child objects.
  /// </summary>
  public enum NodeOrder
  {
    /// <summary>
    /// If the order is normal, then all sibling nodes are examined one after another.
    /// </summary>
    Normal,
    /// <summary>
    /// If the order is reversed, then the sibling nodes are examined starting from the
    /// last node, followed by the second to last and so on until the first node is reached.
    /// </summary>
    Reversed,
    /// <summary>
    /// Names that callers use for the same two orders; the down-first ones list children before
    /// their parents.
    /// </summary>
    BfsDtm = Normal,
    BfsNode = Normal,
    InOrder = Normal,
    Ordered = Normal,
    PreOrder = Normal,
    Sequencial = Normal,
    TopDown = Normal,
    DownFirst = Reversed,
    Rightsidefirst = Reversed,
  }
}
