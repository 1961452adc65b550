using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Syritia.Internal.Compiler;

namespace Syritia.Compiler.Model.Statements
{
  /// <summary>
  /// Case item of a CASE statement in the PLC DV programming language, that represents a range of values.
  /// </summary>
  [Serializable]
  public sealed class RangeCaseListElement : CaseListElement, IDeserializationCallback
  {
    #region [ Fields ]

    /// <summary>
    /// Hidden from the debugger; the LowerBound property shows the same value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ConstantValue lowerBound;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ConstantValue upperBound;

    #endregion

    #region [ Initialization ]

    /// <summary>
    /// Initializes a new instance of the <see cref="RangeCaseListElement"/> class.
    /// </summary>
    /// <param name="lowerBound">The lower bound of the range.</param>
    /// <param name="upperBound">The upper bound of the range.</param>
    public RangeCaseListElement(ConstantValue lowerBound, ConstantValue upperBound)
    {
      // Both bounds go through their setters so each is parented to this element.
      this.LowerBound = lowerBound;
      this.UpperBound = upperBound;
    }

    #endregion

    #region [ Properties ]

    /// <summary>
    /// Gets or sets the lower bound of the range.
    /// </summary>
    public ConstantValue LowerBound
    {
      get { return lowerBound; }
      set
      {
        // Assigning the same instance again does nothing.
        if (lowerBound != value)
        {
          // The old bound is detached only when it is cleared to null.
          if (value == null && lowerBound != null)
          {
            lowerBound.Parent = null;
          }
          lowerBound = value;
          if (lowerBound != null)
          {
            lowerBound.Parent = this;
          }
        }
      }
    }

    /// <summary>
    /// Gets or sets the upper bound of the range.
    /// </summary>
    public ConstantValue UpperBound
    {
      get { return upperBound; }
      set
      {
        // Same rules as LowerBound: no-op on the same value, detach only on null.
        if (upperBound != value)
        {
          if (value == null && upperBound != null)
          {
            upperBound.Parent = null;
          }
          upperBound = value;
          if (upperBound != null)
          {
            upperBound.Parent = this;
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

      // The lower bound is visited first, then the upper bound, then the element itself.
      ExecuteVisitorActions(
        new Action<CompilerProjectNodeVisitor>[]
        {
          temp => VisitItemHelper(this.lowerBound, temp),
          temp => VisitItemHelper(this.upperBound, temp),
          temp => temp.VisitRangeCaseListElement(this)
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
      // The source must be a RangeCaseListElement; each bound is copied only where this side has
      // one.
      RangeCaseListElement casted = (RangeCaseListElement)sourceNode;
      if (this.lowerBound != null)
      {
        this.lowerBound.CopyUserData(casted.lowerBound);
      }
      if (this.upperBound != null)
      {
        this.upperBound.CopyUserData(casted.upperBound);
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
      // Restores the parent links of both bounds, which the setters do not set during
      // deserialization.
      if (this.lowerBound != null)
      {
        this.lowerBound.Parent = this;
      }
      if (this.upperBound != null)
      {
        this.upperBound.Parent = this;
      }
    }

    #endregion

    #region [ Other overrides ]

    /// <summary>
    /// Gets the kind of the case list element.
    /// </summary>
    /// <value>Kind of the case list element.</value>
    public override CaseListElementKind Kind
    {
      get { return CaseListElementKind.Range; }
    }

    #endregion
  }
}
