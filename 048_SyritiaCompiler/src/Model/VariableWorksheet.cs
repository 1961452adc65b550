namespace Syritia.Compiler.Model
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using System.Diagnostics.CodeAnalysis;
    using Syritia.Internal.Compiler;


    /// <summary>
    /// VariableWorksheet holds collection of variables and possibly some more
    /// attributes in the future.
    /// </summary>
    [Serializable]
    public sealed class VariableWorksheet : CompilerProjectNode, IDeserializationCallback
    {
        #region Private members

        /// <summary>
        /// Variable worksheet namespace.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nameSpace;

        /// <summary>
        /// Variable collection.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CompilerProjectNodeCollection<Variable> variables;

        /// <summary>
        /// Time stamp, seldom used, read-only value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [OptionalField(VersionAdded = (int)CompilerProjectVersion.SecondVersion)]
        private DateTime timeStamp;

        #endregion


        #region Construction and destruction

        /// <summary>
        /// Construct a fully defined variable worksheet.
        /// </summary>
        /// <param name="name">Variable worksheet name.</param>
        /// <param name="namespaceName">Variable worksheet namespace name.</param>
        /// <param name="variables">Variable collection.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public VariableWorksheet(string name, string namespaceName, params Variable[] variables)
        {
            // Unlike Variable, this class has no ISerializable; default field serialization is
            // used and OnDeserialization restores the parent links.
            Name = name;
            nameSpace = namespaceName;
            // TimeStamp is DateTime.MinValue when the worksheet is not imported from a source
            // file. A file saved before the field was added also loads with MinValue, because that
            // is the default of the optional field.
            timeStamp = DateTime.MinValue;
            // The params array is null only for the constructors that pass null. Passing no
            // arguments gives an empty array, which still allocates the collection.
            if (variables != null)
            {
                // The collection is created with this worksheet as its owner before the variables
                // are added.
                this.variables = new CompilerProjectNodeCollection<Variable>(this);
                this.variables.AddRange(variables);
            }
        }

        /// <summary>
        /// Construct a variable worksheet with variables.
        /// </summary>
        /// <param name="name">Variable worksheet name.</param>
        /// <param name="variables">Variable collection.</param>
        public VariableWorksheet(string name, params Variable[] variables)
            : this(name, string.Empty, variables)
        {
        }

        /// <summary>
        /// Construct a variable worksheet named.
        /// </summary>
        /// <param name="name">Variable worksheet name.</param>
        public VariableWorksheet(string name)
            : this(name, string.Empty, null)
        {
        }

        /// <summary>
        /// Construct a variable worksheet.
        /// </summary>
        public VariableWorksheet()
            : this(string.Empty, string.Empty, null)
        {
        }

        #endregion


        #region Public properties
        
        /// <summary>
        /// Gets or sets the variable worksheet namespace.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string Namespace
        {
            get
            {
                return nameSpace;
            }

            set
            {
                nameSpace = value;
            }
        }

        /// <summary>
        /// Gets read-only collection of variables. Adding and removing entries
        /// is thread-safe. Sub-classes that extend collection with new data members
        /// should override properties and methods that do not offer thread-safe
        /// serial access.
        /// </summary>
        public CompilerProjectNodeCollection<Variable> Variables
        {
            get
            {
                // The collection is created lazily, so the field can be null, but this getter
                // never returns null.
                if (variables == null)
                {
                    variables = new CompilerProjectNodeCollection<Variable>(this);
                }

                return variables;
            }
        }

        /// <summary>
        /// Gets or sets the ownership time stamp of any URL-based source files
        /// containing declaration statements.
        /// </summary>
        /// <value>
        /// <c>TimeStamp</c> is set to <c>DateTime.MinValue</c>
        /// if the worksheet is not source controlled or the worksheet
        /// was not imported from its source file.
        /// </value>
        public DateTime TimeStamp
        {
            get
            {
                return timeStamp;
            }

            set
            {
                timeStamp = value;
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
                    // Passes the raw field, which is null when no collection was ever created.
                    VisitItemHelper(variables, temp);
                },
                temp =>
                {
                    temp.VisitVariableWorksheet(this);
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
            // The source must be a VariableWorksheet with at least as many variables as this one;
            // a shorter source list throws when indexed.
            VariableWorksheet source = (VariableWorksheet)sourceNode;
            
            // Copy variables
            if (variables != null)
            {
                for (int i = 0; i < variables.Count; ++i)
                {
                    // Variables are matched by position, so both worksheets must list them in the
                    // same order.
                    variables[i].CopyUserData(source.variables[i]);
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
            if (variables != null)
            {
                // Both the collection and each item need their parent restored after default
                // deserialization.
                variables.Parent = this;
                foreach (Variable variable in variables)
                {
                    variable.Parent = this;
                }
            }
        }

        #endregion

    }
}
