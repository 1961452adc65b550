using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Globalization;
using System.Reflection;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using System.Runtime.Remoting;
using System.Windows.Forms;

namespace Syritia.ObjectStore.DomainObjects.Remoting
{
	/// <summary>
	/// Wraps a Domain Object to make it accessible remotely, optimizing communication.
	/// </summary>
	/// <overridden>The object is only optimized for remoting, automation-related operations can still be performed.</overridden>
	/// <remarks>This class is internal, please use DomainObject properties to access "remotable" properties.</remarks>
	public class RDomainObject : MarshalByRefObject, IDomainObject
	{
		#region Private fields
		private IDomainObject obj;
		private static Dictionary<Type, Dictionary<string, PropertyInfo>> propertyDictionary 
			= new Dictionary<Type, Dictionary<string, PropertyInfo>>();
		// mapping from core object to remotable one.
		private static Dictionary<IDomainObject, RDomainObject> objectMapping = new Dictionary<IDomainObject, RDomainObject>();
		// mapping from property to remotable object.
		private static Dictionary<Property, RProperty> propertyMapping 
			= new Dictionary<Property, RProperty>();
		// guards the static dictionaries above.
		private static readonly object syncRoot = new object();
		#endregion
		#region Constructor
		/// <summary>
		/// Initializes a new instance of this class. 
		/// </summary>
		/// <remarks> You should use the static method GetRemotableObject to create instances of this class.</remarks>
		public RDomainObject()
		{		
		}
		/// <summary>
		/// Used by CreateRemotableObject so that each domain object gets its wrapper from the
		/// mapping.
		/// </summary>
		internal RDomainObject(IDomainObject obj)
		{
			this.obj = obj;
		}
		#endregion
		#region Public methods
		/// <summary>
		/// Indicates if an interface contemplates a property's name.
		/// </summary>
		/// <param name="propertyName">Property's name.</param>
		/// <returns><b>True</b> if <i>propertyName</i> is the name a property that is contemplated by the 
		/// object's interface; otherwise, <b>false</b>.</returns>
		public bool ContainsProperty(string propertyName)
		{
			return GetDataProperties(obj.InterfaceType).ContainsKey(propertyName);
		}
		/// <summary>
		/// Indicates if a property's value is related to a given culture.
		/// </summary>
		/// <param name="propertyName">Property's name.</param>
		/// <returns><b>True</b> if property's value can be different according the given culture information, 
		/// otherwise, <b>false</b>.</returns>
		public bool IsLocalizableProperty(string propertyName)
		{
			PropertyInfo property;
			// Unknown names, and "Name", count as not localizable instead of throwing.
			if(!GetDataProperties(obj.InterfaceType).TryGetValue(propertyName, out property))
				return false;
			return DomainObjectsHelper.IsLocalizable(property);
		}
        /// <summary>
        /// Indicates if a property's is static.
        /// </summary>
        /// <param name="propertyName">Property's name.</param>
        /// <returns><b>True</b> if property is static, otherwise, <b>false</b>.</returns>
        public bool IsStaticProperty(string propertyName)
        {
			PropertyInfo property;
			if(!GetDataProperties(obj.InterfaceType).TryGetValue(propertyName, out property))
				return false;
			return DomainObjectsHelper.IsStatic(property);
        }

