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
  /// Variable expression in the PLC DV programming language.
  /// </summary>
  [Serializable]
  public sealed class VariableExpression : Expression, IDeserializationCallback
  {
    #region [ Fields ]

    /// <summary>
    /// Hidden from the debugger; the Variable property shows the same reference.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private VariableReference variable;

    #endregion

    #region [ Initialization ]

    /// <summary>
    /// Initializes a new instance of the <see cref="VariableExpression"/> class.
    /// </summary>
    /// <param name="variable">The variable reference to evaluate.</param>
    public VariableExpression(VariableReference variable)
    {
      // Goes through the setter so the reference is parented to this expression.
      this.Variable = variable;
    }

    #endregion

    #region [ Properties ]

    /// <summary>
    /// Gets or sets the variable reference to evaluate.
    /// </summary>
    public VariableReference Variable
    {
      get { return variable; }
      set
      {
        // Assigning the same reference again does nothing.
        if (variable != value)
        {
          // The old reference is detached only when the property is cleared to null.
          if (value == null && variable != null)
          {
            variable.Parent = null;
          }
          variable = value;
          if (variable != null)
          {
            variable.Parent = this;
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

      // The variable reference is visited before this expression.
      ExecuteVisitorActions(
        new Action<CompilerProjectNodeVisitor>[]
        {
          temp => VisitItemHelper(this.variable, temp),
          temp => temp.VisitVariableExpression(this)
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
      // The source must be a VariableExpression with a matching reference.
      VariableExpression casted = (VariableExpression)sourceNode;
      if (this.variable != null)
      {
        this.variable.CopyUserData(casted.variable);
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
      // Restores the parent link, which the setter does not set during deserialization.
      if (this.variable != null)
      {
        this.variable.Parent = this;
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
      get { return ExpressionKind.Variable; }
    }

    /// <summary>
    /// Returns a <see cref="System.String"/> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String"/> that represents this instance.
    /// </returns>
    public override string ToString()
    {
      // A null variable formats as an empty string.
      return String.Format(CultureInfo.InvariantCulture, "{0}", this.variable);
    }

    #endregion
  }
}
