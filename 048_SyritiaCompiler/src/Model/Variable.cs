namespace Syritia.Compiler.Model
{
    using System;
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using System.Security.Permissions;
    using System.Text;
    using Syritia.Compiler.Model.Pragma;
    using Syritia.Compiler.Model.Statements;


    /// <summary>
    /// Variable is a basic building block that holds the values and attributes
    /// of a compiler program variable.
    /// </summary>
    [Serializable]
    public sealed class Variable : CompilerProjectNode, IDeserializationCallback, ISerializable
    {
        #region Private members

        /// <summary>
        /// Variable address.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string address;

        /// <summary>
        /// Variable data type.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string dataType;

        /// <summary>
        /// Variable initial value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Expression initValueExpression;

        /// <summary>
        /// Variable is constant.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isConstant;

        /// <summary>
        /// Variable is retain.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isRetain;

        /// <summary>
        /// Variable kind.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private VariableKind kind;

        /// <summary>
        /// Variable pragma H collection.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PragmaDictionary pragmas;

        /// <summary>
        /// Variable comment.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string comment;

        #endregion


        #region Construction and destruction

        /// <summary>
        /// Construct a variable.
        /// </summary>
        /// <param name="name">Variable name.</param>
        /// <param name="dataType">Variable data type.</param>
        /// <param name="kind">Variable kind.</param>
        /// <param name="address">Variable address.</param>
        /// <param name="initValueExpression">Variable initialization value.</param>
        /// <param name="isRetain">Flag for indicating if variable is retain.</param>
        public Variable(string name, 
            string dataType,
            VariableKind kind, 
            string address, 
            Expression initValueExpression,
            bool isRetain)
        {
            // Name goes through the base-class property, while the remaining fields are set
            // directly and bypass any property logic.
            Name = name;
            this.dataType = dataType;
            this.kind = kind;
            this.address = address;
            this.isRetain = isRetain;
            // Comment starts empty rather than null, so ToString can test it without a null check
            // and a fresh variable serializes an empty comment.
            comment = string.Empty;

            // Assigned through the property, not the field, so a non-null initial expression gets
            // this variable as its Parent.
            InitValueExpression = initValueExpression;
        }

        /// <summary>
        /// Construct a variable.
        /// </summary>
        /// <param name="name">Variable name.</param>
        /// <param name="dataType">Variable data type.</param>
        /// <param name="kind">Variable kind.</param>
        /// <param name="address">Variable address.</param>
        /// <param name="initValueExpression">Variable initialization value.</param>
        public Variable(string name, 
            string dataType,
            VariableKind kind, 
            string address, 
            Expression initValueExpression)
            : this(name, dataType, kind, address, initValueExpression, false)
        {
        }

        /// <summary>
        /// Construct a variable.
        /// </summary>
        /// <param name="name">Variable name.</param>
        /// <param name="dataType">Variable data type.</param>
        /// <param name="kind">Variable kind.</param>
        /// <param name="address">Variable address.</param>
        public Variable(string name, string dataType, VariableKind kind, string address)
            : this(name, dataType, kind, address, null, false)
        {
        }

        /// <summary>
        /// Construct a variable.
        /// </summary>
        /// <param name="name">Variable name.</param>
        /// <param name="dataType">Variable data type.</param>
        /// <param name="kind">Variable kind.</param>
        public Variable(string name, string dataType, VariableKind kind)
            : this(name, dataType, kind, string.Empty, null, false)
        {
        }

        /// <summary>
        /// Construct a variable.
        /// </summary>
        /// <param name="name">Variable name.</param>
        /// <param name="dataType">Variable data type.</param>
        public Variable(string name, string dataType)
            : this(name, dataType, VariableKind.None, string.Empty, null, false)
        {
        }

        /// <summary>
        /// Construct an empty variable.
        /// </summary>
        public Variable()
            : this(string.Empty, string.Empty, VariableKind.None, string.Empty, null, false)
        {
        }

        /// <summary>
        /// Construct a variable from serialization info.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        private Variable(SerializationInfo info, StreamingContext context)
        {
            // Base-class fields are restored first; the loop below only matches this class's own
            // entry names and ignores any it does not know.
            DeserializeFields(info);

            // Serialization entries.
            foreach (SerializationEntry entry in info)
            {
                // Entries are matched by name, so a missing entry leaves its field at the default:
                // null strings, false flags, the zero kind.
                switch (entry.Name)
                {
                case "address":
                    address = (string)entry.Value;
                    break;

                case "dataType":
                    dataType = (string)entry.Value;
                    break;

                case "initValue":
                    // Older saved formats stored the initial value as plain text; newer ones store
                    // an Expression object.
                    if (entry.ObjectType == typeof(string))
                    {
                        // Backward compatibility
                        string value = (string)entry.Value;
                        // An empty or null legacy string means there was no initial value, so the
                        // expression stays null instead of becoming an empty constant.
                        if (string.IsNullOrEmpty(value))
                        {
                            break;
                        }

                        // Setting the property here gives the wrapped constant this variable as
                        // its Parent.
                        InitValueExpression = new ConstantValueExpression(new ConstantValue(value));
                    }
                    else
                    {
                        // A deserialized expression may not be fully populated yet, so its Parent
                        // is set again in OnDeserialization.
                        InitValueExpression = (Expression)entry.Value;
                    }
                    break;

                case "isConstant":
                    isConstant = (bool)entry.Value;
                    break;

                case "isRetain":
                    isRetain = (bool)entry.Value;
                    break;

                case "kind":
                    kind = (VariableKind)entry.Value;
                    break;

                case "pragmas":
                    if (entry.ObjectType == typeof(PragmaDictionary))
                    {
                        pragmas = (PragmaDictionary)entry.Value;
                    }
                    else
                    {
                        // Backward compatibility.
                        var pragmaStrings = (System.Collections.Generic.Dictionary<string, string>)entry.Value;
                        if ((pragmaStrings != null) &&
                            (pragmaStrings.Count > 0))
                        {
                            pragmas = new PragmaDictionary();
                            foreach (System.Collections.Generic.KeyValuePair<string, string> kvp in pragmaStrings)
                            {
                                pragmas.Add(kvp.Key, new PragmaValue(kvp.Value));
                            }
                        }
                    }
                    break;

                case "comment":
                    comment = (string)entry.Value;
                    break;
                }
            }
        }

        #endregion


        #region Public properties

        /// <summary>
        /// Gets or sets the variable address.
        /// </summary>
        public string Address
        {
            get
            {
                return address;
            }

            set
            {
                address = value;
            }
        }

        /// <summary>
        /// Gets or sets the variable data type.
        /// </summary>
        public string DataType
        {
            get
            {
                return dataType;
            }

            set
            {
                dataType = value;
            }
        }

        /// <summary>
        /// Gets or sets the variable comment.
        /// </summary>
        public string Comment
        {
            get
            {
                return comment;
            }

            set
            {
                comment = value;
            }
        }

        /// <summary>
        /// Gets or sets a flag for indicating whether the variable is constant.
        /// </summary>
        public bool IsConstant
        {
            get
            {
                return isConstant;
            }

            set
            {
                isConstant = value;
            }
        }

        /// <summary>
        /// Gets or sets a flag for indicating whether the variable is retain.
        /// </summary>
        public bool IsRetain
        {
            get
            {
                return isRetain;
            }

            set
            {
                isRetain = value;
            }
        }

        /// <summary>
        /// Gets or sets the variable kind.
        /// </summary>
        public VariableKind Kind
        {
            get
            {
                return kind;
            }

            set
            {
                kind = value;
            }
        }

        /// <summary>
        /// Gets a collection of variable key-value pragmas. The collection
        /// is case sensitive.
        /// </summary>
        public PragmaDictionary Pragmas 
        {
            get
            {
                // The collection is created lazily, so the field can be null after construction or
                // loading, while this getter never returns null.
                if (pragmas == null)
                {
                    pragmas = new PragmaDictionary();
                }

                return pragmas;
            }
        }

        /// <summary>
        /// Gets or sets an expression for an initial value of the variable.
        /// </summary>
        public Expression InitValueExpression
        {
            get
            {
                return initValueExpression;
            }

            set
            {
                // Assigning the same instance again does nothing, so its Parent is left unchanged.
                if (!ReferenceEquals(initValueExpression, value))
                {
                    if (value == null)
                    {
                        // Detach the old expression.
                        if (initValueExpression != null)
                        {
                            // The old expression is detached only when it is cleared to null. When
                            // it is replaced by another expression, the old one keeps this
                            // variable as its Parent.
                            initValueExpression.Parent = null;
                        }
                    }

                    initValueExpression = value;

                    if (initValueExpression != null)
                    {
                        // Attach the new expression
                        initValueExpression.Parent = this;
                    }
                }
            }
        }

        #endregion


        #region Public methods

        /// <summary>
        /// Finds out whether the variable address is fully specified
        /// (e.g. %QX0.0.0.1) as opposed to partially specified (e.g. %QX0.0.0.*).
        /// </summary>
        /// <returns>True if address is fully specified; false otherwise.</returns>
        public bool IsIecAddressFullySpecified()
        {
            bool retVal = false;

            if (!string.IsNullOrEmpty(address))
            {
                if (address.StartsWith("%", StringComparison.Ordinal) 
                    && !address.EndsWith("*", StringComparison.Ordinal))
                {
                    retVal = true;
                }
            }

            return retVal;
        }

        #region IAcceptVisitor interface

        /// <summary>
        /// Accepts a visitor.
        /// </summary>
        /// <param name="visitor">Visitor.</param>
        public override void Accept(CompilerProjectNodeVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            // The initial value expression is visited before VisitVariable(this), so a visitor
            // sees children before their parent, assuming ExecuteVisitorActions runs the actions
            // in order.
            ExecuteVisitorActions(new Action<CompilerProjectNodeVisitor>[]
            {
                temp =>
                {
                    // VisitItemHelper is given the expression even when it is null.
                    VisitItemHelper(initValueExpression, temp);
                },
                temp =>
                {
                    temp.VisitVariable(this);
                }
            }, visitor);
        }

        #endregion


        #region ICopyUserData interface

        /// <summary>
        /// Copies user data of the source node to this node and all nested nodes.
        /// </summary>
        /// <param name="sourceNode">Source node.</param>
        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            // The source must be a Variable; any other node type throws InvalidCastException.
            Variable source = (Variable)sourceNode;

            // Copy the init value expression.
            if (initValueExpression != null)
            {
                // The source's initial value is passed even if it is null; the expressions are
                // expected to match in shape, as for a clone.
                initValueExpression.CopyUserData(source.initValueExpression);
            }

            StaticCopyUserData(this, sourceNode);
        }

        #endregion

        #endregion


        #region IDeserializationCallback Members

        /// <summary>
        /// Sets parent project node pointers in nested project nodes
        /// as deserialization callback.
        /// </summary>
        /// <param name="sender">Deserialization sender.</param>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // Deserialized child objects are not routed through the InitValueExpression setter, so
            // the parent link is restored here once the graph is complete.
            if (initValueExpression != null)
            {
                initValueExpression.Parent = this;
            }
        }

        #endregion


        #region ISerializable interface

        /// <summary>
        /// Populates a serialization info object with the data needed to
        /// serialize the target object.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            // Base-class fields are written first; the entry names below must match the cases in
            // the deserialization constructor.
            SerializeFields(info);

            info.AddValue("address", address, typeof(string));
            info.AddValue("dataType", dataType, typeof(string));
            // The initial value is always saved under the entry name "initValue" as an Expression.
            // The string form is only read, never written.
            info.AddValue("initValue", initValueExpression, typeof(Expression));
            info.AddValue("isConstant", isConstant, typeof(bool));
            info.AddValue("isRetain", isRetain, typeof(bool));
            info.AddValue("kind", kind, typeof(VariableKind));
            info.AddValue("pragmas", pragmas, typeof(PragmaDictionary));
            info.AddValue("comment", comment, typeof(string));
        }

        #endregion


        #region Public overrides

        /// <summary>
        /// Returns a string that represents the object.
        /// </summary>
        /// <returns>Non-null string.</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(Name);

            if (!string.IsNullOrEmpty(Address))
            {
                sb.AppendFormat(" AT {0}", Address);
            }

            sb.AppendFormat(" : {0}", DataType);

            // Only constant initial values are printed; any other kind of expression is omitted
            // from the text.
            string value = GetInitValueString(initValueExpression);
            if (!string.IsNullOrEmpty(value))
            {
                sb.AppendFormat(" := {0}", value);
            }

            if (Pragmas.Count > 0)
            {
                sb.Append(" ");
                sb.Append(Pragmas.ToString());
            }

            sb.Append(";");

            if (!string.IsNullOrEmpty(Comment))
            {
                sb.AppendFormat(" (*{0}*)", Comment);
            }

            return  sb.ToString();
        }

        #endregion


        #region Private methods

        /// <summary>
        /// Gets a string representation of the variable's init value expression.
        /// </summary>
        /// <param name="expression">Init value expression.</param>
        /// <returns>String value.</returns>
        private static string GetInitValueString(Expression expression)
        {
            // Any expression kind other than ConstantValue yields an empty string.
            string constantValue = string.Empty;

            if (expression != null)
            {
                switch (expression.Kind)
                {
                case ExpressionKind.ConstantValue:
                    ConstantValueExpression constExpression = (ConstantValueExpression)expression;
                    constantValue = constExpression.ConstantValue.Value;
                    break;    
                }
            }

            return constantValue;
        }

        #endregion

    }
}
