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
  /// Repeat statement in the PLC DV programming language.
  /// </summary>
  [Serializable]
  public sealed class RepeatStatement : Statement, IDeserializationCallback
  {
    #region [ Fields ]

    /// <summary>
    /// Hidden from the debugger so the property, which keeps the parent link, is what gets
    /// inspected.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Expression expression;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CompilerProjectNodeCollection<Statement> statements;

    #endregion

    #region [ Initialization ]

    /// <summary>
    /// Initializes a new instance of the <see cref="RepeatStatement"/> class.
    /// </summary>
    /// <param name="expression">The condition of the REPEAT statement.</param>
    /// <param name="statements">The statements inside of the REPEAT block.</param>
    public RepeatStatement(Expression expression, IEnumerable<Statement> statements)
    {
      // Goes through the property setter so the condition's Parent is set to this statement.
      this.Expression = expression;

      // A null sequence leaves the collection unallocated; the Statements getter creates an empty
      // one on first access.
      if (statements != null)
      {
        // The collection is owned by this node, so statements added to it can be parented to this
        // statement.
        this.statements = new CompilerProjectNodeCollection<Statement>(this);
        this.statements.AddRange(statements);
      }
    }

    #endregion

    #region [ Properties ]

    /// <summary>
    /// Gets or sets the condition that, if true, stops the REPEAT statement.
    /// </summary>
    public Expression Expression
    {
      get { return expression; }
      set
      {
        // Assigning the same instance again does nothing, so an unchanged assignment leaves the
        // tree untouched.
        if (expression != value)
        {
          // The old child is detached only when the property is cleared; a non-null replacement
          // leaves the old child's Parent as it was.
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
    /// Gets the statements inside of the REPEAT statement.
    /// </summary>
    public CompilerProjectNodeCollection<Statement> Statements
    {
      get
      {
        // Created lazily so callers never get null, even when the constructor received a null
        // sequence.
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

      // The condition is visited first, then the body statements in order, and this node last, so
      // the visitor sees children before their parent.
      ExecuteVisitorActions(
        new Action<CompilerProjectNodeVisitor>[]
        {
          temp => VisitItemHelper(this.Expression, temp),
          temp => VisitItemHelper(this.statements, temp),
          temp => temp.VisitRepeatStatement(this)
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
      // The cast throws InvalidCastException when the source is a different node type; both trees
      // must have the same shape.
      RepeatStatement casted = (RepeatStatement)sourceNode;
      if (this.expression != null)
      {
        this.expression.CopyUserData(casted.expression);
      }
      if (this.statements != null)
      {
        // Statements are matched by index, so the source must have at least as many statements as
        // this node, in the same order.
        for (int i = 0; i < this.statements.Count; i++)
        {
          this.statements[i].CopyUserData(casted.statements[i]);
        }
      }
      // This node's own user data is copied after the data of its children.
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
      // Parent links are restored here because the setters do not run during deserialization.
      if (this.expression != null)
      {
        this.expression.Parent = this;
      }
      if (this.statements != null)
      {
        // The collection's own Parent is restored before the Parent of each item it holds.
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
      get { return StatementKind.RepeatStatement; }
    }

    #endregion
  }
}
