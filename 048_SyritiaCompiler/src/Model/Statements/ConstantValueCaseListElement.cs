using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Syritia.Internal.Compiler;

namespace Syritia.Compiler.Model.Statements
{
  /// <summary>
  /// Constant value case item of a CASE statement in the PLC DV programming language.
  /// </summary>
  [Serializable]
  public sealed class ConstantValueCaseListElement : CaseListElement, IDeserializationCallback
  {
    #region [ Fields ]

    /// <summary>
    /// Hidden from the debugger; the ConstantValue property shows the same value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ConstantValue constantValue;

    #endregion

    #region [ Initialization ]

    /// <summary>
    /// Initializes a new instance of the <see cref="ConstantValueCaseListElement"/> class.
    /// </summary>
    /// <param name="constantValue">The constant value that has to match the value of the switch expression.</param>
    public ConstantValueCaseListElement(ConstantValue constantValue)
    {
      // Goes through the setter so the constant's Parent points at this element.
      this.ConstantValue = constantValue;
    }

    #endregion

    #region [ Properties ]

    /// <summary>
    /// Gets or sets the constant value that has to match the value of the switch expression.
    /// </summary>
    public ConstantValue ConstantValue
    {
      get { return constantValue; }
      set
      {
        // Reassigning the current value is ignored.
        if (constantValue != value)
        {
          // The old constant is detached only when the value is cleared to null.
          if (value == null && constantValue != null)
          {
            constantValue.Parent = null;
          }
          constantValue = value;
          if (constantValue != null)
          {
            constantValue.Parent = this;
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

      // The constant is visited before the element itself.
      ExecuteVisitorActions(
        new Action<CompilerProjectNodeVisitor>[]
        {
          temp => VisitItemHelper(this.constantValue, temp),
          temp => temp.VisitConstantValueCaseListElement(this)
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
      // Throws InvalidCastException unless the source is also a ConstantValueCaseListElement with
      // a matching structure.
      ConstantValueCaseListElement casted = (ConstantValueCaseListElement)sourceNode;
      // When this element has no constant, the source's constant is ignored.
      if (this.constantValue != null)
      {
        this.constantValue.CopyUserData(casted.constantValue);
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
      // Restores the parent link, which deserialization does not set through the setter.
      if (this.constantValue != null)
      {
        this.constantValue.Parent = this;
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
      get { return CaseListElementKind.ConstantValue; }
    }

    #endregion
  }
}
