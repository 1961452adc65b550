using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Syritia.Internal.Compiler;

namespace Syritia.Compiler.Model.Statements
{
  /// <summary>
  /// Unary expression in the PLC DV programming language.
  /// </summary>
  [Serializable]
  public sealed class UnaryExpression : Expression, IDeserializationCallback
  {
    #region [ Fields ]

    /// <summary>
    /// Hidden from the debugger; inspect the Expression property instead.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Expression expression;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private OperatorType operatorType;

    /// <summary>
    /// Defaults to false; the constructor does not set it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool isSafeOperation;

    #endregion

    #region [ Initialization ]

    /// <summary>
    /// Initializes a new instance of the <see cref="UnaryExpression" /> class.
    /// </summary>
    /// <param name="expression">The base expression.</param>
    /// <param name="operatorType">Type of the operator.</param>
    public UnaryExpression(Expression expression, OperatorType operatorType)
    {
      // Goes through the setter so the operand is parented to this expression.
      this.Expression = expression;
      // The operator type is stored directly; it is not a child node.
      this.operatorType = operatorType;
    }

    #endregion

    #region [ Properties ]

    /// <summary>
    /// Gets or sets the base expression.
    /// </summary>
    public Expression Expression
    {
      get { return expression; }
      set
      {
        // Assigning the same operand again does nothing.
        if (expression != value)
        {
          // The old operand is detached only when the property is cleared to null.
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

    /// <summary>
    /// Gets or sets the type of the operator.
    /// </summary>
    public OperatorType OperatorType
    {
      get { return operatorType; }
      set { operatorType = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="UnaryExpression" /> is a safe operation.
    /// </summary>
    public bool IsSafeOperation
    {
      get { return isSafeOperation; }
      set { isSafeOperation = value; }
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

      // The operand is visited before the unary expression itself.
      ExecuteVisitorActions(
        new Action<CompilerProjectNodeVisitor>[]
        {
          temp => VisitItemHelper(this.expression, temp),
          temp => temp.VisitUnaryExpression(this)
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
      // The source must be a UnaryExpression whose operand has a matching structure.
      UnaryExpression casted = (UnaryExpression)sourceNode;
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
      // Restores the operand's parent link after deserialization.
      if (this.expression != null)
      {
        this.expression.Parent = this;
      }
    }

    #endregion

    #region [ Other overrides ]

    /// <summary>
    /// Gets the kind of expression.
    /// </summary>
    /// <value>Kind of expression.</value>
    public override ExpressionKind Kind
    {
      get { return ExpressionKind.Unary; }
    }

    /// <summary>
    /// Returns a <see cref="System.String"/> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String"/> that represents this instance.
    /// </returns>
    public override string ToString()
    {
      // The operator text depends on IsSafeOperation, followed by a space and the operand.
      return String.Format(CultureInfo.InvariantCulture, "{0} {1}", this.operatorType.TranslateToIecString(this.isSafeOperation), this.expression);
    }

    #endregion
  }
}
