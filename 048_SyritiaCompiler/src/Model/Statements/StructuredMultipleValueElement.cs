using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Syritia.Internal.Compiler;

namespace Syritia.Compiler.Model.Statements
{
  /// <summary>
  /// Structured (named) element of a StructuredMultipleValueExpression.
  /// </summary>
  [Serializable]
  public sealed class StructuredMultipleValueElement : CompilerProjectNode, IDeserializationCallback
  {
    #region [ Fields ]

    /// <summary>
    /// Hidden from the debugger; inspect the Expression property instead.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Expression expression;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string fieldName;

    #endregion

    #region [ Initialization ]

    /// <summary>
    /// Initializes a new instance of the <see cref="StructuredMultipleValueElement"/> class.
    /// </summary>
    /// <param name="fieldName">The field name the expression is assigned to.</param>
    /// <param name="expression">The rhs expression assigned to the field.</param>
    public StructuredMultipleValueElement(string fieldName, Expression expression)
    {
      // The field name is a plain string, not a child node, so it is stored directly and has no
      // parent link.
      this.fieldName = fieldName;
      // Goes through the setter so the right-hand-side expression is parented to this element.
      this.Expression = expression;
    }

    #endregion

    #region [ Properties ]

    /// <summary>
    /// Gets or sets the field name the expression is assigned to.
    /// </summary>
    public string FieldName
    {
      get { return fieldName; }
      set { fieldName = value; }
    }

    /// <summary>
    /// Gets or sets the rhs expression assigned to the field.
    /// </summary>
    public Expression Expression
    {
      get { return expression; }
      set
      {
        // Assigning the same instance again does nothing.
        if (expression != value)
        {
          // The old expression is detached only when the property is cleared to null.
          if (value == null && expression != null)
          {
            expression.Parent = null;
          }
          expression = value;
          if (expression != null)
          {
            expression.Parent = this;
          }
        }
      }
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

      // The value expression is visited before the element; the field name is not visited.
      ExecuteVisitorActions(
        new Action<CompilerProjectNodeVisitor>[]
        {
          temp => VisitItemHelper(this.expression, temp),
          temp => temp.VisitStructuredMultipleValueElement(this)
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
      // The source must be a StructuredMultipleValueElement of the same shape, otherwise the cast
      // throws.
      StructuredMultipleValueElement casted = (StructuredMultipleValueElement)sourceNode;
      // A null expression on this side skips the recursive copy.
      if (this.expression != null)
      {
        this.expression.CopyUserData(casted.expression);
      }
      StaticCopyUserData(this, sourceNode);
    }

    #endregion

    #region [ IDeserializationCallback Memebers ]

    /// <summary>
    /// Runs when the entire object graph has been deserialized.
    /// </summary>
    /// <param name="sender">The object that initiated the callback. The functionality for this parameter is not currently implemented.</param>
    void IDeserializationCallback.OnDeserialization(object sender)
    {
      // Restores the link that the Expression setter sets during normal construction.
      if (this.expression != null)
      {
        this.expression.Parent = this;
      }
    }

    #endregion
  }
}
