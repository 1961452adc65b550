using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using Syritia.Compiler.Model;
using Syritia.Compiler.Model.Pragma;
using Syritia.Internal.Compiler;

namespace Syritia.Compiler
{
    /// <summary>
    /// A compiler project holds all data types and program organization units that are needed for a successful
    /// compilation.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification="N/A")]
    public sealed class CompilerProject : CompilerProjectNode, IDeserializationCallback
    {
        /// <summary>
        /// Nested projects, each a full CompilerProject of its own; it stays null until Libraries
        /// is first read.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CompilerProjectNodeCollection<CompilerProject> libraries;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CompilerProjectNodeCollection<Configuration> configurations;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CompilerProjectNodeCollection<ProgramOrganizationUnit> programOrganizationUnits;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CompilerProjectNodeCollection<DataTypeWorksheet> dataTypeWorksheets;

        /// <summary>
        /// OptionalField lets data written before the fourth version deserialize without this
        /// field, so it stays null in that case; the lazy getter and the null checks elsewhere
        /// cover that.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [OptionalField(VersionAdded = (int)CompilerProjectVersion.FourthVersion)]
        private CompilerProjectNodeCollection<InterfaceType> interfaces;

        /// <summary>
        /// Added in the seventh version, so it is null when older data is deserialized, as is
        /// genericDataTypes below.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [OptionalField(VersionAdded = (int)CompilerProjectVersion.SeventhVersion)]
        private CompilerProjectNodeCollection<ElementaryDataType> elementaryDataTypes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [OptionalField(VersionAdded = (int)CompilerProjectVersion.SeventhVersion)]
        private CompilerProjectNodeCollection<GenericDataType> genericDataTypes;


        /// <summary>
        /// Added in the fifth version; it is the only collection re-linked in OnDeserialization and
        /// visited in Accept but not walked by CopyUserData.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [OptionalField(VersionAdded = (int)CompilerProjectVersion.FifthVersion)]
        private CompilerProjectNodeCollection<PragmaDefinition> pragmas;

        //Used for fast-building
        //This property contains either the time stamp of the assembly, or
        //(in case of a library) the maximum time stamp of the files in the library.
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [OptionalField(VersionAdded = (int)CompilerProjectVersion.SecondVersion)]
        private DateTime timeStamp;

        /// <summary>
        /// Creates a new compiler project.
        /// </summary>
        /// <param name="name">The name of the project. </param>
        public CompilerProject(string name)
        {
            // Name is inherited from CompilerProjectNode; the parameterless constructor passes an
            // empty string here, not null.
            Name = name;
            // DateTime.MinValue is the earliest possible value, so any real time stamp assigned
            // later compares greater than a freshly created project's.
            timeStamp = DateTime.MinValue;
        }

        /// <summary>
        /// Creates a new compiler project.
        /// </summary>
        public CompilerProject()
            : this(string.Empty)
        {
        }

        /// <summary>
        /// Lazily creates the collection, so reading this property on a project deserialized from
        /// older data still yields a usable, empty collection.
        /// </summary>
        public CompilerProjectNodeCollection<CompilerProject> Libraries
        {
            get
            {
                // The first read creates the collection with this project as owner, and later
                // reads return the same instance, so items added through it persist.
                if (libraries == null)
                {
                    libraries = new CompilerProjectNodeCollection<CompilerProject>(this);
                }
                return libraries;
            }
        }

        /// <summary>
        /// The collection of configurations.
        /// </summary>
        public CompilerProjectNodeCollection<Configuration> Configurations
        {
            // The same lazy pattern as Libraries: creation happens on first read only.
            get
            {
                if (configurations == null)
                {
                    configurations = new CompilerProjectNodeCollection<Configuration>(this);
                }
                return configurations;
            }
        }

        /// <summary>
        /// This getter also materializes the field when it was absent from older serialized data.
        /// </summary>
        public CompilerProjectNodeCollection<ElementaryDataType> ElementaryDataTypes
        {
            get
            {
                if (elementaryDataTypes == null)
                {
                    elementaryDataTypes = new CompilerProjectNodeCollection<ElementaryDataType>(this);
                }
                return elementaryDataTypes;
            }
        }

