namespace Syritia.Internal.Fdt.Container
{
    #region using

    using Syritia.Fdt.Container;
    using Syritia.Fdt.Container.XmlWrapper;
    using Syritia.Internal.Fdt.Container.XmlWrapper;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Windows.Forms;
    using TraceMethods = Syritia.Fdt.Container.TraceWrapper;

    #endregion

    /// <summary>
    /// This class implements the functionality of the DtmProxy and of the project tab page.
    /// A Project is the topmost element and can contain next to various DTMs also other projects.
    /// </summary>
    [Serializable()]
    public class Project : DtmProxy, IProject, IVirtualNode
    {
        #region Private members

        [NonSerialized]
        private string uniqueNamesPattern = "{0}_{1}";
        [NonSerialized]
        private IFdtUserInformation fdtUserInformation;
        [NonSerialized]
        private IStateMachine stateMachine;

        /// <summary>
        /// This member contains the virtual links with the UI-Object (to definition or instance nodes)
        /// </summary>
        internal List<IVirtualNode> virtualNodes = null;

        /// <summary>
        /// Unlike the names dictionary, this flag is serialized, so it survives save and load.
        /// </summary>
        private bool isUniqueNames;

        /// <summary>
        /// Not serialized, so it is null after deserialization. It is rebuilt lazily by
        /// InitNamesDictionaryIfNecessary, which also re-enforces unique names.
        /// </summary>
        [NonSerialized]
        private IDictionary<string, IProjectNode> namesDictionary;

        [NonSerialized]
        private bool internalRenamingRunning = false;

        #endregion

        #region Construction

