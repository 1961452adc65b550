using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

namespace Syritia.Internal.ObjectStore.DomainObjects
{
    //======================================================================
    /// <summary>
    /// Navigator tree represents an object tree structure
    /// </summary>
    //======================================================================
    public class Navigator : System.Xml.XPath.XPathNavigator
    {
        /// <summary>
        /// Shared position state. currObj is the node itself: an object store, solution, manager,
        /// project, catalog, domain object or a PropertyInfo. When currObj is a PropertyInfo,
        /// parent is the object that owns it and currValue is that property's value on parent.
        /// </summary>
        private object parent;
        private object currValue;
        private object currObj;
        /// <summary>
        /// True only while positioned on an attribute node, that is, a data property reached
        /// through MoveToFirstAttribute. NodeType and Value both depend on it.
        /// </summary>
        private bool isDataProperty;
        /// <summary>
        /// True when the current domain object was reached through an association property. Such an
        /// object is shown as a leaf: it reports no children and no attributes, so walking into
        /// references cannot loop back around the object graph.
        /// </summary>
        private bool isReference;
        // The owner of the relation property that the current object was reached through.
        private object referrer;
        /// <summary>
        /// Per-navigator caches keyed by interface type. Clones and copy-constructed navigators
        /// share the same dictionary instances.
        /// </summary>
        private Dictionary<Type, IList<PropertyInfo>> relationProperties;
        private Dictionary<Type, IList<PropertyInfo>> dataProperties;
        public object Current => currObj;

        /// <summary>
        /// Reads the property live from parent on every call, so it can differ from the cached
        /// currValue. Returns null on any node that is not a property.
        /// </summary>
        public object CurrentValue
        {
            get
            {
                if (currObj is PropertyInfo)
                    return ((PropertyInfo)currObj).GetValue(parent, null);
                return null;
            }
        }

        private Navigator()
        {
            relationProperties = new Dictionary<Type, IList<PropertyInfo>>();
            dataProperties = new Dictionary<Type, IList<PropertyInfo>>();
        }

        public Navigator(ObjectStore.Model.ObjectStore objectStore)
            : this()
        {
            if (objectStore == null)
                throw new ArgumentNullException(nameof(objectStore));
            this.currObj = objectStore;
        }

        /// <summary>
        /// Positions the navigator on a domain object. When the object has a parent, this also
        /// restores parent and currValue from the relation property the object sits under, so
        /// sibling moves through a list keep working.
        /// </summary>
        public Navigator(AutomationObject obj)
            : this()
        {
            if (obj == null)
                throw new ArgumentNullException(nameof(obj));
            this.currObj = obj;
            if (obj.Parent != null)
            {
                // Object names have the form "Property#suffix". Only the part before the first '#'
                // names the owning property, so a name "Items#3" looks up the property "Items".
                string[] nameParts = obj.Name.Split(new char[1]
                {
                    '#'
                });
                PropertyInfo property = DomainObjectsHelper.GetProperty(obj.Parent.InterfaceType, nameParts[0]);
                if (property != null)
                {
                    parent = obj.Parent;
                    currValue = property.GetValue(parent, null);
                }
            }
        }

        /// <summary>
        /// Copies the position only. Because the caches are shared by reference, a lookup by one
        /// navigator fills them for all of its clones.
        /// </summary>
        private Navigator(Navigator original)
        {
            parent = original.parent;
            currValue = original.currValue;
            currObj = original.currObj;
            isDataProperty = original.isDataProperty;
            isReference = original.isReference;
            referrer = original.referrer;
            relationProperties = original.relationProperties;
            dataProperties = original.dataProperties;
        }


