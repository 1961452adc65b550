/*
 * Holds the global variable worksheets and resources of a configuration as child collections
 * created with the configuration. Both collections are created only when their property is first
 * read, so a configuration whose collections were never read keeps null fields. Accept,
 * CopyUserData and OnDeserialization check or pass the fields rather than the properties, and so
 * never create them. After binary deserialization, the callback points the collections and their
 * items back to the configuration as parent.
 */
namespace Syritia.Compiler.Model
{
    using System;
    using System.Diagnostics;
    using System.Runtime.Serialization;

    /// <summary>
    /// An IEC 61131-3 configuration: its global variables and its resources.
    /// </summary>
    [Serializable]
    public sealed class Configuration : CompilerProjectNode, IDeserializationCallback
    {
        #region Private members

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CompilerProjectNodeCollection<VariableWorksheet> globalVariableWorksheets;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CompilerProjectNodeCollection<Resource> resources;

        #endregion

        #region Construction and destruction

        /// <summary>
        /// Construct a named configuration.
        /// </summary>
        /// <param name="name">Configuration name.</param>
        public Configuration(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Construct an empty configuration.
        /// </summary>
        public Configuration()
            : this(string.Empty)
        {
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the collection of global variable worksheets.
        /// </summary>
        public CompilerProjectNodeCollection<VariableWorksheet> GlobalVariableWorksheets
        {
            get
            {
                if (globalVariableWorksheets == null)
                {
                    // The collection is given this configuration, the same parent that
                    // OnDeserialization sets after loading.
                    globalVariableWorksheets = new CompilerProjectNodeCollection<VariableWorksheet>(this);
                }

                return globalVariableWorksheets;
            }
        }

        /// <summary>
        /// Gets the collection of resources.
        /// </summary>
        public CompilerProjectNodeCollection<Resource> Resources
        {
            get
            {
                if (resources == null)
                {
                    resources = new CompilerProjectNodeCollection<Resource>(this);
                }

                return resources;
            }
        }

        #endregion

        #region Public methods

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

            // Global variables first, then the resources, and finally the configuration itself.
            ExecuteVisitorActions(new Action<CompilerProjectNodeVisitor>[]
            {
                temp =>
                {
                    // The raw field is passed, so visiting a configuration whose worksheets were
                    // never read creates no empty collection.
                    VisitItemHelper(globalVariableWorksheets, temp);
                },
                temp =>
                {
                    VisitItemHelper(resources, temp);
                },
                temp =>
                {
                    temp.VisitConfiguration(this);
                }
            }, visitor);
        }

        /// <summary>
        /// Copies user data of the source node to this node and all nested nodes.
        /// </summary>
        /// <param name="sourceNode">Source node.</param>
        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            // The source must be a Configuration, or the cast throws InvalidCastException.
            // Children are paired with the source's by position, so both must hold the same nodes
            // in the same order: for example, resources R1 and R2 take the user data of the
            // source's resources[0] and resources[1].
            Configuration source = (Configuration)sourceNode;

            if (globalVariableWorksheets != null)
            {
                for (int i = 0; i < globalVariableWorksheets.Count; ++i)
                {
                    globalVariableWorksheets[i].CopyUserData(source.globalVariableWorksheets[i]);
                }
            }

            if (resources != null)
            {
                for (int i = 0; i < resources.Count; ++i)
                {
                    resources[i].CopyUserData(source.resources[i]);
                }
            }

            // The configuration's own user data is copied last, after every nested node.
            StaticCopyUserData(this, sourceNode);
        }

        #endregion

        #region IDeserializationCallback Members

        /// <summary>
        /// Runs once the whole object graph has been deserialized; a null field is left null and is
        /// given this configuration when the property creates it.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            if (globalVariableWorksheets != null)
            {
                // The collection and each item are pointed back here, so a worksheet read from the
                // stream has this configuration as its parent.
                globalVariableWorksheets.Parent = this;
                foreach (VariableWorksheet variableWorksheet in globalVariableWorksheets)
                {
                    variableWorksheet.Parent = this;
                }
            }

            if (resources != null)
            {
                resources.Parent = this;
                foreach (Resource resource in resources)
                {
                    resource.Parent = this;
                }
            }
        }

        #endregion
    }
}