        /// <summary>
        /// This is the default constructor
        /// </summary>
        /// <param name="owner">The owner of this instance</param>
        public Project(ISyritiaFdtContainer owner)
            : base(owner)
        {
            Initialize("Project");
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="owner">The owner of this instance</param>
        /// <param name="projectName">The name of the project</param>
        public Project(ISyritiaFdtContainer owner, string projectName)
            : base(owner, projectName)
        {
            Initialize(projectName);
        }

        /// <summary>
        /// The copy constructor for deep copy.
        /// </summary>
        /// <param name="project">The project to be copied</param>
        /// <param name="idTag">The new ID tag of the object to be cloned.</param>
        /// <param name="duplicateChildren">true; the child objects are duplicated too or else not.</param>
        protected Project(Project project, object idTag, bool duplicateChildren)
            : base(project, idTag, duplicateChildren, false)
        {
            // A clone starts detached and with its own empty virtual list, so it never shares
            // virtual links with the source project.
            Parent = null;
            virtualNodes = new List<IVirtualNode>(1);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// It returns the user information object of the project
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public IFdtUserInformation UserInformation
        {
            get
            {
                TraceMethods.WriteMessageToLogDebug(traceSource, resourceManager, "Property.UserInformation.Get", TraceEventType.Verbose);
                // Created lazily because the field is not serialized and is null after
                // deserialization.
                if (fdtUserInformation == null)
                {
                    //Name of the project will be the same name as the FDT project's name for the time being. 
                    //It's not the same as the name of the project node.
                    fdtUserInformation = new FdtUserInformation(((SyritiaFdtContainer)syritiaFdtContainer).ResourceManager, MethodResourceStrings.DefaultSourceNameForProject, syritiaFdtContainer.UserName, syritiaFdtContainer.UserLevel, Name, MethodResourceStrings.DefaultContextForProject, syritiaFdtContainer.Administrator, syritiaFdtContainer.OemService);
                }
                return fdtUserInformation;
            }
        }

        /// <summary>
        /// Gets or sets the ProjectChanged flag
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool ProjectChanged
        {
            get
            {
                if (methodExecutionManager.InvokeRequired)
                {
                    object[] methodParameters = new object[] { };
                    // A null result from the queued call is read as "not changed".
                    return (bool)(base.methodExecutionManager.AddMethodQuery(new MethodExecutionCall(InternalProjectChangedGet), methodParameters) ?? false);
                }
                return InternalProjectChangedGet();

            }
            set
            {
                if (methodExecutionManager.InvokeRequired)
                {
                    //Method call required
                    object[] methodParameters = new object[] { value };
                    // The set is queued for the owning thread and its result is ignored.
                    methodExecutionManager.AddMethodQuery(new MethodExecutionCall(InternalProjectChangedSet), methodParameters);
                }
                else
                {
                    InternalProjectChangedSet(value);
                }
            }
        }

        /// <summary>
        /// It returns the read-only collection with all virtual child nodes.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public ReadOnlyCollection<IVirtualNode> VirtualChilds
        {
            get
            {
                if (virtualNodes == null)
                {
                    virtualNodes = new List<IVirtualNode>(1);
                }
                return virtualNodes.AsReadOnly();
            }
        }

        /// <summary>
        /// Returns the ProjectNode virtual link tag
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string ProjectNodeVirtualLinkTag
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Enforces project to uinque names function.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool IsUniqueNames
        {
            get { return isUniqueNames; }
            set
            {
                if (isUniqueNames != value)
                {
                    isUniqueNames = value;
                    if (Children != null && Children.Count > 0)
                    { //if there are no childs, SetDirty shall not be set
                        // Toggling the flag on an empty project does not mark it dirty, so no save
                        // is requested for it.
                        IsDirty = true;
                    }
                }
            }
        }

        /// <summary>
        /// Unique name pattern for key "{0}" - name of project node and key "{1}" the index number.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string UniqueNamesPattern
        {
            get { return uniqueNamesPattern; }
            set { uniqueNamesPattern = value; }
        }
        /// <inheritdoc/>
        [System.ComponentModel.Browsable(false)]
        public bool IsProjectNodeLinkDeleted
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region Public methods

        /// <inheritdoc/>
        public override void Initialize(ISyritiaFdtContainer syritiaFdtContainer, bool disableIsDirty)
        {
            if (methodExecutionManager.InvokeRequired)
            {
                //Method call required
                object[] methodParameters = new object[] { syritiaFdtContainer, disableIsDirty };
                methodExecutionManager.AddMethodQuery(new MethodExecutionCall(InternalInitialize), methodParameters);
            }
            else
            {
                InternalInitialize(syritiaFdtContainer, disableIsDirty);
            }
        }

        /// <summary>
        /// Add the Node underneath to the given position, according the given ID tags.
        /// </summary>
        /// <param name="child">The Node to be added</param>
        /// <param name="position">The position on which this child shall be added. When negativ, it shall be added at the end.</param>
        /// <param name="idTags">The identification by an ID tag since it is possible to instantiate one and the same DTM 
        /// but with different characteristics like different predefined parameters or communication settings</param>
        /// <param name="isNewInstance">
        /// If is set to True, the child will be deep cloned.
        /// For all devices besides gateways is equivalent DeepClone=False.
        /// </param>
        public void Add(IDtmProxy child, int position, IList<object> idTags, bool isNewInstance)
        {
            if (methodExecutionManager.InvokeRequired)
            {
                //Method call required
                object[] methodParameters = new object[] { child, position, idTags, isNewInstance };
                methodExecutionManager.AddMethodQuery(new MethodExecutionCall(InternalAdd), methodParameters);
            }
            else
            {
                InternalAdd(child, position, idTags, isNewInstance);
            }
        }

        /// <summary>
        /// Add the Node underneath to the given position, according the given ID tags.
        /// </summary>
        /// <param name="child">The Node to be added</param>
        /// <param name="position">The position on which this child shall be added. When negativ, it shall be added at the end.</param>
        /// <param name="idTag">The identification by an ID tag since it is possible to instantiate one and the same DTM 
        /// but with different characteristics like different predefined parameters or communication settings</param>
        /// <param name="isNewInstance">
        /// If is set to True, the child will be deep cloned.
        /// For all devices besides gateways is equivalent DeepClone=False.
        /// </param>
        public void Add(IDtmProxy child, int position, object idTag, bool isNewInstance)
        {
            IList<object> ids = new List<object>(1);
            // A null ID tag is rejected rather than passed on as an empty list. Overloads without
            // a tag pass an empty list instead.
            if (idTag == null)
            {
                TraceMethods.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.IdTag", TraceEventType.Error);
                throw new ArgumentNullException("idTag");
            }
            ids.Add(idTag);
            Add(child, position, ids, isNewInstance);
        }

        /// <summary>
        /// Add the Node underneath and set it onto -1 (i.e. at the end).
        /// </summary>
        /// <param name="child">The Node to be added</param>
        /// <param name="idTags">The identification by an ID tag since it is possible to instantiate one and the same DTM 
        /// but with different characteristics like different predefined parameters or communication settings</param>
        /// <param name="isNewInstance">
        /// If is set to True, the child will be deep cloned.
        /// For all devices besides gateways is equivalent DeepClone=False.
        /// </param>
        public void Add(IDtmProxy child, IList<object> idTags, bool isNewInstance)
        {
            Add(child, -1, idTags, isNewInstance);
        }

        /// <summary>
        /// Add the Node underneath and set it onto -1 (i.e. at the end).
        /// </summary>
        /// <param name="child">The Node to be added</param>
        /// <param name="idTag">The identification by an ID tag since it is possible to instantiate one and the same DTM 
        /// but with different characteristics like different predefined parameters or communication settings</param>
        /// <param name="isNewInstance">
        /// If is set to True, the child will be deep cloned.
        /// For all devices besides gateways is equivalent DeepClone=False.
        /// </param>
        public void Add(IDtmProxy child, object idTag, bool isNewInstance)
        {
            IList<object> ids = new List<object>(1);
            if (idTag == null)
            {
                TraceMethods.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.IdTag", TraceEventType.Error);
                throw new ArgumentNullException("idTag");
            }
            ids.Add(idTag);
            Add(child, -1, ids, isNewInstance);
        }

        /// <summary>
        /// Add the Node underneath to the given position.
        /// </summary>
        /// <param name="child">The Node to be added</param>
        /// <param name="position">The position on which this child shall be added. When negativ, it shall be added at the end.</param>
        /// <param name="isNewInstance">
        /// If is set to True, the child will be deep cloned.
        /// For all devices besides gateways is equivalent DeepClone=False.
        /// </param>
        public void Add(IDtmProxy child, int position, bool isNewInstance)
        {
            // An empty ID list means the child is added without any ID tag.
            IList<object> ids = new List<object>(0);
            Add(child, position, ids, isNewInstance);
        }

        /// <summary>
        /// Add the Node underneath and set it onto -1 (i.e. at the end).
        /// </summary>
        /// <param name="child">The Node to be added</param>
        /// <param name="isNewInstance">
        /// If is set to True, the child will be deep cloned.
        /// For all devices besides gateways is equivalent DeepClone=False.
        /// </param>
        public void Add(IDtmProxy child, bool isNewInstance)
        {
            IList<object> ids = new List<object>(0);
            Add(child, -1, ids, isNewInstance);
        }

        /// <inheritdoc/>
        public void AddVirtualNode(IProjectNode child, int position)
        {
            InternalAddVirtualNode(child, position);
        }

        /// <inheritdoc/>
        public IProjectNode GetVirtualLinkNode(ISyritiaFdtContainer container)
        {
            return null;
        }

        /// <inheritdoc/>
        public IVirtualNode CreateVirtualNode(ISyritiaFdtContainer container, string NodeName)
        {
            return new VirtualNode(syritiaFdtContainer, NodeName);
        }

        /// <summary>
        /// Rename all project nodes with the unique names pattern.
        /// </summary>
        public void EnforceUniqueNames()
        {
            if (!internalRenamingRunning)
            {
                // Starts from an empty dictionary so that names from removed or renamed nodes do
                // not block the renaming.
                ResetNamesDictionary();
                ChangeToUniqueName(this);
                IsUniqueNames = true;
            }
        }

        /// <summary>
        /// Check if node in project unique name is.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool IsUnique(string name)
        {
            InitNamesDictionaryIfNecessary();
            // Names are compared with the dictionary's default, case-sensitive string comparer.
            return !namesDictionary.ContainsKey(name);
        }

        /// <summary>
        /// Remove the Node underneath
        /// </summary>
        /// <param name="child">The Node to be removed</param>
        /// <param name="removeChildren">Child objects shall be removed also from lower level</param>
        /// <param name="disposeRemoved">Flag, if the eliminated node shall be disposed.</param>
        /// <param name="cutOperation">Flag, if it is a cut operation. This is required for EDD definitions, because no copy must be done.</param>
        /// <returns>True, if the operation was successful</returns>
        public bool Remove(IProjectNode child, bool removeChildren, bool disposeRemoved, bool cutOperation)
        {
            if (methodExecutionManager.InvokeRequired)
            {
                //Method call required
                object[] methodParameters = new object[] { child, removeChildren, disposeRemoved, cutOperation };
                return (bool)(base.methodExecutionManager.AddMethodQuery(new MethodExecutionCall(InternalRemove), methodParameters) ?? false);
            }
            return InternalRemove(child, removeChildren, disposeRemoved, cutOperation);
        }

        /// <summary>
        /// Remove the Node underneath
        /// </summary>
        /// <param name="child">The Node to be removed</param>
        /// <param name="removeChildren">Child objects shall be removed also from lower level</param>
        /// <param name="disposeRemoved">Flag, if the eliminated node shall be disposed</param>
        /// <returns>True, if the operation was successful</returns>
        public override bool Remove(IProjectNode child, bool removeChildren, bool disposeRemoved)
        {
            return Remove(child, removeChildren, disposeRemoved, false);
        }

        /// <inheritdoc/>
        public void RemoveVirtualNode(IProjectNode child)
        {
            InternalRemoveVirtualNode(child);
        }

        /// <inheritdoc/>
        public override NodeType GetNodeType()
        {
            return NodeType.Project;
        }

        /// <summary>
        /// It returns a deep or shallow copy of the project with the given IdTag.
        /// </summary>
        /// <param name="idTag">This is the new created clone of IdTag.</param>
        /// <param name="duplicateChild">
        /// true deep copy, false shallow copy of the project.
        /// </param>
        /// <returns>The clone of the project or MethodInvoked type.</returns>
        public override object Clone(object idTag, bool duplicateChild)
        {
            object returnedObject;

            if (methodExecutionManager.InvokeRequired)
            {
                object[] methodParameters = new object[] { idTag, duplicateChild };
                // When marshalled, the result is whatever the queued call returns, which may not
                // be a Project.
                returnedObject = (methodExecutionManager.AddMethodQuery(new MethodExecutionCall(InternalClone), methodParameters));
            }
            else
            {
                returnedObject = InternalClone(idTag, duplicateChild);
            }

            return returnedObject;

        }

        /// <summary>
        /// It returns a deep or shallow copy of the project with a null as IdTag.
        /// </summary>
        /// <param name="duplicateChild">
        /// true deep copy, false shallow copy of the project.
        /// </param>
        /// <returns>
        /// The clone of the project or MethodInvoked type.
        /// </returns>
        public override object Clone(bool duplicateChild)
        {
            return Clone(null, duplicateChild);
        }

        /// <summary>
        /// It returns a deep copy of the project with a null as IdTag
        /// </summary>
        /// <returns>A clone of the project</returns>
        public override object Clone()
        {
            return Clone(null, true);
        }

        #endregion

        #region Private methods

        private void Initialize(string ProjectName)
        {
            //Should not be changed!
            Parent = null; // Project works as Container
            // The user information is recreated on every call, using the current Name. The cast
            // requires the owner to be a SyritiaFdtContainer.
            fdtUserInformation = new FdtUserInformation(((SyritiaFdtContainer)syritiaFdtContainer).ResourceManager, MethodResourceStrings.DefaultSourceNameForProject, syritiaFdtContainer.UserName, syritiaFdtContainer.UserLevel, Name, MethodResourceStrings.DefaultContextForProject, syritiaFdtContainer.Administrator, syritiaFdtContainer.OemService);
        }

        private string GetUniqueName(IProjectNode node)
        {
            string name = node.Name;
            int i = 1;
            // Loops until the name is free or already belongs to this same node. Each candidate is
            // built from the node's own name, not the last candidate, so with the default pattern
            // "{0}_{1}" and "Valve" taken, the tries are "Valve_1", then "Valve_2", and never
            // "Valve_1_1". The index restarts at 1 for every node.
            while (namesDictionary.ContainsKey(name) && namesDictionary[name] != node)
            {
                name = string.Format(uniqueNamesPattern ?? "{0}_{1}", node.Name, i);
                ++i;
            }
            return name;
        }

        private void ResetNamesDictionary()
        {
            if (namesDictionary != null)
            {
                namesDictionary.Clear();
            }
            namesDictionary = new Dictionary<string, IProjectNode>();
        }

        private void InitNamesDictionaryIfNecessary()
        {
            if (null == namesDictionary)
            {
                // On first use this rebuilds the dictionary from scratch and renames the whole
                // tree. So the first call to IsUnique or RemoveUniqueName can rename nodes and set
                // IsUniqueNames as a side effect.
                EnforceUniqueNames();
            }
        }

        private void AddToNamesDictionary(IProjectNode projectNode)
        {
            // The first node to claim a name keeps it. Later nodes with the same name are not
            // added here, so GetUniqueName gives them a suffixed name instead.
            if (!namesDictionary.ContainsKey(projectNode.Name))
            {
                namesDictionary.Add(projectNode.Name, projectNode);
            }
        }

        #endregion

        #region Methods checking before operations

        internal override bool CanAddHelperMethod(IList<IBusCategory> childBusCategories, ref string reason)
        {
            bool bCategory = false;

            // Any category marked Required makes the add fail with the communication-DTM reason,
            // even if another category is supported. Every element must be a BusCategory, or the
            // cast in the loop throws.
            foreach (BusCategory bc in childBusCategories)
            {
                var category = bc.BusCategoryValue;
                if (bc.Supported == true)
                {
                    bCategory = true;
                }
                if (bc.Required == true)
                {
                    reason = resourceManager.GetString("ChildNodeMustBeCommunicationDtm");
                    bCategory = false;
                    break;
                }
            }

            // This expects reason to be non-null on entry. An empty category list gives false with
            // the "not supported" reason.
            if (bCategory == false && reason.Length == 0)
            {
                reason = resourceManager.GetString("ChildNodeBusCategoryNotSupported");
            }
            return bCategory;
        }

        internal override bool CanRemoveHelperMethod(IProjectNode childNode, ref string reason)
        {
            // Removal is allowed only for a direct child. Nodes deeper in the tree are reported as
            // not found.
            if (Children == null || Children.Count < 1 || !Children.Contains(childNode))
            {
                reason = resourceManager.GetString("ChildNodeNotFound");
            }
            else
            {
                return true; // Remove possible
            }
            return false;
        }

        /// <summary>
        /// All operations below are refused for a project node, and the reason is left untouched.
        /// </summary>
        internal override bool CanRenameHelperMethod(ref string reason)
        {
            return false;  // rename impossible
        }

        internal override bool CanCopyHelperMethod(ref string reason)
        {
            return false;  // Copy impossible
        }

        internal override bool CanConnectHelperMethod(ref string reason)
        {
            return false;  // connect impossible
        }

        internal override bool CanDisconnectHelperMethod(ref string reason)
        {
            return false;  // disconnect impossible
        }

        internal override bool CanUploadHelperMethod(ref string reason)
        {
            return false;  // upload impossible
        }

        internal override bool CanDownloadHelperMethod(ref string reason)
        {
            return false;  // download impossible
        }

        internal override bool CanAbortHelperMethod(ref string reason)
        {
            return false;  // abort impossible
        }

        internal override bool CanScanTopologyHelperMethod(ref string reason)
        {
            return false;  // scan topology impossible
        }

        internal override bool CanScanTopologyHelperMethod2(ref string reason)
        {
            return false;  // scan topology tool impossible
        }

        internal override bool CanDiagnosisHelperMethod(ref string reason)
        {
            return false;  // no diagnosis
        }
        #endregion

        #region Internal members which were previously belonging to IProject interface

        /// <summary>
        /// This method calculates if there is a change in a project to request save.
        /// This method is fully implemented including the subtree nodes and the virtual tree.
        /// </summary>
        /// <returns>true, if the project has been changed, else otherwise</returns>
        internal bool InternalProjectChangedGet()
        {
            bool retVal = false;
            // A dirty project, or one with no children, is answered from its own flag alone.
            // Otherwise the tree and then the virtual tree are searched, stopping at the first
            // dirty node.
            if (this.isDirty || this.children.Count < 1)
            {
                retVal = this.isDirty;
            }
            else
            {
                foreach (IProjectNode node in TreeMethods.TraversingTree(this, SearchType.Postorder, NodeOrder.Rightsidefirst, resourceManager))
                {
                    if (((ProjectNode)node).IsDirty)
                    {
                        retVal = true;
                        break;
                    }
                }
                if (!retVal)
                {
                    // Virtual nodes count as changes here, but InternalProjectChangedSet does not
                    // traverse them, so setting the flag to false does not clear their dirty
                    // state.
                    foreach (IVirtualNode virtNode in TreeMethods.TraversingVirtualTree(this.VirtualChilds, SearchType.Postorder, NodeOrder.Rightsidefirst, resourceManager))
                    {
                        if (((ProjectNode)virtNode).IsDirty)
                        {
                            retVal = true;
                            break;
                        }
                    }
                }
            }
            return retVal;
        }

        internal object InternalProjectChangedGet(object[] methodParameters)
        {
            return InternalProjectChangedGet();
        }

        /// <summary>
        /// This method sets the flag ProjectChanged to the given value for all the subtree nodes.
        /// </summary>
        /// <param name="value">value to be set for the flag</param>
        internal void InternalProjectChangedSet(bool value)
        {
            // With no children only the project's own flag is set. With children every node
            // returned by the traversal is set.
            if (this.children.Count < 1)
            {
                this.IsDirty = value;
            }
            else
            {
                foreach (IProjectNode node in TreeMethods.TraversingTree(this, SearchType.Postorder, NodeOrder.Rightsidefirst, resourceManager))
                {
                    ((ProjectNode)node).IsDirty = value;
                }
            }
        }

        internal object InternalProjectChangedSet(object[] methodParameters)
        {
            bool projectChanged = (bool)methodParameters[0];
            InternalProjectChangedSet(projectChanged);
            return null;
        }
        #endregion
        #region Internal members

        internal void InternalInitialize(ISyritiaFdtContainer syritiaFdtContainer, bool disableIsDirty)
        {
            base.InternalInitialize(syritiaFdtContainer, disableIsDirty, false);
            // The state machine is created only once, in ReadWrite state. Later initialisations
            // keep the existing one.
            if (stateMachine == null)
            {
                stateMachine = new StateMachine(resourceManager, ((SyritiaFdtContainer)this.syritiaFdtContainer).MethodExecutionManager, DtmState.ReadWrite);
            }
            // The user information is rebuilt only when a name is known.
            if (Name != null)
            {
                Initialize(Name);
            }
        }

        internal object InternalInitialize(object[] methodParameters)
        {
            // The array order must match the order used in Initialize: container, then
            // disableIsDirty.
            ISyritiaFdtContainer syritiaFdtContainer = methodParameters[0] as ISyritiaFdtContainer;
            bool disableIsDirty = (bool)methodParameters[1];
            InternalInitialize(syritiaFdtContainer, disableIsDirty);
            return null;
        }

        internal virtual void InternalAdd(IDtmProxy child, int position, IList<object> idTags, bool isNewInstance)
        {
          string cannotAdd = string.Empty;
          // Validation happens before anything is added. A failed CanAdd throws with the reason
          // text and leaves the tree and the dirty flag unchanged.
          if (child == null)
          {
            TraceMethods.WriteMessageToLog(ProjectNode.traceSource, resourceManager, "ArgumentNullException.Child", TraceEventType.Error);
            throw new ArgumentNullException("child");
          }
          if (!CanAdd(child, ref cannotAdd))
          {
            throw new InvalidOperationException(cannotAdd);
          }

          FdtMethodWrapper.AddDtmTo(this, (DtmProxy)child, position, idTags, isNewInstance);
          // The project is marked dirty only after AddDtmTo returns without throwing.
          IsDirty = true;

        }

        internal override object InternalAdd(object[] methodParameters)
        {
            // The array order must match the order built in Add: child, position, idTags,
            // isNewInstance. The position and flag are unboxed directly, so wrong types throw
            // InvalidCastException.
            IDtmProxy child = methodParameters[0] as IDtmProxy;
            int position = (int)methodParameters[1];

            IList<object> idTags;
            idTags = methodParameters[2] as IList<object>;

            bool isNewInstance = (bool)methodParameters[3];
            InternalAdd(child, position, idTags, isNewInstance);
            return null;
        }

        internal void InternalAddVirtualNode(IProjectNode child, int position)
        {
            // Nodes that are not virtual are ignored without error. A node already in the list is
            // neither moved nor re-parented.
            if (child is IVirtualNode)
            {
                if (virtualNodes == null)
                {
                    virtualNodes = new List<IVirtualNode>(1);
                }
                if (!virtualNodes.Contains(child as IVirtualNode))
                {
                    // A non-negative position must not exceed the list count, otherwise
                    // List.Insert throws ArgumentOutOfRangeException. A negative position appends.
                    if (position >= 0)
                    {
                        virtualNodes.Insert(position, child as IVirtualNode);
                    }
                    else
                    {
                        virtualNodes.Add(child as IVirtualNode);
                    }
                    // The parent is set only when the node is actually added.
                    child.Parent = this;
                }
            }
        }

        internal void InternalRemoveVirtualNode(IProjectNode child)
        {
            if (child is IVirtualNode)
            {
                // Only the list entry is removed. The node's Parent is left pointing at this
                // project.
                if (virtualNodes != null && virtualNodes.Contains(child as IVirtualNode))
                {
                    virtualNodes.Remove(child as IVirtualNode);
                }
            }
        }

        internal override bool InternalRemove(IProjectNode child, bool removeChildren, bool disposeRemoved, bool cutOperation)
        {
            bool retVal = false;
            DtmProxy childDevice = child as DtmProxy;
            // A child that is not a DtmProxy returns false and leaves the dirty flag unchanged. A
            // DtmProxy child marks the project dirty even when RemoveChilds reports failure.
            if (childDevice != null)
            {
                retVal = FdtMethodWrapper.RemoveChilds(childDevice, removeChildren, disposeRemoved, cutOperation);
                IsDirty = true;
            }

            return retVal;
        }

        internal override object InternalRemove(object[] methodParameters)
        {
            // The array order must match the order built in Remove: child, removeChildren,
            // disposeRemoved, cutOperation.
            IProjectNode child = methodParameters[0] as IProjectNode;

            bool removeChildren = (bool)methodParameters[1];
            bool disposeRemoved = (bool)methodParameters[2];
            bool cutOperation = (bool)methodParameters[3];

            return InternalRemove(child, removeChildren, disposeRemoved, cutOperation);
        }

        internal object InternalClone(object idTag, bool duplicateChildren)
        {
            return new Project(this, idTag, duplicateChildren);
        }
        internal override object InternalClone(object[] methodParameters)
        {
            // The array order must match the order built in Clone: idTag, then duplicateChild.
            object idTag = methodParameters[0];
            bool duplicateChildren = (bool)methodParameters[1];
            return InternalClone(idTag, duplicateChildren);
        }

        internal void ChangeToUniqueName(IProjectNode projectNode)
        {
            InitNamesDictionaryIfNecessary();

            // The flag is raised only after InitNamesDictionaryIfNecessary. A nested
            // EnforceUniqueNames call made during initialisation can therefore still run, while
            // calls made during the rename loop are ignored.
            internalRenamingRunning = true;
            // Postorder traversal renames children before their parents. Only nodes of type
            // ProjectNode are visited.
            foreach (IProjectNode node in TreeMethods.TraversingTree(projectNode, SearchType.Postorder, NodeOrder.Sequencial, Syritia.Fdt.Container.NodeType.ProjectNode, this.ResourceManager))
            {
                // The name must be set before the node is added to the dictionary, because the
                // dictionary is keyed by the current name.
                node.Name = GetUniqueName(node);
                AddToNamesDictionary(node);
            }
            internalRenamingRunning = false;
        }

        internal void RemoveUniqueName(IProjectNode projectNode)
        {
            InitNamesDictionaryIfNecessary();
            // Only the node's current name is freed, so this must run before the node is renamed
            // or removed, while its name still matches its key.
            namesDictionary.Remove(projectNode.Name);
        }
        #endregion

        /// <summary>
        /// The project's own state machine (ReadWrite), made when the project is initialized.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override IStateMachine StateMachine
        {
            get { return stateMachine ?? base.StateMachine; }
        }
    }
}