        /// <summary>
        /// This follows the same lazy creation as the other collection getters.
        /// </summary>
        public CompilerProjectNodeCollection<GenericDataType> GenericDataTypes
        {
            get
            {
                if (genericDataTypes == null)
                {
                    genericDataTypes = new CompilerProjectNodeCollection<GenericDataType>(this);
                }
                return genericDataTypes;
            }
        }

        /// <summary>
        /// The collection is created on first access, owned by this project.
        /// </summary>
        public CompilerProjectNodeCollection<InterfaceType> Interfaces
        {
            get
            {
                if (interfaces == null)
                {
                    interfaces = new CompilerProjectNodeCollection<InterfaceType>(this);
                }
                return interfaces;
            }
        }

        /// <summary>
        /// The collection of program organization units.
        /// </summary>
        public CompilerProjectNodeCollection<ProgramOrganizationUnit> ProgramOrganizationUnits
        {
            // This follows the same lazy creation as the other collection getters.
            get
            {
                if (programOrganizationUnits == null)
                {
                    programOrganizationUnits = new CompilerProjectNodeCollection<ProgramOrganizationUnit>(this);
                }
                return programOrganizationUnits;
            }
        }

        /// <summary>
        /// The collection of data type worksheets.
        /// </summary>
        public CompilerProjectNodeCollection<DataTypeWorksheet> DataTypeWorksheets
        {
            // This follows the same lazy creation as the other collection getters.
            get
            {
                if (dataTypeWorksheets == null)
                {
                    dataTypeWorksheets = new CompilerProjectNodeCollection<DataTypeWorksheet>(this);
                }
                return dataTypeWorksheets;
            }
        }

        /// <summary>
        /// Gets a collection of pragma declaration.
        /// </summary>
        public CompilerProjectNodeCollection<PragmaDefinition> PragmaDefinitions
        {
            get
            {
                if (pragmas == null)
                {
                    pragmas = new CompilerProjectNodeCollection<PragmaDefinition>(this);
                }
                return pragmas;
            }
        }

        /// <summary>
        /// Used for fast-(re)build. 
        /// This property contains either the time stamp of the assembly, or
        /// (in case of a library) the maximum time stamp of the files in the library.
        /// </summary>
        public DateTime TimeStamp
        {
            // The getter returns the stored value with no computation, and the setter below
            // accepts any DateTime without checks.
            get
            {
                return timeStamp;
            }
            set
            {
                timeStamp = value;
            }
        }

        /// <summary>
        /// Allow a visit by the provided compiler product visitor or any derived class.
        /// </summary>
        /// <param name="visitor">The visitor which tranverses this compiler product.</param>
        /// <exception cref="System.ArgumentNullException">
        /// visitor is null.
        /// </exception>
        public override void Accept(CompilerProjectNodeVisitor visitor)
        {
            // Validation happens before any child is touched, so a null visitor causes no partial
            // traversal.
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            ExecuteVisitorActions(
                new System.Action<CompilerProjectNodeVisitor>[]
                {
                    (temp) => { VisitItemHelper(libraries, temp); },
                    (temp) => { VisitItemHelper(dataTypeWorksheets, temp); },
                    (temp) => { VisitItemHelper(elementaryDataTypes, temp); },
                    (temp) => { VisitItemHelper(genericDataTypes, temp); },
                    (temp) => { VisitItemHelper(interfaces, temp); },
                    (temp) => { VisitItemHelper(programOrganizationUnits, temp); },
                    (temp) => { VisitItemHelper(configurations, temp); },
                    (temp) => { VisitItemHelper(pragmas, temp); },
                    (temp) => { temp.VisitCompilerProject(this); } 
                },
                visitor);
        }

        /// <summary>
        /// Helper method that copies all program organization units to another instance of <see cref="CompilerProject"/>.
        /// </summary>
        /// <param name="sourceNode">The instance that contains the user data defined information to be copied.</param>
        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            // The direct cast throws InvalidCastException if sourceNode is not a CompilerProject.
            CompilerProject source = (CompilerProject)sourceNode;