        /// <summary>
        /// Gets the base URI for the current node.
        /// </summary>
        /// <returns>
        /// The location from which the node was loaded or an empty string if the node has no base URI.
        /// </returns>
        public override string BaseURI
        {
            get
            {
                // Each branch resolves to the data source of the store the node belongs to. Uri
                // construction throws if that source is not a valid absolute URI.
                var automationObject = currObj as AutomationObject;
                if (automationObject != null)
                    return new Uri(automationObject.Root.Container.Archive.DataSource).ToString();
                // A property node has no archive of its own, so its owner object is used. This
                // assumes parent is a domain object whenever currObj is a property.
                if (currObj as PropertyInfo != null)
                    return new Uri((parent as AutomationObject).Root.Container.Archive.DataSource).ToString();
                var webServiceSolution = currObj as ObjectStore.Model.Solution;
                if (webServiceSolution != null)
                    return new Uri(webServiceSolution.ConnectionString).ToString();
                var projectManager = currObj as ProjectManager;
                if (projectManager != null)
                    return new Uri(projectManager.Solution.ConnectionString).ToString();
                var catalogManager = currObj as CatalogManager;
                if (catalogManager != null)
                    return new Uri(catalogManager.Solution.ConnectionString).ToString();
                var objectStore = currObj as ObjectStore.Model.ObjectStore;
                if (objectStore != null)
                    return new Uri(objectStore.Solution.ConnectionString).ToString();
                return string.Empty;
            }
        }

        /// <summary>
        /// Creates a new XPathNavigator positioned at the same node as this XPathNavigator.
        /// </summary>
        /// <returns>
        /// An XPathNavigator positioned at the same node as this XPathNavigator.
        /// </returns>
        public override System.Xml.XPath.XPathNavigator Clone()
        {
            return new Navigator(this);
        }

        /// <summary>
        /// Gets a value indicating whether the current node is an empty element without an end element tag.
        /// </summary>
        /// <returns>
        /// true if the XPath node is an empty element; otherwise, false.
        /// </returns>
        public override bool IsEmptyElement
        {
            get
            {
                switch (currObj)
                {
                    // AutomationRoot must be tested before AutomationObject because it is matched
                    // first. The order of these cases decides which rule applies.
                    case AutomationRoot obj:
                        return !obj.HasChildren();
                    case AutomationObject automationObject:
                        // A reference is always empty, even if its type has relations, so that it
                        // matches MoveToFirstChild, which refuses to descend into it.
                        return isReference || RelationProperties(automationObject.InterfaceType).Count == 0;
                    default:
                        if (currObj is PropertyInfo)
                        {
                            // A null value or an empty list yields an empty element. A single
                            // object value is never empty.
                            if (currValue == null)
                                return true;
                            var domainObjectList = currValue as IDomainObjectList;
                            return domainObjectList != null && domainObjectList.Count == 0;
                        }

                        if (currObj is ObjectStore.Model.Solution)
                            return false;
                        switch (currObj)
                        {
                            case ProjectManager projectManager:
                                return projectManager.Count == 0;
                            case CatalogManager catalogManager:
                                return catalogManager.Count == 0;
                            case ObjectStore.Model.ObjectStore objectStore:
                                // A store whose solution is closed exposes no children.
                                return !objectStore.Solution.IsOpen;
                            default:
                                return true;
                        }
                }
            }
        }

        /// <summary>
        /// Determines whether the specified XPathNavigator is at the same position as the current XPathNavigator.
        /// </summary>
        /// <returns>
        /// true if the specified XPathNavigator is at the same position; otherwise, false.
        /// </returns>
        /// <param name="other">The XPathNavigator used for the comparison. </param>
        public override bool IsSamePosition(System.Xml.XPath.XPathNavigator other)
        {
            // A property node is also told apart by its owner, so the same property of two
            // different owners is two positions.
            return Equals(other) && (!(currObj is PropertyInfo) || Equals(parent, ((Navigator)other).parent));
        }

