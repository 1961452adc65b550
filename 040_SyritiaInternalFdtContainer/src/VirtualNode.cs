/*
 * A project node that holds other virtual nodes and can be linked to a real project node through
 * that node's system tag. Initialize, Add and Remove check methodExecutionManager.InvokeRequired.
 * When a marshalled call is needed, they queue the Internal method as a MethodExecutionCall with
 * an object array of arguments; otherwise they call it directly. The object-array overloads unpack
 * those arguments by position. Adding a non-virtual node stores it as the link target.
 * GetVirtualLinkNode later resolves the link again from the stored tag and records whether it was
 * found. The class is serializable, but the direct reference to the linked node is not, so after
 * deserialization the link has to be resolved again.
 */
namespace Syritia.Internal.Fdt.Container
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.ComponentModel;
    using System.Collections.ObjectModel;

    using Syritia.Fdt;
    using Syritia.Fdt.Container;

    using Syritia.Internal.Fdt.Container.XmlWrapper;

    [Serializable]
    public class VirtualNode : DtmProxy, IVirtualNode
    {
        #region " Mitglieder "
        /// <summary>
        /// Null after deserialization and in clones; until GetVirtualLinkNode or
        /// InternalAddVirtualNode sets it, IsVisible reports true.
        /// </summary>
        [NonSerialized]
        private IProjectNode virtualNodeReference;

        /// <summary>
        /// Virtual children in display order. InternalInitialize recreates the list only while it
        /// is null.
        /// </summary>
        internal List<IVirtualNode> virtualNodes;

        /// <summary>
        /// System tag of the linked node; GetVirtualLinkNode uses it as the search key.
        /// </summary>
        internal string systemTagNode;

        internal bool isNodeExpanded;

        /// <summary>
        /// Set to true by Initialize; it becomes false only when a link target is added or found.
        /// </summary>
        bool nodeReferenceDeleted;
        #endregion " Mitglieder "

        #region " Eigenschaften "


        /// <summary>
        /// A read-only wrapper over the live list, so it reflects later additions and removals.
        /// </summary>
        public ReadOnlyCollection<IVirtualNode> VirtualChilds
        {
            get
            {
                return this.virtualNodes.AsReadOnly();
            }
        }

        public string ProjectNodeVirtualLinkTag
        {
            get
            {
                return systemTagNode;
            }
        }

        /// <summary>
        /// True when no tag is stored or the last lookup failed. A node built by the public
        /// constructor reports true until a link is added.
        /// </summary>
        public bool IsProjectNodeLinkDeleted
        {
            get
            {
                return String.IsNullOrEmpty(this.ProjectNodeVirtualLinkTag) || this.nodeReferenceDeleted;
            }
        }

        /// <summary>
        /// The linked node's visibility is passed through; a node without a resolved link is always
        /// visible.
        /// </summary>
        public override bool IsVisible
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(ProjectNode.traceSource, resourceManager, "Property.IsVisible.Get", TraceEventType.Verbose);

                if (this.virtualNodeReference != null)
                {
                    return virtualNodeReference.IsVisible;
                }
                return true;
            }
        }

        /// <summary>
        /// Always returns true and leaves reason unchanged, for any child.
        /// </summary>
        public bool CanAdd(IProjectNode child, ref string reason)
        {
            return true;
        }

        /// <summary>
        /// Always returns true and leaves reason unchanged.
        /// </summary>
        public bool CanMove(IProjectNode child, IProjectNode newParent, ref string reason)
        {
            return true;
        }


        [BrowsableAttribute(false)]
        public bool IsNodeExpanded
        {
            get
            {
                return this.isNodeExpanded;
            }
            set
            {
                this.isNodeExpanded = value;
            }
        }

        #endregion " Eigenschaften "

        #region " Konstruktor "
        public VirtualNode(ISyritiaFdtContainer owner, string nodeName)
            : base(owner, nodeName)
        {
            Initialize(nodeName);
        }

        /// <summary>
        /// With duplicateChildren, the new list holds the same virtual node references as the
        /// source; otherwise it starts empty. The tag, the deleted flag and the expanded flag are
        /// copied, but the link reference is not.
        /// </summary>
        protected VirtualNode(VirtualNode virtualNode, object idTag, bool duplicateChildren)
            : base(virtualNode, idTag, duplicateChildren, false)
        {
            this.virtualNodes = (duplicateChildren && virtualNode.virtualNodes != null) ? new List<IVirtualNode>(virtualNode.virtualNodes) : new List<IVirtualNode>(1);
            this.systemTagNode = virtualNode.systemTagNode;
            this.nodeReferenceDeleted = virtualNode.nodeReferenceDeleted;
            this.isNodeExpanded = virtualNode.isNodeExpanded;
        }
        #endregion " Konstruktor "

        #region " Methoden "
        public override void Initialize(ISyritiaFdtContainer syritiaFdtContainer, bool disableIsDirty)
        {
            // The same pattern is used by Add and Remove: either queue the call through the
            // execution manager or run it directly on the current thread.
            if (this.methodExecutionManager.InvokeRequired)
            {
                // The array order must match the unpacking in InternalInitialize(object[]): index
                // 0 holds the container and index 1 the flag.
                object[] methodParameters = new object[] { syritiaFdtContainer, disableIsDirty };
                this.methodExecutionManager.AddMethodQuery(new MethodExecutionCall(this.InternalInitialize), methodParameters);
            }
            else
            {
                this.InternalInitialize(syritiaFdtContainer, disableIsDirty);
            }
        }

        public void Add(IDtmProxy child, int position, System.Collections.Generic.IList<object> idTags, bool isNewInstance)
        {
            if (this.methodExecutionManager.InvokeRequired)
            {
                // The order child, position, tags, flag must match the indexes read in
                // InternalAdd(object[]).
                object[] methodParameters = new object[] { child,position, idTags, isNewInstance };
                this.methodExecutionManager.AddMethodQuery(new MethodExecutionCall(this.InternalAdd), methodParameters);
            }
            else
            {
                this.InternalAdd(child, position, idTags, isNewInstance);
            }
        }

        public void Add(IDtmProxy child, int position, object idTag, bool isNewInstance)
        {

            // A single tag is wrapped in a one-item list; a null tag is rejected here rather than
            // being stored in the list.
            IList<object> idTagsList = new List<object>(1);
            if (idTag == null)
            {
                TraceWrapper.WriteMessageToLog(ProjectNode.traceSource, resourceManager, "ArgumentNullException.IdTag", TraceEventType.Error);
                throw new ArgumentNullException("idTag");
            }
            idTagsList.Add(idTag);

            this.Add(child, position, idTagsList, isNewInstance);
        }

        public void Add(IDtmProxy child, IList<object> idTags, bool isNewInstance)
        {
            // Position -1 is the value used for "no position" throughout this class.
            this.Add(child, -1, idTags, isNewInstance);
        }

        public void Add(IDtmProxy child, object idTag, bool isNewInstance)
        {

            IList<object> idTagsList = new List<object>(1);
            if (idTag == null)
            {
                TraceWrapper.WriteMessageToLog(ProjectNode.traceSource, resourceManager, "ArgumentNullException.IdTag", TraceEventType.Error);
                throw new ArgumentNullException("idTag");
            }
            idTagsList.Add(idTag);

            this.Add(child, -1, idTagsList, isNewInstance);
        }

        public void Add(IDtmProxy child, int position, bool isNewInstance)
        {
            IList<object> idTagsList = new List<object>(0);
            // No tags: the child is passed on with an empty list.
            this.Add(child, position, idTagsList, isNewInstance);
        }

        public void Add(IDtmProxy child, bool isNewInstance)
        {
            IList<object> idTags = new List<object>(0);
            this.Add(child, -1, idTags, isNewInstance);
        }

        public void AddVirtualNode(IProjectNode child, int position)
        {
            // Unlike Add and Remove, this does not check InvokeRequired and always runs on the
            // calling thread.
            InternalAddVirtualNode(child, position);
        }


        /// <summary>
        /// As a side effect, the given container replaces this node's own container; the returned
        /// node is new and unlinked, and it is not added to this node.
        /// </summary>
        public IVirtualNode CreateVirtualNode(ISyritiaFdtContainer container, string NodeName)
        {
            this.syritiaFdtContainer = container;
            return new VirtualNode(this.syritiaFdtContainer, NodeName);
        }

        public bool Remove(IProjectNode child, bool removeChildren, bool disposeRemoved, bool cutOperation)
        {
            if (this.methodExecutionManager.InvokeRequired)
            {
                object[] methodParameters = new object[] { child, removeChildren, disposeRemoved, cutOperation };
                // The queued result is cast to bool?, so a null result becomes false.
                bool? returnValue = (bool?)this.methodExecutionManager.AddMethodQuery(new MethodExecutionCall(this.InternalRemove), methodParameters);
                if (!returnValue.HasValue)
                {
                    returnValue = false;
                }
                return returnValue.Value;
            }
            else
            {
                return this.InternalRemove(child, removeChildren, disposeRemoved, cutOperation);
            }
        }

        public override bool Remove(IProjectNode child, bool removeChildren, bool disposeRemoved)
        {
            bool cutOperation = false;
            // The overridden three-argument form always removes without the cut flag.
            return this.Remove(child, removeChildren, disposeRemoved, cutOperation);
        }

        public void RemoveVirtualNode(IProjectNode child)
        {
            this.InternalRemoveVirtualNode(child);
        }

        // Die Methode fordert zu Beginn einen ISyritiaFdtContainer an und setzt diesen in die Member-Variable
        public IProjectNode GetVirtualLinkNode(ISyritiaFdtContainer container)
        {
            // With a null container the method returns null and leaves both the reference and the
            // deleted flag as they were.
            if (container != null)
            {
                this.syritiaFdtContainer = container;
                virtualNodeReference = this.syritiaFdtContainer.GetDtmProxyBySystemTag(this.systemTagNode);

                if (virtualNodeReference == null)
                {
                    // Erweiterung zum Suchen nach einem ProjectNode der nicht im Adecontainer liegt
                        // --> Link kann trotzdem wieder zusammengefügt werden, sobald das DTM neu eingebunden wird
                    // Komplette Suche im Projektbaum durchführen...
                    virtualNodeReference = this.InternalSearchProjectNodeBySystemTag(this.syritiaFdtContainer.Project, this.systemTagNode);
                }

                // The flag mirrors the outcome of this lookup, so IsProjectNodeLinkDeleted follows
                // the latest call.
                if (virtualNodeReference != null)
                {
                    this.nodeReferenceDeleted = false;
                }
                else
                {
                    this.nodeReferenceDeleted = true;
                }
            }
            else
            {
                return null;
            }
            return virtualNodeReference;
        }

        // Die Methode sucht rekursiv im Projektbaum nach dem Knoten mit dem angegebenen SystemTag
        private IProjectNode InternalSearchProjectNodeBySystemTag(IProjectNode parent, string systemTagSearch)
        {
            IProjectNode referenceToReturn = null;
            if (parent.SystemTag == systemTagSearch)
            {
                return parent;
            }
            else
            {
                if (parent.Children.Count > 0)
                {
                    // rekursive Funktion
                    foreach (IProjectNode child in parent.Children)
                    {
                        referenceToReturn = InternalSearchProjectNodeBySystemTag(child, systemTagSearch);

                        if (referenceToReturn != null)
                        {
                            return referenceToReturn;
                        }
                    }
                }

                return null;
            }
        }

        #region " Interne Methoden "

        public override NodeType GetNodeType()
        {
            // Marks this node as a virtual node for callers that branch on the node type.
            return NodeType.VirtualNodeImpl;
        }

        /// <summary>
        /// Resets the parent and the child list. InternalInitialize runs it only while no child
        /// list exists, so existing virtual children and the link state are kept.
        /// </summary>
        private void Initialize(string ProjectName)
        {
            this.Parent = null;
            this.name = ProjectName;
            this.originalName = ProjectName;
            
            virtualNodes = new List<IVirtualNode>(1);
            // A fresh node starts out unlinked and expanded.
            nodeReferenceDeleted = true;
            isNodeExpanded = true;
        }

        internal void InternalInitialize(ISyritiaFdtContainer syritiaFdtContainer, bool disableIsDirty)
        {

            // The base initialisation always runs first; the local reset below applies only to a
            // node that still has a name and no child list.
            base.InternalInitialize(syritiaFdtContainer, disableIsDirty, false);

            if (this.Name != null && this.virtualNodes == null)
            {
                this.Initialize(this.Name);
            }
        }

        internal object InternalInitialize(object[] methodParameters)
        {
            // A value of another type than ISyritiaFdtContainer becomes null through the as-cast.
            // Null is returned because the wrapped method has no result.
            ISyritiaFdtContainer syritiaFdtContainer = methodParameters[0] as ISyritiaFdtContainer;
            bool disableIsDirty = (bool)methodParameters[1];
            this.InternalInitialize(syritiaFdtContainer, disableIsDirty);
            return null;
        }

        /// <summary>
        /// In this class the method only rejects a null child; position, tags and flag are not used
        /// by this implementation.
        /// </summary>
        internal virtual void InternalAdd(IDtmProxy child, int position, System.Collections.Generic.IList<object> idTags, bool isNewInstance)
        {
            if (child == null)
            {
                TraceWrapper.WriteMessageToLog(ProjectNode.traceSource, resourceManager, "ArgumentNullException.Child", TraceEventType.Error);
                throw new ArgumentNullException("child");
            }
        }

        internal override object InternalAdd(object[] methodParameters)
        {
            // The casts fail if the queued array does not use the order child, position, tags,
            // flag.
            IDtmProxy child = methodParameters[0] as IDtmProxy;
            int position = (int)methodParameters[1];
            IList<object> idTags = methodParameters[2] as IList<object>;
            bool isNewInstance = (bool)methodParameters[3];
            this.InternalAdd(child, position, idTags, isNewInstance);
            return null;
        }

        /// <summary>
        /// A virtual child is inserted at position when it is 0 or more, or appended otherwise, and
        /// duplicates are ignored. Example: with [a, b], adding v at 0 gives [v, a, b], and adding
        /// it at -1 gives [a, b, v]. A position beyond Count makes List.Insert throw. Any other
        /// node becomes the link target: its tag, reference, name, original name and vendor are
        /// copied, and the child list is left untouched.
        /// </summary>
        internal void InternalAddVirtualNode(IProjectNode child, int position)
        {
            if (child is IVirtualNode)
            {
                if (!(virtualNodes.Contains(child as IVirtualNode)))
                {
                    
                    if (position >= 0)
                    {
                        virtualNodes.Insert(position, child as IVirtualNode);
                    }
                    else
                    {
                        virtualNodes.Add(child as IVirtualNode);
                    }

                    // The parent is set only on a first insertion; adding a node again leaves its
                    // parent unchanged.
                    child.Parent = this; // DAS Parent-Objekt wird im "virtuellen" Nodeinstanziiert!
                }
            }
            else
            {
                this.systemTagNode = child.SystemTag;
                virtualNodeReference = child;

                this.name                       = child.Name;
                this.originalName               = child.OriginalName;
                this.vendor                     = child.Vendor;

                // Clearing the flag here makes IsProjectNodeLinkDeleted false as long as the
                // copied tag is not empty.
                this.nodeReferenceDeleted = false;                
            }
        }

        internal void InternalRemoveVirtualNode(IProjectNode child)
        {
            // Only virtual children are removed; the removed node's Parent is not reset, and
            // non-virtual nodes leave the link unchanged.
            if ((child is IVirtualNode))
            {
                if (virtualNodes != null && virtualNodes.Contains(child as IVirtualNode))
                {
                    virtualNodes.Remove(child as IVirtualNode);
                }
            }
        }

        internal override bool InternalRemove(IProjectNode child, bool removeChildren, bool disposeRemoved, bool cutOperation)
        {
            bool successfulRemoved = false;
            DtmProxy dtmProxy = child as DtmProxy;
            // Only DtmProxy children are removed, through the wrapper; the list of virtual
            // children is not touched. Any other child returns false without marking the node
            // dirty.
            if (dtmProxy != null)
            {
                successfulRemoved = FdtMethodWrapper.RemoveChilds(dtmProxy, removeChildren, disposeRemoved, cutOperation);

                // The node is marked dirty even when the wrapper reports that nothing was removed.
                this.IsDirty = true;
            }
            return successfulRemoved;
        }

        internal override object InternalRemove(object[] methodParameters)
        {
            // The positions match the array built in Remove: child, removeChildren,
            // disposeRemoved, cutOperation.
            IProjectNode child = methodParameters[0] as IProjectNode;
            bool removeChildren = (bool)methodParameters[1];
            bool disposeRemoved = (bool)methodParameters[2];
            bool cutOperation = (bool)methodParameters[3];
            return InternalRemove(child, removeChildren, disposeRemoved, cutOperation);
        }

        internal object InternalClone(object idTag, bool duplicateChildren)
        {
            // Uses the copy constructor, so the clone shares the child references only when
            // duplicateChildren is true.
            return new VirtualNode(this, idTag, duplicateChildren);
        }

        internal override object InternalClone(object[] methodParameters)
        {
            object idTag = methodParameters[0];
            // Index 0 carries the id tag and index 1 the duplicate flag.
            bool duplicateChildren = (bool)methodParameters[1];
            return this.InternalClone(idTag, duplicateChildren);
        }

        #endregion " Interne Methoden "
        #endregion " Methoden "
    }
}
