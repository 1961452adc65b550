using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;
using Syritia.Compiler.Internal;

namespace Syritia.Compiler.Model
{
    /// <summary>
    /// This class provides the representation of an Iec generic data type.
    /// This implementation target the IEC Standard published as IEC 61131-3 First edition 1993-12.
    /// </summary>
    [Serializable]
    public class GenericDataType : IecType
    {
        #region Public constructors

        /// <summary>
        /// Initializes a new instance of <see cref="GenericDataType"/>.
        /// </summary>
        /// <param name="name">Name of the new generic data type.</param>
        /// <param name="dataTypes">The data types for the generic type.</param>
        /// <returns>A new instance of <see cref="GenericDataType"/>.</returns>
        public GenericDataType(string name, params string[] dataTypes)
        {
            this.Name = name;
            // A null array leaves the list null until DataTypes is first read; the parameterless
            // constructor passes an empty array, so it creates an empty list at once.
            if (dataTypes != null)
            {
                this.dataTypes = new List<string>();
                // The items are copied, so later changes to the caller's array do not show here.
                this.dataTypes.AddRange(dataTypes);
            }
        }

        /// <summary>
        /// Initializes a new instance of <see cref="GenericDataType"/>.
        /// </summary>
        /// <returns>A new instance of <see cref="GenericDataType"/>.</returns>
        public GenericDataType()
            : this(string.Empty, new string[] { })
        {
        }

        #endregion

        public IList<string> DataTypes
        {
            get
            {
                if (this.dataTypes == null)
                {
                    this.dataTypes = new List<string>();
                }
                return this.dataTypes;
            }
        }

        #region Public Methods

        public override IecTypeKind IecTypeKind
        {
            get
            {
                return Model.IecTypeKind.Generic;
            }
        }

        public override void Accept(CompilerProjectNodeVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            // A generic type has no child nodes, so only the node itself is visited.
            Action<CompilerProjectNodeVisitor>[] actions =
            {
                (item) => item.VisitGenericDataType(this)
            };

            ExecuteVisitorActions(actions, visitor);
        }

        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            // Copy node's userdata.
            StaticCopyUserData(this, sourceNode);
        }

        #endregion

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<string> dataTypes;
    }
}
