using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using Syritia.Compiler.Internal;

namespace Syritia.Compiler.Model
{
    /// <summary>
    /// This class provides the representation of an Iec elementary data type.
    /// This implementation target the IEC Standard published as IEC 61131-3 First edition 1993-12.
    /// </summary>
    [Serializable]
    public class ElementaryDataType : IecType
    {
        #region Public constructors

        /// <summary>
        /// Initializes a new instance of <see cref="ElementaryDataType"/>.
        /// </summary>
        /// <param name="name">Name of the new elementary data type.</param>
        /// <returns>A new instance of <see cref="ElementaryDataType"/>.</returns>
        public ElementaryDataType(string name)
        {
            this.Name = name;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="ElementaryDataType"/>.
        /// </summary>
        /// <returns>A new instance of <see cref="ElementaryDataType"/>.</returns>
        public ElementaryDataType()
            : this(string.Empty)
        {
        }

        #endregion

        #region Public Methods

        public override IecTypeKind IecTypeKind
        {
            get
            {
                return Model.IecTypeKind.Elementary;
            }
        }

        public override void Accept(CompilerProjectNodeVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            // An elementary type has no child nodes, so only the node itself is visited.
            Action<CompilerProjectNodeVisitor>[] actions =
            {
                (item) => item.VisitElementaryDataType(this)
            };

            ExecuteVisitorActions(actions, visitor);
        }

        /// <summary>
        /// No child collections, so only this node's own user data is copied.
        /// </summary>
        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            // Copy node's userdata.
            StaticCopyUserData(this, sourceNode);
        }

        #endregion
    }
}
