using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Diagnostics;
using System.ComponentModel;

namespace Syritia.Compiler.Model
{
    /// <summary>
    /// Represents an enumeration type.
    /// </summary>
    [Serializable]
    public sealed class EnumerationDataType : DataType
    {
        #region Fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string baseDataType;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<EnumerationValue> values;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string defaultValue;

        #endregion

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="name">
        /// The name of the enumeration type.
        /// </param>
        /// <param name="baseDataType">
        /// The base type of the enumeration.
        /// </param>
        public EnumerationDataType(string name, string baseDataType)
        {
            Name = name;
            // No check is made here, so the base type may be empty or null; the name-only and
            // parameterless constructors pass an empty string.
            this.baseDataType = baseDataType;
            // Starts as an empty string rather than null, so readers of DefaultValue can compare
            // without a null check.
            this.defaultValue = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="name">
        /// The name of the enumeration type.
        /// </param>
        public EnumerationDataType(string name) : this(name, string.Empty) { }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public EnumerationDataType() : this(string.Empty, string.Empty) { }

        #region Properties

        /// <summary>
        /// Gets a collection with all elements in the element.
        /// </summary>
        public IList<EnumerationValue> Values
        {
            get
            {
                // Created on first read, so a deserialized instance whose list is null still hands
                // out a usable list and callers never see null.
                if (values == null)
                {
                    values = new List<EnumerationValue>();
                }
                return values;
            }
        }

        /// <summary>
        /// Gets or sets the base type of the enumeration.
        /// </summary>
        public string BaseDataType
        {
            get { return baseDataType; }
            set { baseDataType = value; }
        }

        /// <summary>
        /// Gets or sets the default value of the enumeration. If a variable of this data type
        /// is defined without providing a default value, than this value will be the initial
        /// value of the variable.
        /// </summary>
        public string DefaultValue
        {
            get { return defaultValue; }
            set { defaultValue = value; }
        }

        #endregion

        /// <summary>
        /// Executes the visitor action to visit this instance of this class.
        /// </summary>
        /// <param name="visitor">
        /// The visitor object. May not be null.
        /// </param>
        public override void Accept(CompilerProjectNodeVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");

            // Only the visitor action for this node runs, because the values are plain
            // EnumerationValue items, not project nodes with their own Accept.
            ExecuteVisitorActions(
                temp => temp.VisitEnumerationDataType(this),
                visitor);
        }

        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            // There are no child project nodes here, so only this node's own user data is copied.
            StaticCopyUserData(this, sourceNode);
        }

        /// <summary>
        /// Gets the data type kind.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use the property IecTypeKind instead.")]
        public override DataTypeKind Kind
        {
            get { return DataTypeKind.Enumeration; }
        }

        /// <summary>
        /// Gets the kind of the type represented.
        /// </summary>
        public override IecTypeKind IecTypeKind
        {
            get { return Syritia.Compiler.Model.IecTypeKind.Enumeration; }
        }
    }
}
