using System;
using System.Linq;
using System.Security.Permissions;
using Syritia.Internal.Compiler;

namespace Syritia.Compiler.Model.Statements
{
  /// <summary>
  /// Simple variable reference in the PLC DV programming language.
  /// </summary>
  [Serializable]
  public sealed class SimpleVariableReference : VariableReference
  {
    #region [ Initialization ]

    /// <summary>
    /// Initializes a new instance of the <see cref="SimpleVariableReference"/> class.
    /// </summary>
    /// <param name="name">The name of the referenced variable.</param>
    public SimpleVariableReference(string name)
    {
      // The Name setter belongs to the base class; this node holds no child nodes.
      this.Name = name;
    }

    #endregion

    #region [ Visitor support ]

    /// <summary>
    /// Accepts the specified visitor.
    /// </summary>
    /// <param name="visitor">The visitor.</param>
    /// <exception cref="ArgumentNullException">
    /// The visitor is <see langword="null"/>.
    /// </exception>
    public override void Accept(CompilerProjectNodeVisitor visitor)
    {
      if (visitor == null)
      {
        throw new ArgumentNullException("visitor");
      }

      // The node is a leaf, so only this node's visit method runs.
      ExecuteVisitorActions(
        new Action<CompilerProjectNodeVisitor>[]
        {
          temp => temp.VisitSimpleVariableReference(this)
        },
        visitor);
    }

    #endregion

    #region [ CompilerProjectNode overrides ]

    /// <summary>
    /// Copies user data from one node to this node.  The copy can optionally be recursive.  The original node should match the
    /// structure of this node.  The method is used to keep user data when nodes are removed and inserted back into the parse tree.
    /// </summary>
    /// <param name="sourceNode">The source node.</param>
    internal override void CopyUserData(CompilerProjectNode sourceNode)
    {
      // Only this node's own user data is copied, because it has no children.
      StaticCopyUserData(this, sourceNode);
    }

    #endregion

    #region [ Other overrides ]

    /// <summary>
    /// Gets the kind of the variable reference.
    /// </summary>
    /// <value>Kind of the variable reference.</value>
    public override VariableReferenceKind Kind
    {
      get { return VariableReferenceKind.Simple; }
    }

    #endregion
  }
}
