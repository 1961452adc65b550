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
  /// Structured variable reference in the PLC DV programming language.
  /// </summary>
  [Serializable]
  public sealed class StructuredVariableReference : VariableReference, IDeserializationCallback
  {
    #region [ Fields ]

    /// <summary>
    /// Hidden from the debugger; the Instance property shows the same reference.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private VariableReference instance;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string fieldName;

    #endregion

    #region [ Initialization ]

    /// <summary>
    /// Initializes a new instance of the <see cref="StructuredVariableReference"/> class.
    /// </summary>
    /// <param name="fieldName">The name of the field.</param>
    /// <param name="instance">The instance from which to read the field.</param>
    public StructuredVariableReference(string fieldName, VariableReference instance)
    {
      // The field name is stored directly; it is a string, not a child node.
      this.fieldName = fieldName;
      // Goes through the setter so the instance reference is parented to this node.
      this.Instance = instance;
    }

    #endregion

    #region [ Properties ]

    /// <summary>
    /// Gets or sets the instance from which to read the field.
    /// </summary>
    public VariableReference Instance
    {
      get { return instance; }
      set
      {
        // Reassigning the current instance is ignored.
        if (instance != value)
        {
          // The old instance is detached only when the property is set to null.
          if (value == null && instance != null)
          {
            instance.Parent = null;
          }
          instance = value;
          if (instance != null)
          {
            instance.Parent = this;
          }
        }
      }
    }

    /// <summary>
    /// Gets or sets the name of the field.
    /// </summary>
    public string FieldName
    {
      get { return fieldName; }
      set { fieldName = value; }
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

      // The instance is visited before this reference, so nested references are visited from the
      // innermost instance outward.
      ExecuteVisitorActions(
        new Action<CompilerProjectNodeVisitor>[]
        {
          temp => VisitItemHelper(this.instance, temp),
          temp => temp.VisitStructuredVariableReference(this)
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
      // The source must be a StructuredVariableReference with a matching instance chain.
      StructuredVariableReference casted = (StructuredVariableReference)sourceNode;
      if (this.instance != null)
      {
        this.instance.CopyUserData(casted.instance);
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
      // Restores the instance's parent link after deserialization.
      if (this.instance != null)
      {
        this.instance.Parent = this;
      }
    }

    #endregion

    #region [ Other overrides ]

    /// <summary>
    /// Gets the kind of the variable reference.
    /// </summary>
    /// <value>Kind of the variable reference.</value>
    public override VariableReferenceKind Kind
    {
      get { return VariableReferenceKind.Structured; }
    }

    /// <summary>
    /// Returns a <see cref="System.String"/> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String"/> that represents this instance.
    /// </returns>
    public override string ToString()
    {
      // The text is formatted as "instance.field"; for example, an instance "a" and the field "b"
      // give "a.b". A null instance gives ".b".
      return String.Format(CultureInfo.InvariantCulture, "{0}.{1}", instance, fieldName);
    }

    #endregion
  }
}
