using System;
using System.ComponentModel;
using System.Linq;
using System.Security.Permissions;
using Syritia.Internal.Compiler;

namespace Syritia.Compiler.Model.Statements
{
  /// <summary>
  /// <c>THIS</c> variable reference in the PLC DV programming language.  This variable reference does not reference an actual
  /// variable.  It is rather replaced by the actually called function block's instance variable reference.  The 
  /// <see cref="T:Syritia.Compiler.Model.Statements.ThisVariableReference" /> can only be used within the body of a function block.
  /// </summary>
  [Serializable]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class ThisVariableReference : VariableReference
  {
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
      // A null visitor is rejected before any visit action runs.
      if (visitor == null)
      {
        throw new ArgumentNullException("visitor");
      }

      // The node is a leaf, so only this node's visit method runs.
      ExecuteVisitorActions(
        new Action<CompilerProjectNodeVisitor>[]
        {
          temp => temp.VisitThisVariableReference(this)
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
      // Only this node's own user data is copied; there are no children.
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
      get { return VariableReferenceKind.ThisReference; }
    }

    /// <summary>
    /// Returns a <see cref="System.String"/> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String"/> that represents this instance.
    /// </returns>
    public override string ToString()
    {
      // Always the keyword itself, because this reference has no name of its own.
      return "THIS";
    }

    #endregion
  }
}