		/// <summary>
		/// Gets a property's value.
		/// </summary>
		/// <typeparam name="T">The expected type of the property's value.</typeparam>
		/// <param name="propertyName">Property's name.</param>
		/// <returns>Property's value.</returns>
		/// <remarks>The value gotten from this method should be only "readed"; when setting back changes 
		/// to the object use the method <see cref="SetPropertyValue"/></remarks>
		public T GetPropertyValue<T>(string propertyName)
		{
			PropertyInfo property;
			// Unknown names return default(T) instead of throwing, so a misspelled name cannot be
			// told apart from an empty value.
			if(!GetDataProperties(obj.InterfaceType).TryGetValue(propertyName, out property))
				return default(T);
			object value = property.GetValue(obj, null);
			// A null value maps to default(T), so a missing int reads as 0. Non-null values are
			// converted with the invariant culture, so a string "1.5" converts to 1.5 as a double
			// whatever the current culture is; an impossible conversion throws.
			return value == null ? default(T) : (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
		}
		/// <summary>
		/// Gets a property's value.
		/// </summary>
		/// <param name="propertyName">Property's name.</param>
		/// <returns>Property's value.</returns>
		/// <remarks>The value gotten from this method should be only "readed"; when setting back changes 
		/// to the object use the method <see cref="SetPropertyValue"/></remarks>
		public object GetPropertyValue(string propertyName)
		{
			PropertyInfo property;
			if(!GetDataProperties(obj.InterfaceType).TryGetValue(propertyName, out property))
				return null;
			return property.GetValue(obj, null);
		}
		/// <summary>
		/// Gets a property's value considering a particular culture information.
		/// </summary>
		/// <param name="propertyName">Property's name.</param>
		/// <param name="culture">Culture information.</param>
		/// <returns>Property's value considering culture information.</returns>
		/// <remarks>If the culture information is inadequate or empty (null), this operation returns the default 
		/// property's value.</remarks>
		public object GetPropertyValue(string propertyName, CultureInfo culture)
		{
			PropertyInfo property;
			if(!GetDataProperties(obj.InterfaceType).TryGetValue(propertyName, out property))
				return null;
			// The culture-aware getter is found by naming convention: for a property "Caption" the
			// method "GetCaption" is looked up on the declaring interface. If no such public
			// method exists, null is returned instead of the plain value.
			MethodInfo method = property.DeclaringType.GetMethod("Get" + property.Name);
			if(method == null)
				return null;
			try
			{
				// String getters take only the culture; any other return type is called with the
				// culture and false as a second argument. Any exception from the call, including a
				// signature mismatch, is swallowed and yields null.
				return method.ReturnType == typeof(string) ? method.Invoke(obj, new object[] {culture}) 
					: method.Invoke(obj, new object[] {culture, false});
			}
			catch
			{
				return null;
			}
		}
		/// <summary>
		/// Gets an optimized and Flyweight counterpart of a child object.
		/// </summary>
		/// <param name="compositionName">Composition's name (aggregation or member).</param>
		/// <returns>Remotable (optimized) object.</returns>
		public RDomainObject GetChild(string compositionName)
		{
			PropertyInfo property = DomainObjectsHelper.GetProperty(obj.InterfaceType, compositionName);
			if(property == null)
				throw new ArgumentException("Property not found.", compositionName);
			// An existing property that is not a composition is rejected, so associations must be
			// read through GetSupplier or GetSuppliers.
			if(!DomainObjectsHelper.IsComposition(property))
				throw new ArgumentException("Property is not a composition.", compositionName);
			IDomainObject child = (IDomainObject)property.GetValue(obj, null);
			return child == null ? null : CreateRemotableObject(child); 
		}
		/// <summary>
		/// Gets an optimized and Flyweight counterpart collection of child objects gotten from a given composition.
		/// </summary>
		/// <param name="compositionName">Composition's name (aggregation or member).</param>
		/// <returns>Collection of remotable (optimized) objects.</returns>
		public IList<RDomainObject> GetChildren(string compositionName)
		{
			PropertyInfo property = DomainObjectsHelper.GetProperty(obj.InterfaceType, compositionName);
			if(property == null)
				throw new ArgumentException("Property not found.", compositionName);
			if(!DomainObjectsHelper.IsComposition(property))
				throw new ArgumentException("Property is not a composition.", compositionName);
			// The composition value must implement IList; a null collection throws here rather
			// than giving an empty list, unlike GetChild which returns null for a missing child.
			IList children = (IList)property.GetValue(obj, null);
			List<RDomainObject> remotableChildren = new List<RDomainObject>(children.Count);
			foreach(IDomainObject child in children)
				remotableChildren.Add(CreateRemotableObject(child));
			// Returned read-only, so remote clients cannot change the list; the wrappers inside
			// are the shared cached ones.
			return remotableChildren.AsReadOnly();
		}
		/// <summary>
		/// Gets an optimized and Flyweight counterpart of an associated object.
		/// </summary>
		/// <param name="associationName">Association's name.</param>
		/// <returns>Remotable (optimized) object.</returns>
		public RDomainObject GetSupplier(string associationName)
		{
			PropertyInfo property = DomainObjectsHelper.GetProperty(obj.InterfaceType, associationName);
			if(property == null)
				throw new ArgumentException("Property not found.", associationName);
			// Only associations in the supplier role are accepted.
			if(!DomainObjectsHelper.IsAssociation(property, AssociationRole.Supplier))
				throw new ArgumentException("Property is not an association.", associationName);
			IDomainObject supplier = (IDomainObject)property.GetValue(obj, null);
			return supplier == null ? null : CreateRemotableObject(supplier);
		}
		/// <summary>
		/// Gets an optimized and Flyweight counterpart collection of associated objects gotten from a given composition.
		/// </summary>
		/// <param name="associationName">Associations's name.</param>
		/// <returns>Collection of remotable (optimized) objects.</returns>
		public IList<RDomainObject> GetSuppliers(string associationName)
		{
			PropertyInfo property = DomainObjectsHelper.GetProperty(obj.InterfaceType, associationName);
			if(property == null)
				throw new ArgumentException("Property not found.", associationName);
			if(!DomainObjectsHelper.IsAssociation(property, AssociationRole.Supplier))
				throw new ArgumentException("Property is not an association.", associationName);
			// Same contract as GetChildren: a null collection throws, each element must be an
			// IDomainObject.
			IList suppliers = (IList)property.GetValue(obj, null);
			List<RDomainObject> remotableSuppliers = new List<RDomainObject>(suppliers.Count);
			foreach (IDomainObject supplier in suppliers)
                remotableSuppliers.Add(CreateRemotableObject(supplier));
			return remotableSuppliers.AsReadOnly();
		}
		/// <summary>
		/// Gets an object's data properties' names.
		/// </summary>
		/// <returns>Data properties' names.</returns>
		/// <remarks>Data properties are the ones taged as <see cref="Syritia.ObjectStore.DataPropertyAttribute">
		/// DataProperty</see>.
		/// </remarks>
		public IList<string> GetDataProperties()
		{
			return new List<string>(GetDataProperties(obj.InterfaceType).Keys).AsReadOnly();
		}
		/// <summary>
		/// Gets an object's single composition properties' names.
		/// </summary>
		/// <returns>Single composition properties' names.</returns>
		/// <remarks>Single compositions are the ones which returns a single child object.</remarks>
		public IList<string> GetSingleCompositions()
		{
			PropertyInfo[] properties = DomainObjectsHelper.GetSingleCompositions(obj);
			List<string> compositionNames = new List<string>(properties.Length);
			foreach(PropertyInfo property in properties)
				compositionNames.Add(property.Name);
			return compositionNames.AsReadOnly();
		}
		/// <summary>
		/// Gets an object's multiple composition properties' names.
		/// </summary>
		/// <returns>Multiple composition properties' names.</returns>
		/// <remarks>Multiple compositions are the ones which returns a collection of child objects.</remarks>
		public IList<string> GetMultipleCompositions()
		{
			PropertyInfo[] properties = DomainObjectsHelper.GetMultipleCompositions(obj);
			List<string> compositionNames = new List<string>(properties.Length);
			foreach(PropertyInfo property in properties)
				compositionNames.Add(property.Name);
			return compositionNames.AsReadOnly();
		}
		/// <summary>
		/// Gets an object's single associated properties' names.
		/// </summary>
		/// <returns>Single associations' names.</returns>
		/// <remarks>Single associations are the ones which returns a single related object.</remarks>
		public IList<string> GetSingeAssociations()
		{
			PropertyInfo[] properties = DomainObjectsHelper.GetSingleAssociations(obj);
			List<string> compositionNames = new List<string>(properties.Length);
			foreach(PropertyInfo property in properties)
				compositionNames.Add(property.Name);
			return compositionNames.AsReadOnly();
		}
		/// <summary>
		/// Gets an object's multiple associations' names.
		/// </summary>
		/// <returns>Multiple associations' names.</returns>
		/// <remarks>Multiple associations are the ones which returns a collection of related objects.</remarks>
		public IList<string> GetMultipleAssociations()
		{
			PropertyInfo[] properties = DomainObjectsHelper.GetMultipleAssociations(obj);
			List<string> compositionNames = new List<string>(properties.Length);
			foreach(PropertyInfo property in properties)
				compositionNames.Add(property.Name);
			return compositionNames.AsReadOnly();
		}

        /// <summary>
        /// The extended properties.
        /// </summary>
        public IList<RProperty> ExtendedProperties
        {
            get
            {
                List<RProperty> extendedProperties = new List<RProperty>();
                IComposite compositeModel = obj as IComposite;
                if (compositeModel != null)
                    foreach (Property property in compositeModel.GetChildren<Property>())
                        if (!(property is IDomainProperty))
                            extendedProperties.Add(CreateProperty(property));
                return extendedProperties.AsReadOnly();
            }
        }
        #endregion
        #region Private methods

		internal static RProperty CreateProperty(Property property)
		{
			RProperty remotableProperty;
			// One RProperty per Property, reused on later calls the same way as the object
			// wrappers.
			lock(syncRoot)
			if(!propertyMapping.TryGetValue(property, out remotableProperty))
			{
				remotableProperty = new RProperty(property);
				propertyMapping.Add(property, remotableProperty);
			}
			return remotableProperty;
		}

		internal static RDomainObject CreateRemotableObject(IDomainObject obj)
		{
			RDomainObject remotableObject;
			// Each domain object gets at most one wrapper for as long as the mapping holds it, so
			// callers receive the same remote reference for repeated reads. Access to the static
			// dictionaries is serialized on syncRoot.
			lock(syncRoot)
			if(!objectMapping.TryGetValue(obj, out remotableObject))
			{
				// The order of the type tests decides the wrapper class when an object implements
				// several interfaces: module first, then catalog folder, catalog, module type and
				// finally project. Moving a test changes which specialised wrapper is created.
				IDomainModule module = obj as IDomainModule;
				if (module != null)
                    remotableObject = new RDomainModule(module);
                else
                {
                    IDomainCatalogFolder folder = obj as IDomainCatalogFolder;
                    if (folder != null)
                        remotableObject = new RDomainCatalogFolder(folder);
                    else
                    {
                        IDomainCatalog catalog = obj as IDomainCatalog;
                        if (catalog != null)
                            remotableObject = new RDomainCatalog(catalog);
                        else
                        {
                            IDomainProject project = obj as IDomainProject;
                            IDomainModuleType moduleType = obj as IDomainModuleType;
                            // Module type is tested before project although project is cast first,
                            // so an object that is both gets an RDomainModuleType.
                            if (moduleType != null)
                                remotableObject = new RDomainModuleType(moduleType);
                            else if (project != null)
                                remotableObject = new RDomainProject(project);
                            else
                                remotableObject = new RDomainObject(obj);

                        }
                    }
                }
				objectMapping.Add(obj, remotableObject);
			}
			return remotableObject;
		}

		/// <summary>
		/// Drops every cached wrapper, so the next request builds fresh ones; wrappers already
		/// handed out keep pointing at their old domain objects. The per-type property cache stays.
		/// </summary>
		internal static void Clear()
		{
			lock(syncRoot)
			{
				objectMapping.Clear();
				propertyMapping.Clear();
			}
		}

		#endregion
        #region ObjectStore events
        /// <summary>
        /// Occurs before changing an object.
        /// </summary>
        public event EventHandler<ObjectChangedEventArgs> ObjectChanging;
        /// <summary>
        /// Occurs after an object is changed.
        /// </summary>
        public event EventHandler<ObjectChangedEventArgs> ObjectChanged;
        #endregion
        #region IDomainObject Members

		Type IDomainObject.InterfaceType
		{
			get { return obj.InterfaceType; }
		}

		IDomainObject IDomainObject.Parent
		{
			// Returns the cached wrapper of the parent, not the domain parent, so navigation stays
			// on the remote side.
			get { return this.Parent; }
		}

		string IDomainObject.Name
		{
			get
			{
				return obj.Name;
			}
			set
			{
				// The wrapper is read-only through IDomainObject; renaming must be done on the
				// domain object itself.
				throw new NotSupportedException("set_Name");
			}
		}

		void IDomainObject.Remove()
		{
			throw new NotSupportedException("Remove");
		}

        #endregion

        #region IDomainObject Members

		public long Id
		{
			// Throws InvalidCastException if the wrapped object is not an AutomationObject.
			get { return ((AutomationObject)obj).Id; }
		}

        public RDomainObject Parent
        {
            get 
            {
                if (obj.Parent == null)
                    return null;
                else
                    return CreateRemotableObject(obj.Parent);    
            }
        }

        public string InterfaceType
        {
            get 
            {
                // Gives an assembly-qualified name without version, for example "Ns.IFoo,
                // Syritia.ObjectStore", so a client can resolve the type by name.
                return obj.InterfaceType.FullName + ", " + obj.InterfaceType.Assembly.GetName().Name;
            }
        }

		public Type ObjectType
        {
            get
            {
                return obj.GetType();
            }
        }
        public string Name
        {
            get 
            { 
				return obj.Name;
            }
        }

        public string DefaultName
        {
            get
            {
                return DefaultNameAttribute.GetValue(obj);
            }
        }

        public bool IsCatalogObject
        {
            get 
            {
                return RObjectStore.ObjectStore.DomainObjectManager.IsCatalogObject(obj);
            }
        }

		public bool IsProjectObject
        {
            get 
            {
                return RObjectStore.ObjectStore.DomainObjectManager.IsProjectObject(obj);
            }
        }

		public RDomainObject Subject
		{
			get 
            {
                IDomainObject subject = RObjectStore.ObjectStore.DomainObjectManager.GetSubject(obj);
                if (subject == null)
                    return null;
                else
				    return CreateRemotableObject(subject);    
            }
			
		}

        public RDomainRoot Root
        {
            get
            {
                // Unlike other navigation members, this builds a new wrapper on every call and
                // does not use the mapping, so two reads give distinct instances. A root that is
                // neither catalog nor project yields null.
                IDomainRoot root = DomainObjectsHelper.GetRoot(obj);
                IDomainCatalog rootCatalog = root as IDomainCatalog;
                if (rootCatalog != null)
                    return new RDomainCatalog(rootCatalog);
                IDomainProject rootProject = root as IDomainProject;
                if (rootProject != null)
                    return new RDomainProject(rootProject);
                return null;
            }
        }

		public RDomainModule ModuleHead
		{
			get 
            {
                IDomainModule module = RObjectStore.ObjectStore.DomainObjectManager.GetModuleHead(obj);
                // The cast holds because CreateRemotableObject always makes an RDomainModule for
                // an IDomainModule that is not yet cached.
                return module == null? null : (RDomainModule)CreateRemotableObject(module);
            }
		}

		public bool IsOverridden
		{
			get 
            {
                return RObjectStore.ObjectStore.DomainObjectManager.IsOverridden(obj);
            }
		}

		public string Path
		{
			get 
            {
                return RObjectStore.ObjectStore.DomainObjectManager.GetPath(obj);
            }
		}

		public string PathRelativeFromModuleHead
		{
			get
			{
				IDomainModule head = RObjectStore.ObjectStore.DomainObjectManager.GetModuleHead(obj);
                // Objects outside any module have no head, so null is returned rather than a path.
                if (head == null)
                    return null;
                else
                    return RObjectStore.ObjectStore.DomainObjectManager.GetPath(head, obj);
			}
		}
        #endregion

        #region IDomainObject Members
		
        public string ToString(CultureInfo culture)
        {
            return obj.ToString(culture);
        }

        public string ToString(bool fullName)
        {
            return obj.ToString(fullName);
        }

        public string ToString(bool fullName, CultureInfo culture)
        {
            return obj.ToString(fullName, culture);
        }

        #endregion
        #region Other methods

        #region ToString override

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        /// <overridden>Returns the string representation of the wrapped domain object.</overridden>
		public override string ToString()
		{
			return obj.ToString();
		}
		#endregion

        #region Equals override

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.</param>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <overridden>Performs an "Identity" check.</overridden>
        public override bool Equals(object obj)
        {
			// Compares the wrapped object with the argument, so a wrapper equals its own domain
			// object, and two wrappers are equal when they wrap the same domain object. Hashing on
			// the same inner object keeps this consistent with GetHashCode.
			RDomainObject other = obj as RDomainObject;
			return object.ReferenceEquals(this.obj, other != null ? other.obj : obj);
        }

		#endregion
		#region GetHashCode override

		/// <summary>
		/// Serves as a hash function for a particular type. <see cref="M:System.Object.GetHashCode"/> is suitable for use in hashing algorithms and data structures like a hash table.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		/// <overridden>Returns the hashcode of the domain object (Identity).</overridden>
		public override int GetHashCode()
		{
			return obj.GetHashCode();
		}
		#endregion
		#endregion
		#region Static members
		private static Dictionary<string, PropertyInfo> GetDataProperties(Type interfaceType)
		{
			Dictionary<string, PropertyInfo> dict;
            // The cache is built once per interface type and never cleared, not even by Clear. A
            // duplicate property name from the helper would make Add throw.
            lock (syncRoot)
            if (!propertyDictionary.TryGetValue(interfaceType, out dict))
			{
				dict = new Dictionary<string, PropertyInfo>();
                foreach (PropertyInfo p in DomainObjectsHelper.GetDataProperties(interfaceType))
                    if (p.Name != "Name")
                        dict.Add(p.Name, p);
				propertyDictionary.Add(interfaceType, dict);
			}
			return dict;
		}
		#endregion
	}
}
