using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Syritia.Internal.Compiler;
using System.Collections;

namespace Syritia.Compiler.Model.Statements
{
  /// <summary>
  /// WHILE statement in the PLC DV programming language.
  /// </summary>
  [Serializable]
  public sealed class WhileStatement : Statement, IDeserializationCallback
  {
    #region [ Fields ]

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Expression expression;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CompilerProjectNodeCollection<Statement> statements;

    #endregion

    #region [ Initialization ]

    /// <summary>
    /// Initializes a new instance of the <see cref="WhileStatement"/> class.
    /// </summary>
    /// <param name="expression">The condition of the WHILE statement.</param>
    /// <param name="statements">The statements inside of the WHILE block.</param>
    public WhileStatement(Expression expression, IEnumerable<Statement> statements)
    {
      // Goes through the setter so the condition is parented to this statement.
      this.Expression = expression;

      // A null sequence leaves the collection null; the Statements getter creates it on demand.
      if (statements != null)
      {
        this.statements = new CompilerProjectNodeCollection<Statement>(this);
        this.statements.AddRange(statements);
      }
    }

    #endregion

    #region [ Properties ]

    /// <summary>
    /// Gets or sets the condition that, if true, stops the WHILE statement.
    /// </summary>
    public Expression Expression
    {
      get { return expression; }
      set
      {
        // Assigning the same condition again does nothing.
        if (expression != value)
        {
          // The old condition is detached only when the property is cleared to null.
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
    /// Gets the statements inside of the WHILE statement.
    /// </summary>
    public CompilerProjectNodeCollection<Statement> Statements
    {
      get
      {
        // Created lazily so callers always get a collection.
        if (statements == null)
        {
          statements = new CompilerProjectNodeCollection<Statement>(this);
        }
        return statements;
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

      // The condition is visited first, then the body in order, then this statement.
      ExecuteVisitorActions(
        new Action<CompilerProjectNodeVisitor>[]
        {
          temp => VisitItemHelper(this.Expression, temp),
          temp => VisitItemHelper(this.statements, temp),
          temp => temp.VisitWhileStatement(this)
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
      // The source must be a WhileStatement of the same shape, otherwise the cast throws.
      WhileStatement casted = (WhileStatement)sourceNode;
      if (this.expression != null)
      {
        this.expression.CopyUserData(casted.expression);
      }
      if (this.statements != null)
      {
        // Statements are paired by index; the source must have at least as many.
        for (int i = 0; i < this.statements.Count; i++)
        {
          this.statements[i].CopyUserData(casted.statements[i]);
        }
      }
      StaticCopyUserData(this, sourceNode);
    }

    #endregion

    #region [ IDeserializationCallback Members ]

    /// <summary>
    /// Runs when the entire object graph has been deserialized.
    /// </summary>
    /// <param name="sender">The object that initiated the callback. The functionality for this parameter is not currently implemented.</param>
    void IDeserializationCallback.OnDeserialization(object sender)
    {
      if (this.expression != null)
      {
        this.expression.Parent = this;
      }
      if (this.statements != null)
      {
        // The collection's Parent is restored as well as the Parent of each statement.
        this.statements.Parent = this;
        foreach (Statement node in this.statements)
        {
          node.Parent = this;
        }
      }
    }

    #endregion

    #region [ Other overrides ]

    /// <summary>
    /// Gets the kind of statement.
    /// </summary>
    public override StatementKind Kind
    {
      get { return StatementKind.WhileStatement; }
    }

    #endregion
  }
}
