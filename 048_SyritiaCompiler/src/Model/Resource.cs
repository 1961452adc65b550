namespace Syritia.Compiler.Model
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using System.Security.Permissions;
    using Syritia.Compiler.Model.Pragma;
    using Syritia.Internal.Compiler;


    /// <summary>
    /// Resource is able to hold description and collections of resources that
    /// are fully compliant with IEC 61131-3 resources and a few Syritia extensions.
    /// </summary>
    [Serializable]
    public sealed class Resource : CompilerProjectNode, IDeserializationCallback, ISerializable
    {
        #region Private members
        
        /// <summary>
        /// Resource type.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string type;

        /// <summary>
        /// Collection of global variables as CompilerProgramVariable.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CompilerProjectNodeCollection<VariableWorksheet> globalVariableWorksheets;
        
        /// <summary>
        /// Collection of input I/O groups as CompilerProgramIOGroup.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CompilerProjectNodeCollection<IOGroup> inputIoGroups;

        /// <summary>
        /// Collection of output I/O groups as CompilerProgramIOGroup.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CompilerProjectNodeCollection<IOGroup> outputIoGroups;

        /// <summary>
        /// Collection of tasks as CompilerProgramTask.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CompilerProjectNodeCollection<Task> tasks;

        /// <summary>
        /// Resource pragma H collection.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PragmaDictionary pragmas;

        /// <summary>
        /// Time stamp, seldom used, read-only value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [OptionalField(VersionAdded = (int)CompilerProjectVersion.SecondVersion)]
        private DateTime timeStamp;

        /// <summary>
        /// Program (POU) file names.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [OptionalField(VersionAdded = (int)CompilerProjectVersion.FourthVersion)]
        private List<string> programs;

        #endregion


        #region Construction and destruction

        /// <summary>
        /// Construct a resource.
        /// </summary>
        /// <param name="name">Resource name.</param>
        /// <param name="type">Resource type.</param>
        public Resource(string name, string type)
        {
            // The collections are left null and created on first access. TimeStamp starts at
            // MinValue, which means not imported.
            Name = name;
            this.type = type;
            timeStamp = DateTime.MinValue;
        }

        /// <summary>
        /// Construct an empty resource.
        /// </summary>
        public Resource()
            : this(string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// Construct a resource from serialization info.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        private Resource(SerializationInfo info, StreamingContext context)
        {
            // Base-class fields are read first. Unknown entries are ignored, and a missing entry
            // leaves its field at the default value.
            DeserializeFields(info);

            // Serialization entries.
            foreach (SerializationEntry entry in info)
            {
                switch (entry.Name)
                {
                case "type":
                    type = (string)entry.Value;
                    break;

                case "globalVariableWorksheets":
                    // The saved collection may be null when the resource never touched it; a
                    // getter will create it later.
                    globalVariableWorksheets = (CompilerProjectNodeCollection<VariableWorksheet>)entry.Value;
                    break;

                case "inputIoGroups":
                    inputIoGroups = (CompilerProjectNodeCollection<IOGroup>)entry.Value;
                    break;

                case "outputIoGroups":
                    outputIoGroups = (CompilerProjectNodeCollection<IOGroup>)entry.Value;
                    break;

                case "tasks":
                    tasks = (CompilerProjectNodeCollection<Task>)entry.Value;
                    break;

                case "pragmas":
                    if (entry.ObjectType == typeof(PragmaDictionary))
                    {
                        pragmas = (PragmaDictionary)entry.Value;
                    }
                    else
                    {
                        // Backward compatibility.
                        var pragmaStrings = (Dictionary<string, string>)entry.Value;
                        if ((pragmaStrings != null) &&
                            (pragmaStrings.Count > 0))
                        {
                            pragmas = new PragmaDictionary();
                            foreach (KeyValuePair<string, string> kvp in pragmaStrings)
                            {
                                pragmas.Add(kvp.Key, new PragmaValue(kvp.Value));
                            }
                        }
                    }
                    break;

                // Formats that have no "timeStamp" entry leave timeStamp at default(DateTime),
                // which equals DateTime.MinValue.
                case "timeStamp":
                    timeStamp = (DateTime)entry.Value;
                    break;

                case "programs":
                    // Formats without "programs" leave the list null until Programs is read.
                    programs = (List<string>)entry.Value;
                    break;
                }
            }
        }

        #endregion


        #region Public properties

        /// <summary>
        /// Gets or sets the resource type.
        /// </summary>
        public string Type
        {
            get
            {
                return type;
            }

            set
            {
                type = value;
            }
        }

        /// <summary>
        /// Gets read-only collection of global variable worksheets. Adding and removing entries
        /// is thread-safe. Sub-classes that extend collection with new data members
        /// should override properties and methods that do not offer thread-safe
        /// serial access.
        /// </summary>
        public CompilerProjectNodeCollection<VariableWorksheet> GlobalVariableWorksheets
        {
            get
            {
                // Each collection getter creates its collection lazily with this resource as owner
                // and never returns null.
                if (globalVariableWorksheets == null)
                {
                    globalVariableWorksheets = new CompilerProjectNodeCollection<VariableWorksheet>(this);
                }

                return globalVariableWorksheets;
            }
        }

        /// <summary>
        /// Gets read-only collection of input I/O groups. Adding and removing entries
        /// is thread-safe. Sub-classes that extend collection with new data members
        /// should override properties and methods that do not offer thread-safe
        /// serial access.
        /// </summary>
        public CompilerProjectNodeCollection<IOGroup> InputIOGroups
        {
            get
            {
                if (inputIoGroups == null)
                {
                    inputIoGroups = new CompilerProjectNodeCollection<IOGroup>(this);
                }

                return inputIoGroups;
            }
        }

        /// <summary>
        /// Gets read-only collection of output I/O groups. Adding and removing entries
        /// is thread-safe. Sub-classes that extend collection with new data members
        /// should override properties and methods that do not offer thread-safe
        /// serial access.
        /// </summary>
        public CompilerProjectNodeCollection<IOGroup> OutputIOGroups
        {
            get
            {
                if (outputIoGroups == null)
                {
                    outputIoGroups = new CompilerProjectNodeCollection<IOGroup>(this);
                }

                return outputIoGroups;
            }
        }

        /// <summary>
        /// Gets read-only collection of tasks. Adding and removing entries
        /// is thread-safe. Sub-classes that extend collection with new data members
        /// should override properties and methods that do not offer thread-safe
        /// serial access.
        /// </summary>
        public CompilerProjectNodeCollection<Task> Tasks
        {
            get
            {
                if (tasks == null)
                {
                    tasks = new CompilerProjectNodeCollection<Task>(this);
                }

                return tasks;
            }
        }

        /// <summary>
        /// Gets a list of program (POU) file names. Adding and removing entries
        /// is thread-safe. Sub-classes that extend list with new data members
        /// should override properties and methods that do not offer thread-safe
        /// serial access.
        /// </summary>
        public IList<string> Programs
        {
            get
            {
                if (programs == null)
                {
                    // A plain List is created here, unlike the node collections, and has no owner.
                    programs = new List<string>();
                }

                return programs;
            }
        }

        /// <summary>
        /// Gets a collection of resource key-value pragmas. The collection
        /// is case sensitive.
        /// </summary>
        public PragmaDictionary Pragmas 
        {
            get
            {
                if (pragmas == null)
                {
                    pragmas = new PragmaDictionary();
                }

                return pragmas;
            }
        }

        /// <summary>
        /// Gets or sets the ownership time stamp of any URL-based source files
        /// containing declaration statements.
        /// </summary>
        /// <value>
        /// <c>TimeStamp</c> is set to <c>DateTime.MinValue</c>
        /// if the resource is not source controlled or the resource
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

            // The children are visited in a fixed order: worksheets, input groups, output groups,
            // then tasks, and finally the resource itself.
            ExecuteVisitorActions(new Action<CompilerProjectNodeVisitor>[]
            {
                temp =>
                {
                    VisitItemHelper(globalVariableWorksheets, temp);
                },
                temp =>
                {
                    VisitItemHelper(inputIoGroups, temp);
                },
                temp =>
                {
                    VisitItemHelper(outputIoGroups, temp);
                },
                temp =>
                {
                    VisitItemHelper(tasks, temp);
                },
                temp =>
                {
                    temp.VisitResource(this);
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
            // The source must be a Resource. Every collection must match this one by position, and
            // the source must hold at least as many items.
            Resource source = (Resource)sourceNode;

            // Copy global variables.
            if (globalVariableWorksheets != null)
            {
                for (int i = 0; i < globalVariableWorksheets.Count; ++i)
                {
                    // The source collection is indexed without a null check, so a source whose
                    // collection is null throws here.
                    globalVariableWorksheets[i].CopyUserData(source.globalVariableWorksheets[i]);
                }
            }

            // Copy IO groups.
            if (inputIoGroups != null)
            {
                for (int i = 0; i < inputIoGroups.Count; ++i)
                {
                    inputIoGroups[i].CopyUserData(source.inputIoGroups[i]);
                }
            }

            if (outputIoGroups != null)
            {
                for (int i = 0; i < outputIoGroups.Count; ++i)
                {
                    outputIoGroups[i].CopyUserData(source.outputIoGroups[i]);
                }
            }

            // Copy tasks.
            if (tasks != null)
            {
                for (int i = 0; i < tasks.Count; ++i)
                {
                    tasks[i].CopyUserData(source.tasks[i]);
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
            // The deserialization constructor assigns raw collections, so owner links are restored
            // here, after the whole graph exists.
            if (globalVariableWorksheets != null)
            {
                // Fixup the collection.
                globalVariableWorksheets.Parent = this;

                // Fixup each item.
                foreach (VariableWorksheet variableWorksheet in globalVariableWorksheets)
                {
                    variableWorksheet.Parent = this;
                }
            }

            if (inputIoGroups != null)
            {
                // Fixup the collection.
                inputIoGroups.Parent = this;

                // Fixup each item.
                foreach (IOGroup ioGroup in inputIoGroups)
                {
                    ioGroup.Parent = this;
                }
            }

            if (outputIoGroups != null)
            {
                // Fixup the collection.
                outputIoGroups.Parent = this;

                // Fixup each item.
                foreach (IOGroup ioGroup in outputIoGroups)
                {
                    ioGroup.Parent = this;
                }
            }

            if (tasks != null)
            {
                // Fixup the collection.
                tasks.Parent = this;

                // Fixup each item.
                foreach (Task task in tasks)
                {
                    task.Parent = this;
                }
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

            // Base-class fields are written first. The entry names below must match the
            // constructor's cases, because renaming one breaks loading of existing files.
            SerializeFields(info);

            info.AddValue("type", type, typeof(string));
            // The raw fields are written, so collections that were never created are saved as
            // null.
            info.AddValue("globalVariableWorksheets", globalVariableWorksheets, typeof(CompilerProjectNodeCollection<VariableWorksheet>));
            info.AddValue("inputIoGroups", inputIoGroups, typeof(CompilerProjectNodeCollection<IOGroup>));
            info.AddValue("outputIoGroups", outputIoGroups, typeof(CompilerProjectNodeCollection<IOGroup>));
            info.AddValue("tasks", tasks, typeof(CompilerProjectNodeCollection<Task>));
            info.AddValue("pragmas", pragmas, typeof(PragmaDictionary));
            info.AddValue("timeStamp", timeStamp, typeof(DateTime));
            info.AddValue("programs", programs, typeof(List<string>));
        }


        #endregion

    }
}
