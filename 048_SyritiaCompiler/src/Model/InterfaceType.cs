using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace Syritia.Compiler.Model
{
    /// <summary>
    /// This class provides the representation of an Iec interface type.
    /// This implementation target the IEC Standard published as IEC 61131-3 First edition 1993-12.
    /// </summary>
    [Serializable]
    public sealed class InterfaceType : IecType, IDeserializationCallback
    {
        #region Public constructors

        /// <summary>
        /// Initializes a new instance of <see cref="InterfaceType"/>.
        /// </summary>
        /// <param name="name">Name of the new interface type.</param>
        /// <returns>A new instance of <see cref="InterfaceType"/>.</returns>
        public InterfaceType(string name)
        {
            this.Name = name;
            // MinValue marks a time stamp that was never set.
            this.timeStamp = DateTime.MinValue;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="InterfaceType"/>.
        /// </summary>
        /// <returns>A new instance of <see cref="InterfaceType"/>.</returns>
        public InterfaceType()
            : this(string.Empty)
        {
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the methods collection.
        /// </summary>
        /// <returns>The collection of methods.</returns>
        public CompilerProjectNodeCollection<Method> Methods
        {
            get
            {
                if (this.methods == null)
                {
                    // The collection is created with this interface as owner.
                    this.methods = new CompilerProjectNodeCollection<Method>(this);
                }
                return this.methods;
            }
        }

        /// <summary>
        /// Gets the list of interfaces.
        /// </summary>
        public IList<string> Interfaces
        {
            get
            {
                if (this.interfaces == null)
                {
                    this.interfaces = new List<string>();
                }
                return this.interfaces;
            }
        }

        /// <summary>
        /// Gets the time stamp of the interface.
        /// </summary>
        /// <value>The last time stamp updated when the interface was instantiated on the controller.</value>
        public DateTime TimeStamp
        {
            get
            {
                return this.timeStamp;
            }
            set
            {
                this.timeStamp = value;
            }
        }

        #endregion

        #region Public Methods

        public override IecTypeKind IecTypeKind
        {
            get
            {
                return Model.IecTypeKind.Interface;
            }
        }

        public override void Accept(CompilerProjectNodeVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            // Methods are visited before the interface itself, so a visitor sees children first;
            // cancelling while visiting methods also skips VisitInterfaceType.
            Action<CompilerProjectNodeVisitor>[] actions =
            {
                (item) => VisitItemHelper(this.methods, item),
                (item) => item.VisitInterfaceType(this)
            };

            ExecuteVisitorActions(actions, visitor);
        }

        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            // Explicitly cast source node to get type check.
            InterfaceType source = (InterfaceType)sourceNode;

            // This type has only collections.
            if (this.methods != null)
            {
                // Pairs methods by index; assumes the clone has the same methods in the same order
                // as the source, which the serialization round trip gives.
                for (int index = 0; index < this.methods.Count; index++)
                {
                    this.methods[index].CopyUserData(source.methods[index]);
                }
            }

            // Copy node's userdata.
            StaticCopyUserData(this, sourceNode);
        }

        #endregion

        #region IDeserializationCallback Members

        void IDeserializationCallback.OnDeserialization(object sender)
        {
            if (this.methods != null)
            {
                // Parent links are not serialized, so the collection and each method are
                // reattached to this interface after loading.
                this.methods.Parent = this;

                foreach (Method item in this.methods)
                {
                    // Works because a freshly loaded method has a null parent; the setter throws
                    // if it already had another owner.
                    item.Parent = this;
                }
            }
        }

        #endregion

        #region Private fields for properties

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CompilerProjectNodeCollection<Method> methods;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime timeStamp;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<string> interfaces;

        #endregion
    }
}
