namespace Syritia.Compiler.Model
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;


    /// <summary>
    /// Structure data type holds a collection of fields (data members) that can
    /// be used to define user structure types.
    /// </summary>
    [Serializable]
    public sealed class StructureDataType : DataType, IDeserializationCallback
    {
        #region Private members

        /// <summary>
        /// Collection of fields.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CompilerProjectNodeCollection<Variable> fields;

        #endregion


        #region Construction and destruction

        /// <summary>
        /// Construct a structure data type.
        /// </summary>
        /// <param name="name">Structure data type name.</param>
        /// <param name="fields">Structure data type field.</param>
        public StructureDataType(string name, params Variable[] fields)
        {
            // When fields is null no collection is made; the Fields getter creates one later.
            Name = name;
            if (fields != null)
            {
                // The collection is owned by this structure type, so the field variables have the
                // type, not a worksheet, as their parent.
                this.fields = new CompilerProjectNodeCollection<Variable>(this);
                this.fields.AddRange(fields);
            }
        }

        /// <summary>
        /// Construct an empty structure data type.
        /// </summary>
        public StructureDataType()
            : this(string.Empty, new Variable[0])
        {
        }

        #endregion


        #region Public properties

        /// <summary>
        /// Gets read-only collection of fields (variables). Adding and removing entries
        /// is thread-safe. Sub-classes that extend collection with new data members
        /// should override properties and methods that do not offer thread-safe
        /// serial access.
        /// </summary>
        public CompilerProjectNodeCollection<Variable> Fields
        {
            get
            {
                if (fields == null)
                {
                    fields = new CompilerProjectNodeCollection<Variable>(this);
                }

                return fields;
            }
        }

        #endregion


        #region Public methods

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

            ExecuteVisitorActions(new Action<CompilerProjectNodeVisitor>[]
            {
                temp =>
                {
                    // Fields are visited before VisitStructureDataType(this).
                    VisitItemHelper(fields, temp);
                },
                temp =>
                {
                    temp.VisitStructureDataType(this);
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
            StructureDataType source = (StructureDataType)sourceNode;

            // Copy fields.
            if (fields != null)
            {
                for (int i = 0; i < fields.Count; ++i)
                {
                    // Fields are matched by position against the source, which must have at least
                    // as many.
                    fields[i].CopyUserData(source.fields[i]);
                }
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
            if (fields != null)
            {
                // The parent links of the field collection and each field are restored after
                // default deserialization.
                fields.Parent = this;
                foreach (Variable variable in fields)
                {
                    variable.Parent = this;
                }
            }
        }

        #endregion


        #region DataType overrides

        /// <summary>
        /// Gets the data type kind.
        /// </summary>
        /// <value>
        /// <c>DataTypeKind</c> determines which data type class this instance belongs to.
        /// </value>
        /// <remarks>
        /// The default is <c>DataTypeKind.Structure</c>.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use the property IecTypeKind instead.")]
        public override DataTypeKind Kind
        {
            // A fixed value: every instance of this class reports Structure.
            get { return DataTypeKind.Structure; }
        }

        /// <summary>
        /// Gets the data type kind.
        /// </summary>
        /// <value>
        /// <c>IecTypeKind</c> determines which data type class this instance belongs to.
        /// </value>
        /// <remarks>
        /// The default is <c>IecTypeKind.Structure</c>.
        /// </remarks>
        public override IecTypeKind IecTypeKind
        {
            get { return IecTypeKind.Structure; }
        }

        #endregion

    }
}