            // Only collections this project has created are walked. Items are paired by index, so
            // the source must hold at least as many items in the same order. For example, with
            // three libraries here, source.libraries[0..2] must exist.
            if (libraries != null)
            {
                for (int index = 0; index < libraries.Count; index++)
                {
                    libraries[index].CopyUserData(source.libraries[index]);
                }
            }

            // Worksheets are paired index by index with the source's worksheets, the same way as
            // libraries.
            if (dataTypeWorksheets != null)
            {
                for (int index = 0; index < dataTypeWorksheets.Count; index++)
                {
                    dataTypeWorksheets[index].CopyUserData(source.dataTypeWorksheets[index]);
                }
            }

            // The source's elementaryDataTypes field is read directly, not through the lazy
            // getter, so it must already exist whenever this one does.
            if (elementaryDataTypes != null)
            {
                for (int index = 0; index < elementaryDataTypes.Count; index++)
                {
                    elementaryDataTypes[index].CopyUserData(source.elementaryDataTypes[index]);
                }
            }

            // Generic data types are paired by position with the source's, like the other
            // collections.
            if (genericDataTypes != null)
            {
                for (int index = 0; index < genericDataTypes.Count; index++)
                {
                    genericDataTypes[index].CopyUserData(source.genericDataTypes[index]);
                }
            }

            // Interfaces are copied pairwise, with each item delegating to its own CopyUserData.
            if (interfaces != null)
            {
                for (int index = 0; index < interfaces.Count; index++)
                {
                    interfaces[index].CopyUserData(source.interfaces[index]);
                }
            }

            // Each organization unit copies recursively into its own subtree.
            if (programOrganizationUnits != null)
            {
                for (int index = 0; index < programOrganizationUnits.Count; index++)
                {
                    programOrganizationUnits[index].CopyUserData(source.programOrganizationUnits[index]);
                }
            }

            // Configurations are the last collection walked before the project's own data.
            if (configurations != null)
            {
                for (int index = 0; index < configurations.Count; index++)
                {
                    configurations[index].CopyUserData(source.configurations[index]);
                }
            }

            // Once all child collections are handled, the project node itself is passed with the
            // same source to the shared StaticCopyUserData.
            StaticCopyUserData(this, sourceNode);
        }

        /// <summary>
        /// This is an explicit interface implementation, called by the serialization formatter
        /// after the whole graph is deserialized. Fields missing from older data are still null
        /// here and are skipped.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            if (libraries != null)
            {
                // Both the collection and each contained item get this project as Parent. For
                // example, a library project ends up with this project as its Parent.
                libraries.Parent = this;
                foreach (CompilerProject library in libraries)
                {
                    library.Parent = this;
                }
            }
            if (dataTypeWorksheets != null)
            {
                dataTypeWorksheets.Parent = this;
                foreach (DataTypeWorksheet worksheet in dataTypeWorksheets)
                {
                    worksheet.Parent = this;
                }
            }
            if (elementaryDataTypes != null)
            {
                elementaryDataTypes.Parent = this;
                foreach (ElementaryDataType edt in elementaryDataTypes)
                {
                    edt.Parent = this;
                }
            }
            if (genericDataTypes != null)
            {
                genericDataTypes.Parent = this;
                foreach (GenericDataType gdt in genericDataTypes)
                {
                    gdt.Parent = this;
                }
            }
            if (interfaces != null)
            {
                interfaces.Parent = this;
                foreach (InterfaceType iface in interfaces)
                {
                    iface.Parent = this;
                }
            }
            if (programOrganizationUnits != null)
            {
                programOrganizationUnits.Parent = this;
                foreach (ProgramOrganizationUnit pou in programOrganizationUnits)
                {
                    pou.Parent = this;
                }
            }
            if (configurations != null)
            {
                configurations.Parent = this;
                foreach (Configuration config in configurations)
                {
                    config.Parent = this;
                }
            }
            if (pragmas != null)
            {
                pragmas.Parent = this;
                foreach (PragmaDefinition pragma in pragmas)
                {
                    pragma.Parent = this;
                }
            }
        }
    }
}
