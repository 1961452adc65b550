using System;
using System.Linq;
using System.Security.Permissions;
using Syritia.Internal.Compiler;

namespace Syritia.Compiler.Model.Statements
{
  /// <summary>
  /// RETURN statement in the PLC DV programming language.
  /// </summary>
  [Serializable]
  public sealed class ReturnStatement : Statement
  {
    #region [ Initialization ]

    /// <summary>
    /// Initializes a new instance of the <see cref="ReturnStatement"/> class.
    /// </summary>
    public ReturnStatement()
    {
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
      // The check runs before any action, so a null visitor never reaches ExecuteVisitorActions.
      if (visitor == null)
      {
        throw new ArgumentNullException("visitor");
      }

      // The action list has a single entry because a RETURN statement has no child nodes to visit
      // first.
      ExecuteVisitorActions(
        new Action<CompilerProjectNodeVisitor>[]
        {
          temp => temp.VisitReturnStatement(this)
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
      // There are no children, so only this node's own user data is copied.
      StaticCopyUserData(this, sourceNode);
    }

    #endregion

    #region [ Other overrides ]

    /// <summary>
    /// Gets the kind of statement.
    /// </summary>
    public override StatementKind Kind
    {
      get { return StatementKind.ReturnStatement; }
    }

    #endregion
  }
}