        /// <summary>
        /// Gets the name of the current node without any namespace prefix.
        /// </summary>
        /// <returns>
        /// The local name of the current node, or String.Empty if the current node type is not a node type that has a name, such as Root, Comment, or Text.
        /// </returns>
        public override string LocalName
        {
            get
            {
                switch (currObj)
                {
                    case AutomationObject automationObject:
                        // The element name comes from the type, not the property. The name of a
                        // list's item interface, or of the property's declared type, has its first
                        // character dropped, so "IPart" gives "Part". A root, or an object that no
                        // property of its parent names (a root's contents), is named by its own
                        // interface.
                        string[] nameParts = automationObject.Name.Split(new char[]
                        {
                            '#'
                        });
                        PropertyInfo property = automationObject.Parent == null ? null : DomainObjectsHelper.GetProperty(automationObject.Parent.InterfaceType, nameParts[0]);
                        if (property == null)
                            return automationObject.InterfaceType.Name.Substring(1);
                        if (property.GetValue(automationObject.Parent, null) is IDomainObjectList value)
                            return value.InterfaceType.Name.Substring(1);
                        return property.PropertyType.Name.Substring(1);
                    case PropertyInfo _:
                        return ((PropertyInfo)currObj).Name;
                    default:
                        if (currObj is ObjectStore.Model.Solution)
                            return currObj.GetType().Name;
                        if (currObj is ProjectManager)
                            return "Projects";
                        if (currObj is CatalogManager)
                            return "Catalogs";
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Moves the XPathNavigator to the same position as the specified XPathNavigator.
        /// </summary>
        /// <returns>
        /// true if the XPathNavigator is successfully moved; otherwise, false. If false, the position of the XPathNavigator is unchanged.
        /// </returns>
        /// <param name="other">The XPathNavigator positioned on the node that you want to move to. </param>
        public override bool MoveTo(System.Xml.XPath.XPathNavigator other)
        {
            // The caches are not copied. Only the position moves, and a navigator of any other
            // type leaves this one unchanged.
            var navigator = other as Navigator;
            if (navigator != null)
            {
                currValue = navigator.currValue;
                parent = navigator.parent;
                currObj = navigator.currObj;
                isDataProperty = navigator.isDataProperty;
                isReference = navigator.isReference;
                referrer = navigator.referrer;
                return Result(true);
            }
            return Result(false);
        }

        /// <summary>
        /// Moves the XPathNavigator to the first attribute of the current node.
        /// </summary>
        /// <returns>
        /// true if the navigator is successful moving to the first attribute; otherwise, false. If false, the position of the navigator is unchanged.
        /// </returns>
        public override bool MoveToFirstAttribute()
        {
            // Data properties of a plain domain object become its attributes. Reference nodes
            // expose none.
            if (currObj is AutomationObject && !isReference)
            {
                var dataProperties = DataProperties(((AutomationObject)currObj).InterfaceType);
                if (dataProperties.Count > 0)
                {
                    var property = dataProperties[0];
                    isDataProperty = true;
                    parent = currObj;
                    currValue = property.GetValue((AutomationObject)currObj, null);
                    currObj = property;
                    return Result(true);
                }
                return Result(false);
            }
            // A single-valued relation property also exposes the attributes of its target object,
            // and the position moves onto that object's first data property. A list-valued
            // property exposes none.
            if (currObj is PropertyInfo && 
                (DomainObjectsHelper.IsAssociation((PropertyInfo)currObj) || DomainObjectsHelper.IsComposition((PropertyInfo)currObj)) 
                && (((PropertyInfo)currObj).GetValue(parent, null) is AutomationObject value && DataProperties(value.InterfaceType).Count > 0))
            {
                AutomationObject automationObject = value;
                var property = DataProperties(automationObject.InterfaceType)[0];
                isDataProperty = true;
                parent = automationObject;
                currValue = property.GetValue(automationObject, null);
                currObj = property;
                return Result(true);
            }
            return Result(false);
        }

        /// <summary>
        /// Moves the XPathNavigator to the first child of the current node.
        /// </summary>
        /// <returns>
        /// true if there is a first child node; otherwise, false. If false, the position of the navigator is unchanged.
        /// </returns>
        public override bool MoveToFirstChild()
        {
            switch (currObj)
            {
                case AutomationRoot _:
                    // Only the first child is taken. The loop returns on its first pass and falls
                    // through when there are no children.
                    foreach (var child in ((AutomationRoot)currObj).GetChildren<IDomainObject>())
                    {
                        parent = currObj;
                        currValue = null;
                        currObj = child;
                        isDataProperty = false;
                        return Result(true);
                    }
                    return Result(false);
                case AutomationObject _:
                    if (!isReference)
                    {
                        var relationProperties = RelationProperties(((AutomationObject)currObj).InterfaceType);
                        if (relationProperties.Count > 0)
                        {
                            var property = relationProperties[0];
                            parent = currObj;
                            currValue = property.GetValue((AutomationObject)currObj, null);
                            currObj = property;
                            isDataProperty = false;
                            return Result(true);
                        }
                    }
                    return Result(false);
                // parent becomes the PropertyInfo here, not the owning object. currValue is kept
                // so that MoveToNext and MoveToPrevious can step through the same list.
                case PropertyInfo propertyInfo:
                    var childList = currValue as IDomainObjectList;
                    if (childList != null)
                    {
                        if (childList.Count > 0)
                        {
                            referrer = parent;
                            parent = currObj;
                            currObj = childList[0];
                            isDataProperty = false;
                            // Children of an association are marked as references. Children of a
                            // composition are walked in full.
                            isReference = IsReference(propertyInfo);
                            return Result(true);
                        }
                        return Result(false);
                    }
                    var childObject = currValue as AutomationObject;
                    if (childObject != null)
                    {
                        referrer = parent;
                        parent = currObj;
                        currObj = childObject;
                        isDataProperty = false;
                        isReference = IsReference(propertyInfo);
                        return Result(true);
                    }
                    return Result(false);
                // A solution always yields its Projects manager first. Catalogs are then reached
                // as its next sibling through the ProjectManager case in MoveToNext.
                case ObjectStore.Model.Solution _:
                    parent = currObj;
                    currValue = null;
                    currObj = ((ObjectStore.Model.Solution)currObj).Projects;
                    isDataProperty = false;
                    return Result(true);
                case ProjectManager _:
                    var firstProject = ((ProjectManager)currObj).First;
                    if (firstProject != null)
                    {
                        parent = currObj;
                        currValue = null;
                        currObj = firstProject;
                        isDataProperty = false;
                        return Result(true);
                    }
                    return Result(false);
                case CatalogManager _:
                    var firstCatalog = ((CatalogManager)currObj).First;
                    if (firstCatalog != null)
                    {
                        parent = currObj;
                        currValue = null;
                        currObj = firstCatalog;
                        isDataProperty = false;
                        return Result(true);
                    }
                    return Result(false);
                case ObjectStore.Model.ObjectStore _:
                    parent = currObj;
                    currObj = ((ObjectStore.Model.ObjectStore)currObj).Solution;
                    currValue = null;
                    isDataProperty = false;
                    return Result(true);
                default:
                    return Result(false);
            }
        }

        /// <summary>
        /// Moves the XPathNavigator to the first namespace node of the current element.
        /// </summary>
        /// <returns>
        /// true if the navigator is successful moving to the first namespace node; otherwise, false. If false, the position of the navigator is unchanged.
        /// </returns>
        /// <param name="namespaceScope">An XPathNamespaceScope value describing the namespace scope.</param>
        public override bool MoveToFirstNamespace(
            System.Xml.XPath.XPathNamespaceScope namespaceScope)
        {
            // The exposed tree has no namespace nodes and no ID attributes, so these moves always
            // fail.
            return Result(false);
        }

        /// <summary>
        /// Moves the XPathNavigator to the node that has an attribute of type ID whose value matches the specified string.
        /// </summary>
        /// <returns>
        /// true if the XPathNavigator is successfully moved to the identified node; otherwise, false. If false, the position of the XPathNavigator is unchanged.
        /// </returns>
        /// <param name="id">A string representing the ID value of the node to which you want to move. </param>
        public override bool MoveToId(string id)
        {
            return Result(false);
        }

        /// <summary>
        /// Moves the XPathNavigator to the next sibling node of the current node.
        /// </summary>
        /// <returns>
        /// true if the XPathNavigator is successfully moved to the next sibling node; otherwise, false if there are no more siblings or if the XPathNavigator is currently positioned on an attribute node.
        /// </returns>
        public override bool MoveToNext()
        {
            // Siblings of a property are the other relation properties of the same owner, in the
            // order RelationProperties builds them. Data properties are never reached this way.
            if (currObj is PropertyInfo value)
            {
                var automationObject = parent as AutomationObject;
                var relationProperties = RelationProperties(automationObject.InterfaceType);
                var index = relationProperties.IndexOf(value);
                if (index >= 0 && index + 1 < relationProperties.Count)
                {
                    value = relationProperties[index + 1];
                    currValue = value.GetValue(automationObject, null);
                    currObj = value;
                    return Result(true);
                }
                return Result(false);
            }
            switch (currObj)
            {
                case Project _:
                    var projectManager = ((Project)currObj).ProjectManager;
                    var projectIndex = projectManager.IndexOf((Project)currObj);
                    if (projectIndex >= 0 && projectIndex + 1 < projectManager.Count)
                    {
                        currObj = projectManager[projectIndex + 1];
                        return Result(true);
                    }
                    return Result(false);
                case ObjectStore.Model.Catalog _:
                    var catalogManager = ((ObjectStore.Model.Catalog)currObj).CatalogManager;
                    var catalogIndex = catalogManager.IndexOf((ObjectStore.Model.Catalog)currObj);
                    if (catalogIndex >= 0 && catalogIndex + 1 < catalogManager.Count)
                    {
                        currObj = catalogManager[catalogIndex + 1];
                        return Result(true);
                    }
                    return Result(false);
                case AutomationObject _:
                    // Objects inside a list step through that list via currValue. Top-level
                    // objects under a root use the object's own sibling links instead.
                    if (currValue is IDomainObjectList list)
                    {
                        var listIndex = list.IndexOf(currObj);
                        if (listIndex >= 0 && listIndex + 1 < list.Count)
                        {
                            currObj = list[listIndex + 1];
                            return Result(true);
                        }
                        return Result(false);
                    }
                    if (((AutomationObject)currObj).Parent is AutomationRoot)
                    {
                        var nextSibling = ((AutomationObject)this.currObj).NextSibling();
                        if (nextSibling != null)
                        {
                            this.currObj = nextSibling;
                            return Result(true);
                        }
                    }
                    return Result(false);
                // The two managers form the only sibling pair under a solution: Projects, then
                // Catalogs. MoveToPrevious mirrors this step.
                case ProjectManager _:
                    currObj = ((ProjectManager)currObj).Solution.Catalogs;
                    return Result(true);
                default:
                    return Result(false);
            }
        }

        /// <summary>
        /// Moves the XPathNavigator to the next attribute of the current node.
        /// </summary>
        /// <returns>
        /// true if the XPathNavigator is successfully moved to the next attribute; false if there are no more attributes.
        /// </returns>
        public override bool MoveToNextAttribute()
        {
            // Assumes the navigator is on an attribute whose parent is a domain object. On any
            // other node the cast gives null and the type lookup throws.
            var propertyInfo = currObj as PropertyInfo;
            var automationObject = parent as AutomationObject;
            var dataProperties = DataProperties(automationObject.InterfaceType);
            var index = dataProperties.IndexOf(propertyInfo);
            if (index >= 0 && index + 1 < dataProperties.Count)
            {
                propertyInfo = dataProperties[index + 1];
                currObj = propertyInfo;
                currValue = propertyInfo.GetValue(automationObject, null);
                return Result(true);
            }
            return Result(false);
        }

        /// <summary>
        /// Moves the XPathNavigator to the next namespace node of the current element
        /// </summary>
        /// <returns>
        /// true if the XPathNavigator is successfully moved to the next namespace node; false if there are no more namespace nodes.
        /// </returns>
        /// <param name="namespaceScope">An XPathNamespaceScope value describing the namespace scope.</param>
        public override bool MoveToNextNamespace(System.Xml.XPath.XPathNamespaceScope namespaceScope)
        {
            return Result(false);
        }

        /// <summary>
        /// Moves the XPathNavigator to the parent node of the current node.
        /// </summary>
        /// <returns>
        /// true if the XPathNavigator has successfully moved to the parent node of the current node; false if there is no parent node.
        /// </returns>
        public override bool MoveToParent()
        {
            switch (currObj)
            {
                // Moving up from a property, whether a relation or an attribute, lands on its
                // owner. parent is then re-derived from the owner so that later moves up can
                // continue.
                case PropertyInfo _:
                    switch (parent)
                    {
                        case Project ownerProject:
                            currObj = parent;
                            parent = ownerProject.ProjectManager;
                            currValue = null;
                            isDataProperty = false;
                            return Result(true);
                        case ObjectStore.Model.Catalog ownerCatalog:
                            currObj = parent;
                            parent = ownerCatalog.CatalogManager;
                            currValue = null;
                            isDataProperty = false;
                            return Result(true);
                        case AutomationObject ownerObject:
                            currObj = parent;
                            parent = ownerObject.Parent;
                            // The list that holds the owner, so that its siblings can be reached.
                            currValue = new Navigator(ownerObject).currValue;
                            isDataProperty = false;
                            return Result(true);
                        default:
                            return Result(false);
                    }
                case Project project:
                    parent = project.ProjectManager.Solution;
                    currObj = project.ProjectManager;
                    currValue = null;
                    isDataProperty = false;
                    return Result(true);
                case ObjectStore.Model.Catalog catalog:
                    parent = catalog.CatalogManager.Solution;
                    currObj = catalog.CatalogManager;
                    currValue = null;
                    isDataProperty = false;
                    return Result(true);
                case AutomationObject automationObject:
                    // A referenced object goes back to the association it was reached through, not
                    // to its own parent.
                    if (isReference && parent is PropertyInfo association && referrer != null)
                    {
                        currObj = association;
                        parent = referrer;
                        currValue = association.GetValue(referrer, null);
                        isReference = false;
                        isDataProperty = false;
                        return Result(true);
                    }
                    switch (automationObject.Parent)
                    {
                        case Project parentProject:
                            currObj = parentProject;
                            parent = parentProject.ProjectManager;
                            currValue = null;
                            isDataProperty = false;
                            return Result(true);
                        case ObjectStore.Model.Catalog parentCatalog:
                            currObj = parentCatalog;
                            parent = parentCatalog.CatalogManager;
                            currValue = null;
                            isDataProperty = false;
                            return Result(true);
                        default:
                            // An object held in a relation goes back up to the property it sits
                            // under, using the same name-before-'#' rule as the constructor.
                            var nameParts = automationObject.Name.Split(new char[1]
                            {
                                '#'
                            });
                            var propertyInfo = DomainObjectsHelper.GetProperty(automationObject.Parent.InterfaceType, nameParts[0]);
                            if (propertyInfo != null)
                            {
                                parent = automationObject.Parent;
                                currObj = propertyInfo;
                                currValue = propertyInfo.GetValue(automationObject.Parent, null);
                                isDataProperty = false;
                                return Result(true);
                            }
                            return Result(false);
                    }
                case ProjectManager _:
                    parent = ((ProjectManager)currObj).ObjectStore;
                    currObj = ((ProjectManager)currObj).Solution;
                    currValue = null;
                    isDataProperty = false;
                    return Result(true);
                case CatalogManager _:
                    parent = ((CatalogManager)currObj).ObjectStore;
                    currObj = ((CatalogManager)currObj).Solution;
                    currValue = null;
                    isDataProperty = false;
                    return Result(true);
                case ObjectStore.Model.Solution _:
                    // The object store is the Root node, so nothing lies above it. parent is
                    // cleared because the store has no owner.
                    parent = null;
                    currObj = ((ObjectStore.Model.Solution)currObj).ObjectStore;
                    currValue = null;
                    isDataProperty = false;
                    return Result(true);
                default:
                    return Result(false);
            }
        }

        /// <summary>
        /// Moves the XPathNavigator to the previous sibling node of the current node.
        /// </summary>
        /// <returns>
        /// true if the XPathNavigator is successfully moved to the previous sibling node; false if there is no previous sibling node or if the XPathNavigator is currently positioned on an attribute node.
        /// </returns>
        public override bool MoveToPrevious()
        {
            if (currObj is PropertyInfo propertyInfo)
            {
                var automationObject = parent as AutomationObject;
                var relationProperties = RelationProperties(automationObject.InterfaceType);
                var index = relationProperties.IndexOf(propertyInfo);
                // Index 0 and a missing entry (-1) both fail, so the first relation property has
                // no previous sibling.
                if (index > 0)
                {
                    propertyInfo = relationProperties[index - 1];
                    currValue = propertyInfo.GetValue(automationObject, null);
                    currObj = propertyInfo;
                    return Result(true);
                }
                return Result(false);
            }
            switch (currObj)
            {
                case Project _:
                    var projectManager = ((Project)currObj).ProjectManager;
                    var projectIndex = projectManager.IndexOf((Project)currObj);
                    if (projectIndex > 0)
                    {
                        currObj = projectManager[projectIndex - 1];
                        return Result(true);
                    }
                    return Result(false);
                case ObjectStore.Model.Catalog _:
                    var catalogManager = ((ObjectStore.Model.Catalog)currObj).CatalogManager;
                    var catalogIndex = catalogManager.IndexOf((ObjectStore.Model.Catalog)currObj);
                    if (catalogIndex > 0)
                    {
                        currObj = catalogManager[catalogIndex - 1];
                        return Result(true);
                    }
                    return Result(false);
                case AutomationObject _:
                    // When there is no earlier list item, this falls through to the sibling check
                    // for objects under a root, unlike MoveToNext, which returns straight away.
                    if (currValue is IDomainObjectList list)
                    {
                        var listIndex = list.IndexOf(currObj);
                        if (listIndex > 0)
                        {
                            currObj = list[listIndex - 1];
                            return Result(true);
                        }
                    }
                    if (((AutomationObject)currObj).Parent is AutomationRoot)
                    {
                        var previousSibling = ((AutomationObject)this.currObj).PreviousSibling();
                        if (previousSibling != null)
                        {
                            this.currObj = previousSibling;
                            return Result(true);
                        }
                    }
                    return Result(false);
                case CatalogManager _:
                    currObj = ((CatalogManager)currObj).Solution.Projects;
                    return Result(true);
                default:
                    return Result(false);
            }
        }

        /// <summary>
        /// Gets the name of the current node.
        /// </summary>
        /// <returns>
        /// The qualified name of the current node, or String.Empty if the current node type does not have a name, such as Text, SignificantWhitespace, Whitespace, and Comment.
        /// </returns>
        public override string Name => LocalName;

        /// <summary>
        /// Gets the XmlNameTable of the XPathNavigator.
        /// </summary>
        /// <returns>
        /// An XmlNameTable enabling you to get the atomized version of a string within the XPathNavigator.
        /// </returns>
        public override System.Xml.XmlNameTable NameTable => throw new NotSupportedException(
                    "The method is not supported.");

        /// <summary>
        /// Gets the namespace URI of the current node.
        /// </summary>
        /// <returns>
        /// The namespace URI of the current node; otherwise an empty string.
        /// </returns>
        public override string NamespaceURI => string.Empty;

        /// <summary>
        /// Gets the XPath node type of the current node.
        /// </summary>
        /// <returns>
        /// One of the XPathNodeType values representing the type of the current node.
        /// </returns>
        public override System.Xml.XPath.XPathNodeType NodeType
        {
            get
            {
                if (currObj is ObjectStore.Model.ObjectStore)
                    return System.Xml.XPath.XPathNodeType.Root;
                if (currObj as PropertyInfo != null && isDataProperty)
                    return System.Xml.XPath.XPathNodeType.Attribute;
                return System.Xml.XPath.XPathNodeType.Element;
            }
        }

        /// <summary>
        /// Gets the prefix of the namespace associated with the current node.
        /// </summary>
        /// <returns>
        /// The prefix of the namespace associated with the current node, or an empty string if there is no prefix or if the current node type is not an element, attribute, or namespace node.
        /// </returns>
        public override string Prefix => string.Empty;

        /// <summary>
        /// Gets the string-value of the current node.
        /// </summary>
        /// <returns>
        /// A string that contains the value of the current node or an empty string if the current node type does not have a value.
        /// </returns>
        public override string Value
        {
            get
            {
                // Only attribute nodes carry a value. A related domain object used as an attribute
                // value is shown by its Id, formatted culture-invariant. Elements return null, not
                // an empty string.
                if (isDataProperty && currValue != null)
                {
                    var obj = currValue as AutomationObject;
                    if (obj != null)
                        return obj.Id.ToString(CultureInfo.InvariantCulture);
                    return currValue.ToString();
                }
                return null;
            }
        }

        public override bool Equals(object obj)
        {
            if (this == obj)
                return true;
            var navigator = obj as Navigator;
            if (navigator == null)
                return false;
            // Comparing runtime types first means a navigator on a store never equals one on a
            // solution, even when the type's own Equals would accept it.
            if (currObj.GetType() != navigator.currObj.GetType())
                return false;
            if (currObj == navigator.currObj)
                return true;
            return currObj.Equals(navigator.currObj);
        }

        public override int GetHashCode()
        {
            // The hash comes from the base class while Equals is overridden by position.
            return base.GetHashCode();
        }

        public Navigator SelectSingleNode(string query)
        {
            // Null when nothing matches.
            return base.SelectSingleNode(query) as Navigator;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture,
                "Object={0}, Parent={1}, Value={2}", currObj, parent, currValue);
        }

        /// <summary>
        /// Pass-through that every move method returns through.
        /// </summary>
        private static bool Result(bool result)
        {
            return result;
        }

        /// <summary>
        /// Walks the interface and each base type reported by DomainObjectsHelper, collecting
        /// composition and association properties. The most derived type's properties come first.
        /// The empty list is stored before it is filled, and each type is computed once per cache.
        /// </summary>
        private IList<PropertyInfo> RelationProperties(Type interfaceType)
        {
            if (!relationProperties.TryGetValue(interfaceType, out IList<PropertyInfo> relationPropertyList))
            {
                relationPropertyList = new List<PropertyInfo>();
                relationProperties.Add(interfaceType, relationPropertyList);
                for (var type = interfaceType; type != null; type = DomainObjectsHelper.GetBaseType(type))
                    foreach (var property in type.GetProperties())
                    {
                        if (DomainObjectsHelper.IsComposition(property) || DomainObjectsHelper.IsAssociation(property))
                            relationPropertyList.Add(property);
                    }
            }
            return relationPropertyList;
        }

        /// <summary>
        /// An association, or the composition that leads back to an object's parent, refers to an
        /// object that stands elsewhere in the tree.
        /// </summary>
        private static bool IsReference(PropertyInfo property)
        {
            return DomainObjectsHelper.IsAssociation(property) || DomainObjectsHelper.IsComposition(property, CompositionRole.Parent);
        }

        private IList<PropertyInfo> DataProperties(Type interfaceType)
        {
            // Not cached. Each call builds a new list, so the instance is never the same from one
            // call to the next even when the contents match.
            return interfaceType.Properties().ToList();
        }
    }
}
