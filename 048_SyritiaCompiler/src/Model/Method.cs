using System;
using System.Diagnostics;
using Syritia.Compiler.Internal;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Runtime.Serialization;

namespace Syritia.Compiler.Model
{
    /// <summary>
    /// This class provides the representation of an Iec method type.
    /// This implementation target the IEC Standard published as IEC 61131-3 First edition 1993-12.
    /// </summary>
    [Serializable]
    public sealed class Method : CompilerProjectNode, IDeserializationCallback
    {
        #region Public constructors

        /// <summary>
        /// Initializes a new instance of <see cref="Method"/>.
        /// </summary>
        /// <param name="name">Name of the method.</param>
        /// <param name="type">Type of the method. A method can be a function, procedure or unknown type.</param>
        /// <returns>A new instance of <see cref="Method"/>.</returns>
        public Method(string name, MethodType type)
        {
            this.Name = name;
            this.type = type;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="Method"/>.
        /// </summary>
        /// <param name="type">Type of the method. A method can be a function, procedure or unknown type.</param>
        /// <returns>A new instance of <see cref="Method"/>.</returns>
        public Method(MethodType type)
            : this(string.Empty, type)
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="Method"/>.
        /// </summary>
        /// <returns>A new instance of <see cref="Method"/>.</returns>
        public Method()
            : this(string.Empty, MethodType.None)
        {
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the method type. A method can be a function, procedure or unknown type.
        /// </summary>
        /// <returns> A method can be a function, procedure or unknown type.</returns>
        public MethodType Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
            }
        }

        /// <summary>
        /// Gets the variable collection.
        /// </summary>
        /// <returns>Collection of variables stored in the type.</returns>
        public CompilerProjectNodeCollection<Variable> Variables
        {
            get
            {
                if (this.variables == null)
                {
                    this.variables = new CompilerProjectNodeCollection<Variable>(this);
                }
                return this.variables;
            }
        }

        /// <summary>
        /// Gets the code work sheet collection.
        /// </summary>
        /// <returns>Collection of code work sheets stored in the type.</returns>
        public CompilerProjectNodeCollection<CodeWorksheet> CodeWorksheets
        {
            get
            {
                if (this.codeWorksheets == null)
                {
                    // Worksheets use the load-on-demand collection, while the property still
                    // exposes the base collection type.
                    this.codeWorksheets = new LoadOnDemandCompilerProjectNodeCollection<CodeWorksheet>(this);
                }
                return this.codeWorksheets;
            }
        }

        #endregion

        #region Public Methods

        public override void Accept(CompilerProjectNodeVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            // Order is variables, then worksheets, then the method itself; a cancel in an earlier
            // step skips the later ones.
            Action<CompilerProjectNodeVisitor>[] actions =
            {
                (item) => VisitItemHelper(this.variables, item),
                (item) => VisitItemHelper<CodeWorksheet>(this.codeWorksheets, item),
                (item) => item.VisitMethod(this)
            };

            ExecuteVisitorActions(actions, visitor);
        }

        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            // Explicitly cast source node to get type check.
            Method source = (Method)sourceNode;

            // This type has only collections.
            if (this.variables != null)
            {
                // Pairs variables by index with the source; assumes the same count and order, as a
                // serialization clone gives.
                for (int index = 0; index < this.variables.Count; index++)
                {
                    this.variables[index].CopyUserData(source.variables[index]);
                }
            }

            if (this.codeWorksheets != null)
            {
                // Same pairing by index for worksheets.
                for (int index = 0; index < this.codeWorksheets.Count; index++)
                {
                    this.codeWorksheets[index].CopyUserData(source.codeWorksheets[index]);
                }
            }

            // Copy node's userdata.
            StaticCopyUserData(this, sourceNode);
        }

        #endregion

        #region IDeserializationCallback Members

        void IDeserializationCallback.OnDeserialization(object sender)
        {
            if (this.variables != null)
            {
                // Parent links are not serialized, so both collections and their items are
                // reattached to this method after loading.
                this.variables.Parent = this;

                foreach (Variable item in this.variables)
                {
                    item.Parent = this;
                }
            }

            if (this.codeWorksheets != null)
            {
                this.codeWorksheets.Parent = this;

                foreach (CodeWorksheet item in this.codeWorksheets)
                {
                    item.Parent = this;
                }
            }
        }

        #endregion

        #region Private fields for properties

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private MethodType type;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CompilerProjectNodeCollection<Variable> variables;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private LoadOnDemandCompilerProjectNodeCollection<CodeWorksheet> codeWorksheets;

        #endregion
    }
}
