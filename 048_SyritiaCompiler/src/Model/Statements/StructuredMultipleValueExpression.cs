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
  /// Structured multiple value expression in the PLC DV programming language.
  /// </summary>
  [Serializable]
  public sealed class StructuredMultipleValueExpression : MultipleValueExpression, IDeserializationCallback
  {
    #region [ Fields ]

    /// <summary>
    /// Hidden from the debugger; the Elements property shows the same collection.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CompilerProjectNodeCollection<StructuredMultipleValueElement> elements;

    #endregion

    #region [ Initialization ]

    /// <summary>
    /// Initializes a new instance of the <see cref="StructuredMultipleValueExpression"/> class.
    /// </summary>
    public StructuredMultipleValueExpression()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StructuredMultipleValueExpression" /> class.
    /// </summary>
    /// <param name="elements">The elements.</param>
    public StructuredMultipleValueExpression(IEnumerable<StructuredMultipleValueElement> elements)
    {
      // A null sequence leaves the collection null until Elements is first read.
      if (elements != null)
      {
        // The collection is owned by this expression so the added elements can take it as their
        // parent.
        this.elements = new CompilerProjectNodeCollection<StructuredMultipleValueElement>(this);
        this.elements.AddRange(elements);
      }
    }

    #endregion

    #region [ Properties ]

    /// <summary>
    /// Gets the structured elements.
    /// </summary>
    public CompilerProjectNodeCollection<StructuredMultipleValueElement> Elements
    {
      get
      {
        // Created lazily, so Elements never returns null.
        if (elements == null)
        {
          elements = new CompilerProjectNodeCollection<StructuredMultipleValueElement>(this);
        }
        return elements;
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

      // The elements are visited in order before the expression itself.
      ExecuteVisitorActions(
        new Action<CompilerProjectNodeVisitor>[]
        {
          temp => VisitItemHelper(this.elements, temp),
          temp => temp.VisitStructuredMultipleValueExpression(this)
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
      // The source must be a StructuredMultipleValueExpression; any other type throws
      // InvalidCastException.
      StructuredMultipleValueExpression casted = (StructuredMultipleValueExpression)sourceNode;
      if (this.elements != null)
      {
        // Elements are paired by index, so the source needs at least as many elements, in the same
        // order.
        for (int i = 0; i < this.elements.Count; i++)
        {
          this.elements[i].CopyUserData(casted.elements[i]);
        }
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
      if (this.elements != null)
      {
        // The collection's Parent and each element's Parent are both restored after
        // deserialization.
        this.elements.Parent = this;
        foreach (StructuredMultipleValueElement node in this.elements)
        {
          node.Parent = this;
        }
      }
    }

    #endregion

    #region [ Other overrides ]

    /// <summary>
    /// Gets the kind of multiple value expression.
    /// </summary>
    /// <value>Kind of multiple value expression.</value>
    public override MultipleValueKind MultipleValueKind
    {
      get { return MultipleValueKind.Structured; }
    }

    #endregion
  }
}
