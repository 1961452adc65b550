using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO.Packaging;
using System.Linq;
using System.Reflection;
using System.Text;
using Syritia.ObjectStore.DomainObjects;

namespace Syritia.ObjectStore
{
	/// <summary>
	/// Extensions for the object store library.
	/// </summary>
	public static class ObjectStoreExtensions
	{
		#region Public Constants
		/// <summary>
		/// Associated URI scheme
		/// </summary>
		public const string UriSchema = "objpath";
		#endregion
		/// <summary>
		/// Retrieves string from resource with <paramref name="name"/>.
		/// </summary>
		/// <param name="service">Resource service.</param>
		/// <param name="name">Resource name.</param>
		/// <returns>If the value is not found, <paramref name="name"/> itself is returned.</returns>
		public static string ResourceString(this Syritia.Components.ICommonResourceService2 service, string name)
		{
			string value = service.GetString(name, System.Globalization.CultureInfo.CurrentUICulture);
			if (string.IsNullOrEmpty(value))
			{
				value = name;
			}
			return value;
		}
		/// <summary>
		/// Returns the absolute path of the given object in the domain object store.
		/// </summary>
		/// <param name="item">Domain</param>
		/// <returns>Absolute path.</returns>
		public static string AbsolutePath(this IDomainObject item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			Stack<string> names = new Stack<string>();
			// The names are collected from the item up to the top, and the stack pops them
			// root-first. Example: C under B under A gives "/A/B/C".
			for (IDomainObject parent = item; parent != null; parent = parent.Parent)
			{
				names.Push(parent.Name);
			}

			StringBuilder path = new StringBuilder();
			while (names.Count > 0)
			{
				path.Append(@"/");
				path.Append(names.Pop());
			}
			return path.ToString();
		}

		/// <summary>
		/// Method to create relative path from source domainobject to destination domainobject
		/// </summary>
		/// <param name="source">NotNull domain object</param>
		/// <param name="destination">NotNull domain object</param>
		/// <returns>Valid relativity</returns>
		public static string RelativePath(this IDomainObject source, IDomainObject destination)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}

			if (destination == null)
			{
				throw new ArgumentNullException("destination");
			}
			if (destination == source)
			{
				return string.Empty;
			}

			StringBuilder path = new StringBuilder();
			IDomainObject top = source;
			// This climbs from the source until it reaches the destination or the destination lies
			// below it, adding one ".." per step. Example: from /A/B/C to /A/D it climbs to A,
			// giving "../..", and then appends "D" to give "../../D".
			while (top != destination && !top.IsDescendant(destination))
			{
				if (path.Length > 0)
				{
					path.Append(@"/");
				}
				path.Append(@"..");
				top = top.Parent;
				if (top == null)
				{
					// Climbing past the top ancestor without reaching one that contains the
					// destination means the two objects are in separate trees.
					throw new ArgumentException("No common root.", "source");
				}
			}
			Stack<string> names = new Stack<string>();
			// When the destination is itself an ancestor of the source, the result is only the
			// ".." segments, for example "../.." from /A/B/C to A.
			if (top != destination)
			{
				// The names are pushed from the destination upward, so popping yields them
				// top-down after the ".." segments.
				for (IDomainObject parent = destination; parent != top; parent = parent.Parent)
				{
					names.Push(parent.Name);
				}
			}

			while (names.Count > 0)
			{
				if (path.Length > 0)
				{
					path.Append(@"/");
				}
				path.Append(names.Pop());
			}

			return path.ToString();
		}
		/// <summary>
		/// Identifies whether the domain object is descendant of the given ancestor or not.
		/// </summary>
		/// <param name="ancestor">Ancestor to check.</param>
		/// <param name="domainObject">Suspect child.</param>
		/// <returns>If is the immediate parent or the ancestor of a parent, return true; otherwise false.</returns>
		public static bool IsDescendant(this IDomainObject ancestor, IDomainObject domainObject)
		{
			if (ancestor == null)
			{
				throw new ArgumentNullException("ancestor");
			}
			if (domainObject == null)
			{
				throw new ArgumentNullException("domainObject");
			}

			bool isDescendant = false;
			// The search starts at the parent, so an object is never its own descendant.
			for (IDomainObject parent = domainObject.Parent; parent != null;  parent = parent.Parent)
			{
				if (parent == ancestor)
				{
					isDescendant = true;
					break;
				}
			}
			return isDescendant;
		}
		/// <summary>
		/// Returns the root of the domainobject in the object store.
		/// </summary>
		/// <param name="item">NotNull domain object</param>
		/// <returns>Real root of a domainobject</returns>
		public static IDomainRoot Root(this IDomainObject item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}
			
			// An extra interface supplies the root directly, which avoids walking the parent
			// chain.
			IDomainObjectExtra extra = item as IDomainObjectExtra;
			if (extra != null)
			{
				return extra.Root;
			}

			while (item.Parent != null)
			{
				item = item.Parent;
			}

			// This is null when the topmost ancestor does not implement IDomainRoot.
			return item as IDomainRoot;
		}
		/// <summary>
		/// Returns whether the domain object is a projet descendant or not.
		/// </summary>
		/// <param name="item">NotNull domainobject</param>
		/// <returns>If it is a descendant return true; otherwise false.</returns>
		public static bool IsProjectObject(this IDomainObject item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			IDomainObjectExtra extra = item as IDomainObjectExtra;
			if (extra != null)
			{
				return extra.Root is IDomainProject;
			}

			return item.Root() is IDomainProject;
		}
		/// <summary>
		/// Identifies whether the interface type is a domain object.
		/// </summary>
		/// <param name="type">Interface type to check.</param>
		/// <returns>If it is an interface derived from <see cref="IDomainObject"/>, returns true; otherwise false.</returns>
		public static bool IsDomainObject(this Type type)
		{
			if (type == null)
			{
				throw new ArgumentNullException("type");
			}

			bool isDomainObject;
			// The first read is followed by a second read under the lock, so only one thread
			// adds an entry and Add never meets a duplicate key.
			if (!TryGetCached(domainObjectTypes, type, out isDomainObject))
			{
				lock (((ICollection)domainObjectTypes).SyncRoot)
				{
					if (!domainObjectTypes.TryGetValue(type, out isDomainObject))
					{
						isDomainObject = typeof(IDomainObject).IsAssignableFrom(type);
						domainObjectTypes.Add(type, isDomainObject);
					}
				}
			}

			return isDomainObject;
		}
		/// <summary>
		/// Identifies whether child type is <paramref name="interfaceType"/> or not.
		/// </summary>
		/// <param name="interfaceType">Suspect child type.</param>
		/// <param name="baseType">Suspect base type.</param>
		/// <returns>If is derived from the base type, return true; otherwise false.</returns>
		public static bool IsSubinterfaceOf(this Type interfaceType, Type baseType)
		{
			if (interfaceType == null)
			{
				throw new ArgumentNullException("type");
			}
			if (!interfaceType.IsInterface)
			{
				throw new ArgumentException("Not an interface.", "type");
			}
			if (baseType == null)
			{
				throw new ArgumentNullException("baseType");
			}
			if (!baseType.IsInterface)
			{
				throw new ArgumentException("Not an interface.", "baseType");
			}
			return Array.IndexOf(interfaceType.GetInterfaces(), baseType) >= 0;
		}
		/// <summary>
		/// Returns the base type of the interface.
		/// </summary>
		/// <param name="interfaceType">NotNull interface type.</param>
		/// <returns>Base type if there's any; otherwise null.</returns>
		public static Type BaseType(this Type interfaceType)
		{
			if (interfaceType == null)
			{
				throw new ArgumentNullException("type");
			}

			Type baseType;
			if (!TryGetCached(baseTypes, interfaceType, out baseType))
			{
				// The interface check runs only on a cache miss, so a cached type is returned
				// without it.
				if (!interfaceType.IsInterface)
				{
					throw new ArgumentException("Must be a type of an interface.", "type");
				}

				lock (((ICollection)baseTypes).SyncRoot)
				{
					if (!baseTypes.TryGetValue(interfaceType, out baseType))
					{
						int numberOfBaseTypes = GetInterfaceCount(interfaceType);
						foreach (Type type in interfaceType.GetInterfaces())
						{
							// A direct base is a domain-object interface with exactly one fewer
							// domain-object interface in its own closure. Example: IC : IB : IA :
							// IDomainObject gives IC a count of 3 and IB a count of 2, so IB is
							// chosen and IA (count 1) is not.
							if (IsDomainObject(type) && numberOfBaseTypes - GetInterfaceCount(type) == 1)
							{
								baseType = type;
								break;
							}
						}

						// Null is cached as well when no direct base is found, so the walk up the
						// hierarchy ends and the search is not repeated.
						baseTypes.Add(interfaceType, baseType);
					}
				}
			}

			return baseType;
		}
		/// <summary>
		/// List of all properties of interface <paramref name="interfaceType"/>, identifying
		///    those inherited from base interfaces.
		/// </summary>
		/// <param name="interfaceType">Interface type to check.</param>
		/// <returns>List of properties.</returns>
		public static IEnumerable<PropertyInfo> Properties(this Type interfaceType)
		{
			if (interfaceType == null)
			{
				throw new ArgumentNullException("type");
			}

			IDictionary<string, PropertyInfo> propertyInfos;
			if (!TryGetCached(typeProperties, interfaceType, out propertyInfos))
			{
				// The validation runs only when the type is not yet cached, so it costs nothing on
				// later calls.
				if (!interfaceType.IsInterface)
				{
					throw new ArgumentException("Not an interface.", "type");
				}
				if (!IsDomainObject(interfaceType))
				{
					throw new ArgumentException("Not a domain object interface.");
				}

				lock (((ICollection)typeProperties).SyncRoot)
				{
					if (!typeProperties.TryGetValue(interfaceType, out propertyInfos))
					{
						propertyInfos = new Dictionary<string, PropertyInfo>();
						// The walk goes from the most derived interface to its bases, so a
						// property redeclared in a derived interface wins over the base one with
						// the same name.
						for (Type type = interfaceType; type != null; type = type.BaseType())
						{
							foreach (PropertyInfo info in type.GetProperties())
							{
								// Only plain readable and writable values are kept; compositions,
								// associations, selections and members that keep their
								// implementation are excluded.
								if (IsProperty(info) && !propertyInfos.ContainsKey(info.Name)) 
								{
									propertyInfos.Add(info.Name, info);
								}
							}
						}

						typeProperties.Add(interfaceType, propertyInfos);
					}
				}
			}

			return propertyInfos.Values;
		}
		/// <summary>
		/// Enumerates single composition properties.
		/// </summary>
		/// <param name="interfaceType">NotNull type.</param>
		/// <returns>Enumerator of properties.</returns>
		public static IEnumerable<PropertyInfo> SingleCompositions(this Type interfaceType)
		{
			if (interfaceType == null)
			{
				throw new ArgumentNullException("interfaceType");
			}

			return GetSingleCompositions(interfaceType).Values;
		}
		/// <summary>
		/// Enumerates list of composition properties.
		/// </summary>
		/// <param name="interfaceType">NotNull type.</param>
		/// <returns>Enumerator of properties.</returns>
		public static IEnumerable<PropertyInfo> MultipleCompositions(this Type interfaceType)
		{
			if (interfaceType == null)
			{
				throw new ArgumentNullException("interfaceType");
			}

			return GetMultipleCompositions(interfaceType).Values;
		}
		/// <summary>
		/// Enumerates list of association composition properties.
		/// </summary>
		/// <param name="interfaceType">NotNull type.</param>
		/// <returns>Enumerator of properties.</returns>
		public static IEnumerable<PropertyInfo> MultipleAssociations(this Type interfaceType) 
		{
			if (interfaceType == null)
			{
				throw new ArgumentNullException("interfaceType");
			}

			return GetMultipleAssociations(interfaceType).Values;
		}
		/// <summary>
		/// Enumerates single association properties.
		/// </summary>
		/// <param name="interfaceType">NotNull type.</param>
		/// <returns>Enumerator of properties.</returns>
		public static IEnumerable<PropertyInfo> SingleAssociations(this Type interfaceType)
		{
			if (interfaceType == null)
			{
				throw new ArgumentNullException("interfaceType");
			}

			return GetSingleAssociations(interfaceType).Values;
		}
		/// <summary>
		/// Retrieves the composition role information of the type.
		/// </summary>
		/// <param name="interfaceType">NotNull interface type.</param>
		/// <param name="propertyName">Property name.</param>
		/// <returns>If found, returns the composition role; otherwise null.</returns>
		public static PropertyInfo CompositionProperty(this Type interfaceType, string propertyName)
		{
			if (interfaceType == null)
			{
				throw new ArgumentNullException("interfaceType");
			}

			PropertyInfo propertyInfo;
			// Multiple compositions are looked up first, and the single map is tried only when the
			// name is not found there.
			if (!GetMultipleCompositions(interfaceType).TryGetValue(propertyName, out propertyInfo))
			{
				GetSingleCompositions(interfaceType).TryGetValue(propertyName, out propertyInfo);
			}
			return propertyInfo;
		}
		/// <summary>
		/// Retrieves the association role information of the type.
		/// </summary>
		/// <param name="interfaceType">NotNull interface type.</param>
		/// <param name="propertyName">Property name.</param>
		/// <returns>If found, returns the association role; otherwise null.</returns>
		public static PropertyInfo AssociationProperty(this Type interfaceType, string propertyName)
		{
			if (interfaceType == null)
			{
				throw new ArgumentNullException("interfaceType");
			}

			PropertyInfo propertyInfo;
			if (!GetMultipleAssociations(interfaceType).TryGetValue(propertyName, out propertyInfo))
			{
				GetSingleAssociations(interfaceType).TryGetValue(propertyName, out propertyInfo);
			}
			return propertyInfo;
		}
		/// <summary>
		/// Identifies whether the type member is an association or not.
		/// </summary>
		/// <param name="property">Member info to check.</param>
		/// <returns>If it is an association returns true; otherwise false.</returns>
		public static bool IsAssociation(this MemberInfo property)
		{
			if (property == null)
			{
				throw new ArgumentNullException("property");
			}

			return property.IsDefined(typeof(AssociationAttribute), false);
		}
		/// <summary>
		/// Identifies whether the type member is an association with given role or not.
		/// </summary>
		/// <param name="member">Member info to check.</param>
		/// <param name="role">Association role.</param>
		/// <returns>If it is an association with the given role, returns true; otherwise false.</returns>
		public static bool IsAssociation(this MemberInfo member, AssociationRole role)
		{
			if (member == null)
			{
				throw new ArgumentNullException("member");
			}

			// Only the first attribute is compared, so any further attributes on the member are
			// ignored.
			AssociationAttribute[] attributes = member.GetCustomAttributes(typeof(AssociationAttribute), false) as AssociationAttribute[];
			return attributes != null && attributes.Length > 0 && attributes[0].Role == role;
		}
		/// <summary>
		/// Identifies whether the type member is a composition with given role or not.
		/// </summary>
		/// <param name="property">Member info to check.</param>
		/// <param name="role">Composition role.</param>
		/// <returns>If it is a composition with the given role, returns true; otherwise false.</returns>
		public static bool IsComposition(this MemberInfo property, CompositionRole role)
		{
			if (property == null)
			{
				throw new ArgumentNullException("member");
			}

			CompositionAttribute[] attributes = property.GetCustomAttributes(typeof(CompositionAttribute), false) as CompositionAttribute[];
			return attributes != null && attributes.Length > 0 && attributes[0].Role == role;
		}
		/// <summary>
		/// Identifies whether the type member is a composition or not.
		/// </summary>
		/// <param name="property">Member info to check.</param>
		/// <returns>If it is a composition returns true; otherwise false.</returns>
		public static bool IsComposition(this MemberInfo property)
		{
			if (property == null)
			{
				throw new ArgumentNullException("property");
			}

			return property.IsDefined(typeof(CompositionAttribute), false);
		}
		/// <summary>
		/// Identifies whether the type member is localizable or not.
		/// </summary>
		/// <param name="property">Member info to check.</param>
		/// <returns>If it is a localizable, return true; otherwise false.</returns>
		public static bool IsLocalizable(this MemberInfo property)
		{
			// Unlike its siblings this has no null check of its own; a null member fails inside
			// Attribute with the parameter name "pi".
			LocalizableAttribute propertyLocalizableAttribute = property.Attribute<LocalizableAttribute>();
			return propertyLocalizableAttribute != null && propertyLocalizableAttribute.IsLocalizable;
		}
		/// <summary>
		/// Identifies whether the member is static or not.
		/// </summary>
		/// <param name="property">Member info to check.</param>
		/// <returns>If it is a static member, return true; otherwise false.</returns>
		public static bool IsStatic(this MemberInfo property)
		{
			if (property == null)
			{
				throw new ArgumentNullException("property");
			}

			return property.IsDefined(typeof(StaticAttribute), false);
		}
		/// <summary>
		/// Identifies if the above interface is an abstract.
		/// </summary>
		/// <param name="interfaceType">Interface type.</param>
		/// <returns>Return true for abstract; otherwise false.</returns>
		public static bool IsAbstract(this Type interfaceType)
		{
			if (interfaceType == null)
			{
				throw new ArgumentNullException("interfaceType");
			}
			AbstractAttribute[] attributes = interfaceType.GetCustomAttributes(typeof(AbstractAttribute), false) as AbstractAttribute[];
			return attributes != null && attributes.Length > 0;
		}
		/// <summary>
		/// Retrieves custom attribute info of the informed property info.
		/// </summary>
		/// <typeparam name="T">Any custom attribute type.</typeparam>
		/// <param name="property">Member info to check.</param>
		/// <returns>If found, returns custom attribute of <typeparamref name="T"/>; otherwise null.</returns>
		public static T Attribute<T>(this MemberInfo property) where T: Attribute
		{
			if (property == null)
			{
				throw new ArgumentNullException("pi");
			}
			var attributes = property.GetCustomAttributes(typeof(T), false) as T[];
			if (attributes != null && attributes.Length > 0)
			{
				return attributes[0];
			}
			return null;
		}
		/// <summary>
		/// Retrieves property information with the informed propery name.
		/// </summary>
		/// <param name="interfaceType">NotNull interface.</param>
		/// <param name="propertyName">Property name.</param>
		/// <returns>If found, returns property info; otherwise null.</returns>
		public static PropertyInfo Property(this Type interfaceType, string propertyName)
		{
			if (interfaceType == null)
			{
				throw new ArgumentNullException("interfaceType");
			}
			if (!interfaceType.IsInterface)
			{
				throw new ArgumentException("Must be a type of an interface.", "interfaceType");
			}
			PropertyInfo propInfo;
			interfaceType.AllProperties().TryGetValue(propertyName, out propInfo);
			return propInfo;
		}
		/// <summary>
		/// Returns the default string representation of a domain object.
		/// </summary>
		/// <param name="item">NotNull domain object.</param>
		/// <param name="culture">Not Null culture information.</param>
		/// <returns>String representation.</returns>
		public static string ToString(this IDomainObject item, CultureInfo culture)
		{
			return DefaultNameAttribute.GetValue(item, culture);
		}
		/// <summary>
		/// Returns property info of the parent of <paramref name="child"/>.
		/// </summary>
		/// <param name="child">Not Null child domain object.</param>
		/// <returns>Property info of parent.</returns>
		public static PropertyInfo ParentProperty(this IDomainObject child)
		{
			if (child == null)
			{
				throw new ArgumentNullException("child");
			}
			if (child.Parent == null)
			{
				throw new ArgumentException("Not a child.", "child");
			}

			IDomainObject parent = child.Parent;

			// The root and catalog folders hold children in the SubFolders and Contents lists, so
			// the property is found by membership and not by the child's name.
			IDomainRoot root = parent as IDomainRoot;
			if (root != null)
			{
				IDomainCatalog domainCatalog = root as IDomainCatalog;
				if (domainCatalog != null)
				{
					IDomainCatalogFolder childFolder = child as IDomainCatalogFolder;
					// A folder child is checked against SubFolders before Contents, so a folder
					// held in both is reported as a subfolder.
					if (childFolder != null && domainCatalog.SubFolders.Contains(childFolder))
					{	
						return root.InterfaceType.Property("SubFolders");
					}
				}
				if (root.Contents.Contains(child))
				{
						return root.InterfaceType.Property("Contents");
				}
			}

			IDomainCatalogFolder parentFolder = parent as IDomainCatalogFolder;
			if (parentFolder != null)
			{
				IDomainCatalogFolder childFolder = child as IDomainCatalogFolder;
				if (childFolder != null && parentFolder.SubFolders.Contains(childFolder))
				{	
					return parentFolder.InterfaceType.Property("SubFolders");
				}
				if (parentFolder.Contents.Contains(child))
				{
						return parentFolder.InterfaceType.Property("Contents");
				}
			}
			
			// For other parents, the child name up to the first '#' is taken as the composition
			// property name. Example: "Items#3" looks up "Items".
			string childName = child.Name.Split('#')[0];
			PropertyInfo info = parent.InterfaceType.Property(childName);
			if (info != null)
			{
				if (info.IsComposition())
				{
					return info;
				}
			}

			// This is also null when the name matches a property that is not a composition.
			return null;
		}
		/// <summary>
		/// Retrieves the name excluding paths of the domain object.
		/// </summary>
		/// <param name="item">NotNull domain object.</param>
		/// <returns>Simple name.</returns>
		public static string SimpleName(this IDomainObject item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}
			int lastDelimitedIndex = item.Name.LastIndexOfAny(new char[] { '#', '/' });
			// A delimiter at index 0 is not treated as a split, so a name such as "#x" is returned
			// whole.
			if (lastDelimitedIndex > 0)
			{
				return item.Name.Substring(lastDelimitedIndex + 1);
			}
			return item.Name;
		}
		/// <summary>
		/// Retrieves the parent composition name.
		/// </summary>
		/// <param name="item">NotNullDomainble object.</param>
		/// <returns>Name of the parent name.</returns>
		public static string CompositionName(this IDomainObject item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("obj");
			}
			// The part before the last '#' or '/' is returned. Example: "Items#3" gives "Items"; a
			// name without a delimiter comes back unchanged.
			int lastDelimitedIndex = item.Name.LastIndexOfAny(new char[] { '#', '/' });
			if (lastDelimitedIndex > 0)
			{
				return item.Name.Substring(0, lastDelimitedIndex);
			}
			return item.Name;
		}
		/// <summary>
		/// Retrieves the default name for the given object.
		/// </summary>
		/// <param name="item">NotNullDomainble object.</param>
		/// <returns>Value if an attribute <see cref="DefaultNameAttribute"/> is found; otherwise <see cref="SimpleName"/>.</returns>
		public static string DefaultName(this IDomainObject item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}
			string name;
			PropertyInfo info = GetDefaultNameProperty(item);
			if (info != null)
			{
				try
				{
					// Any failure while reading or converting the value falls back to the simple
					// name, and so does a null or empty result.
					name = Convert.ToString(info.GetValue(item, null), CultureInfo.CurrentCulture);
					if (string.IsNullOrEmpty(name))
					{
						return item.SimpleName();
					}
				}
				catch (Exception)
				{
					name = item.SimpleName();
				}
			}
			else
			{
				name = item.SimpleName();
			}
			return name;
		}
		/// <summary>
		/// Set the default name for the given object.
		/// </summary>
		/// <param name="item">NotNullDomainble object.</param>
		public static void SetDefaultName(this IDomainObject item, string value)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}
			PropertyInfo info = GetDefaultNameProperty(item);
			if (info != null)
			{
				// When the type has no default-name property, the value is dropped silently.
				info.SetValue(item, value, null);
			}
		}
		/// <summary>
		/// Method to create URI of the domain object based on the sake of domain object store.
		/// </summary>
		/// <param name="item">NotNull domain object.</param>
		/// <returns>Valid URI.</returns>
		public static Uri Uri(this IDomainObject item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}
			// Each path segment is escaped on its own, so the '/' separators stay literal while a
			// '/' or '#' inside a name would be encoded.
			string path = EscapeUriPath(item.AbsolutePath());
			return new Uri(UriSchema + System.Uri.SchemeDelimiter + path);
		}
		/// <summary>
		/// Creates an absolute (complete) path from the location of the <see cref="System.Uri"/>.
		/// </summary>
		/// <param name="uri">Uri of target domain object.</param>
		/// <returns>Valid absolute path.</returns>
		public static string AbsoluePath(this Uri uri)
		{
			if (uri == null)
			{
				throw new ArgumentNullException("uri");
			}
			string path;
			if (uri.Scheme == UriSchema)
			{
				// Segments are unescaped one at a time, which reverses the per-segment escaping
				// done when the URI was built.
				path = uri.AbsolutePath;
			}
			else if (uri.Scheme == PackUriHelper.UriSchemePack)
			{
				// For pack URIs only the part path is used, so the package itself plays no part in
				// the result.
				path = PackUriHelper.GetPartUri(uri).AbsolutePath;
			}
			else
			{
				throw new ArgumentException("Not supported URI scheme.", "uri");
			}
			return UnescapeUriPath(path);
		}
		/// <summary>
		/// Retrieves descendant children of a domain object.
		/// </summary>
		/// <param name="item">NotNull domain object.</param>
		/// <returns>Children in enumerator.</returns>
		public static IEnumerable<IDomainObject> Children(this IDomainObject item) 
		{
			// Children listed by the extra interface come first, followed by single and then
			// multiple compositions.
			IDomainObjectExtra extra = item as IDomainObjectExtra;
			if (extra != null)
			{
				foreach (IDomainObject child in extra.Children)
				{
					yield return child;
				}
			}

			foreach (PropertyInfo info in GetSingleCompositions(item.InterfaceType).Values)
			{
				// A single composition that is not set, or that holds a value other than a domain
				// object, is skipped.
				IDomainObject child = info.GetValue(item, null) as IDomainObject; 
				if (child != null)
				{
					yield return child; 
				}
			}

			foreach (PropertyInfo info in GetMultipleCompositions(item.InterfaceType).Values)
			{
				// A multiple composition is expected to return a non-null enumerable of domain
				// objects; a null value throws here.
				foreach (IDomainObject child in (IEnumerable)info.GetValue(item, null))
				{
					yield return child; 
				}
			}
		}
		/// <summary>
		/// Extracts all children of the domain object including the children of the children.
		/// </summary>
		/// <param name="item">NotNull domain object.</param>
		/// <returns>Descendant children.</returns>
		public static IEnumerable<IDomainObject> Descendants(this IDomainObject item)
		{
			// The traversal is breadth-first, so all children of one object are yielded before any
			// grandchild.
			Queue<IDomainObject> parents = new Queue<IDomainObject>();
			parents.Enqueue(item);
			while (parents.Count > 0)
			{
				foreach (IDomainObject child in parents.Dequeue().Children())
				{
					// Only children that have children of their own are queued; this enumerates
					// each child's children one extra time.
					if (child.Children().Any())
					{
						parents.Enqueue(child);
					}
					yield return child;
				}
			}
		}

		#region Local Utility Methods
		/// <summary>
		/// Reads a cache entry while holding the cache's SyncRoot lock.
		/// </summary>
		private static bool TryGetCached<TValue>(Dictionary<Type, TValue> cache, Type key, out TValue value)
		{
			lock (((ICollection)cache).SyncRoot)
			{
				return cache.TryGetValue(key, out value);
			}
		}
		/// <summary>
		/// Encode URI path.
		/// </summary>
		/// <param name="path">Path to encode.</param>
		/// <returns>Encoded path.</returns>
		private static string EscapeUriPath(string path)
		{
			string[] value = path.Split('/');
			for (int i = 0; i < value.Length; i++)
			{
				value[i] = System.Uri.EscapeDataString(value[i]);
			}
			return string.Join("/", value);
		}
		/// <summary>
		/// Decode URI path.
		/// </summary>
		/// <param name="path">Path to decode.</param>
		/// <returns>Decoded path.</returns>
		private static string UnescapeUriPath(string path)
		{
			string[] value = path.Split('/');
			for (int i = 0; i < value.Length; i++)
			{
				value[i] = System.Uri.UnescapeDataString(value[i]);
			}
			return string.Join("/", value);
		}
		/// <summary>
		/// Retrieves PropertyInfo of the interface with default name attribute.
		/// </summary>
		/// <param name="item">NotNull domain object.</param>
		/// <returns>PropertyInfo with <see cref="DefaultNameAttribute"/>.</returns>
		private static PropertyInfo GetDefaultNameProperty(IDomainObject item)
		{
			PropertyInfo propInfo;
			if (!TryGetCached(typeDefaultNameProperties, item.InterfaceType, out propInfo))
			{
				lock (((ICollection)typeDefaultNameProperties).SyncRoot)
				{
					if (!typeDefaultNameProperties.TryGetValue(item.InterfaceType, out propInfo))
					{
						// The property found first along the interface hierarchy wins, and null is
						// cached when there is none.
						propInfo = item.PropertyWithAttribute(typeof(DefaultNameAttribute));
						typeDefaultNameProperties.Add(item.InterfaceType, propInfo);
					}
				}
			}
			return propInfo;
		}
		/// <summary>
		/// Retrieves PropertyInfo of interface of <see cref="IDomainObject"/> which is defining 
		///	   <paramref name="attributeType"/> attribute.
		/// </summary>
		/// <param name="obj">NotNull domain object.</param>
		/// <param name="attributeType">NotNull attribute type.</param>
		/// <returns>If found, PropertyInfo is returned; otherwise null.</returns>
		private static PropertyInfo PropertyWithAttribute(this IDomainObject obj, Type attributeType)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			if (attributeType == null)
			{
				throw new ArgumentNullException("attributeType");
			}

			// The search goes from the most derived interface to its bases and stops at the first
			// property bearing the attribute.
			for (Type type = obj.InterfaceType; type != null; type = type.BaseType())
			{
				foreach (PropertyInfo info in type.GetProperties())
				{
					if (info.IsDefined(attributeType, false))
					{
						return info;
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Retrieves map of multiple composition properties with the name as key.
		/// </summary>
		/// <param name="interfaceType">NotNull interface type.</param>
		/// <returns>List of multiple composition properties.</returns>
		private static IDictionary<string, PropertyInfo> GetMultipleCompositions(Type interfaceType)
		{
			IDictionary<string, PropertyInfo> propInfos;
			if (!TryGetCached(typeMultipleCompositions, interfaceType, out propInfos))
			{
				if (!interfaceType.IsInterface)
				{
					throw new ArgumentException("Not an interface.", "interfaceType");
				}
				if (!interfaceType.IsDomainObject())
				{
					throw new ArgumentException("Not a domain object.", "interfaceType");
				}

				lock (((ICollection)typeMultipleCompositions).SyncRoot)
				{
					if (!typeMultipleCompositions.TryGetValue(interfaceType, out propInfos))
					{
						propInfos = new Dictionary<string, PropertyInfo>();
						for (Type type = interfaceType; type != null; type = type.BaseType())
						{
							foreach (PropertyInfo info in type.GetProperties())
							{
								// Multiple compositions are child-role compositions whose property
								// type is not a domain object, such as a collection of children.
								if (info.IsComposition(CompositionRole.Child) && !propInfos.ContainsKey(info.Name)
									&& !IsDomainObject(info.PropertyType)) 
								{
									propInfos.Add(info.Name, info);
								}
							}
						}
						typeMultipleCompositions.Add(interfaceType, propInfos);
					}
				}
			}
			return propInfos;
		}
		/// <summary>
		/// Retrieves map of single composition properties with the name as key.
		/// </summary>
		/// <param name="interfaceType">NotNull interface type.</param>
		/// <returns>List of single composition properties.</returns>
		private static IDictionary<string, PropertyInfo> GetSingleCompositions(Type interfaceType)
		{
			IDictionary<string, PropertyInfo> propInfos;
			if (!TryGetCached(typeSingleCompositions, interfaceType, out propInfos))
			{
				if (!interfaceType.IsInterface)
				{
					throw new ArgumentException("Not an interface.", "interfaceType");
				}
				if (!interfaceType.IsDomainObject())
				{
					throw new ArgumentException("Not a domain object.", "interfaceType");
				}

				lock (((ICollection)typeSingleCompositions).SyncRoot)
				{
					if (!typeSingleCompositions.TryGetValue(interfaceType, out propInfos))
					{
						propInfos = new Dictionary<string, PropertyInfo>();
						for (Type type = interfaceType; type != null; type = type.BaseType())
						{
							foreach (PropertyInfo info in type.GetProperties())
							{
								// Single compositions are child-role compositions whose property
								// type is itself a domain object.
								if (info.IsComposition(CompositionRole.Child) && !propInfos.ContainsKey(info.Name) 
									&& IsDomainObject(info.PropertyType)) 
								{
									propInfos.Add(info.Name, info);
								}
							}
						}

						typeSingleCompositions.Add(interfaceType, propInfos);
					}
				}
			}
			return propInfos;
		}
		/// <summary>
		/// Retrieves map of multiple association properties with the name as key.
		/// </summary>
		/// <param name="interfaceType">NotNull interface type.</param>
		/// <returns>List of multiple association properties.</returns>
		private static IDictionary<string, PropertyInfo> GetMultipleAssociations(Type interfaceType)
		{
			IDictionary<string, PropertyInfo> propInfos;
			if (!TryGetCached(typeMultipleAssociations, interfaceType, out propInfos))
			{
				if (!interfaceType.IsInterface)
				{
					throw new ArgumentException("Not an interface.", "interfaceType");
				}
				if (!interfaceType.IsDomainObject())
				{
					throw new ArgumentException("Not a domain object.", "interfaceType");
				}

				lock (((ICollection)typeMultipleAssociations).SyncRoot)
				{
					if (!typeMultipleAssociations.TryGetValue(interfaceType, out propInfos))
					{
						propInfos = new Dictionary<string, PropertyInfo>();
						for (Type type = interfaceType; type != null; type = type.BaseType())
						{
							foreach (PropertyInfo info in type.GetProperties())
							{
								// Only supplier-role associations are collected; collection-typed
								// ones go here and domain-object-typed ones go to the single map.
								if (info.IsAssociation(AssociationRole.Supplier) && !propInfos.ContainsKey(info.Name) 
									&& !IsDomainObject(info.PropertyType)) 
								{
									propInfos.Add(info.Name, info);
								}
							}
						}

						typeMultipleAssociations.Add(interfaceType, propInfos);
					}
				}
			}
			return propInfos;
		}
		/// <summary>
		/// Retrieves map of single association properties with the name as key.
		/// </summary>
		/// <param name="interfaceType">NotNull interface type.</param>
		/// <returns>List of single association properties.</returns>
		private static IDictionary<string, PropertyInfo> GetSingleAssociations(Type interfaceType)
		{
			IDictionary<string, PropertyInfo> propInfos;
			if (!TryGetCached(typeSingleAssociations, interfaceType, out propInfos))
			{
				if (!interfaceType.IsInterface)
				{
					throw new ArgumentException("Not an interface.", "interfaceType");
				}
				if (!interfaceType.IsDomainObject())
				{
					throw new ArgumentException("Not a domain object.", "interfaceType");
				}

				lock (((ICollection)typeSingleAssociations).SyncRoot)
				{
					if (!typeSingleAssociations.TryGetValue(interfaceType, out propInfos))
					{
						propInfos = new Dictionary<string, PropertyInfo>();
						for (Type type = interfaceType; type != null; type = type.BaseType())
						{
							foreach (PropertyInfo info in type.GetProperties())
							{
								if (info.IsAssociation(AssociationRole.Supplier) && !propInfos.ContainsKey(info.Name)
									&& IsDomainObject(info.PropertyType))
								{
									propInfos.Add(info.Name, info);
								}
							}
						}

						typeSingleAssociations.Add(interfaceType, propInfos);
					}
				}
			}

			return propInfos;
		}
		/// <summary>
		/// Retrieves map of all interface properties with the name as key.
		/// </summary>
		/// <param name="interfaceType">NotNull interface type.</param>
		/// <returns>List of all properties.</returns>
		private static IDictionary<string, PropertyInfo> AllProperties(this Type interfaceType)
		{
			IDictionary<string, PropertyInfo> propInfos;
			if (!TryGetCached(typeAllProperties, interfaceType, out propInfos))
			{
				if (!interfaceType.IsInterface)
				{
					throw new ArgumentException("Not an interface.", "type");
				}
				if (!interfaceType.IsDomainObject())
				{
					throw new ArgumentException("Not a domain object interface.");
				}

				lock (((ICollection)typeAllProperties).SyncRoot)
				{
					if (!typeAllProperties.TryGetValue(interfaceType, out propInfos))
					{
						propInfos = new Dictionary<string, PropertyInfo>();
						for (Type type = interfaceType; type != null; type = type.BaseType())								  
						{
							foreach (PropertyInfo info in type.GetProperties())
							{
								// Every public property is kept, unfiltered, with the first one
								// found along the hierarchy winning on a name clash.
								if (!propInfos.ContainsKey(info.Name)) 
								{
									propInfos.Add(info.Name, info);
								}
							}
						}

						typeAllProperties.Add(interfaceType, propInfos);
					}
				}
			}
			return propInfos;
		}
		/// <summary>
		/// Returns the number of derived domain object interface. 
		/// </summary>
		/// <param name="interfaceType">NotNull domain object interface.</param>
		/// <returns>Count of derived objects.</returns>
		private static int GetInterfaceCount(Type interfaceType)
		{
			// This counts domain-object interfaces among all interfaces the type inherits, the
			// transitive set included.
			return interfaceType.GetInterfaces().Count(type => { return type.IsDomainObject(); });
		}
		/// <summary>
		/// Identifies whether the property is an attribute.
		/// </summary>
		/// <param name="property">NotNull property info.</param>
		/// <returns>If property is a plain readable and writable attribute, returns true; otherwise false.</returns>
		private static bool IsProperty(this PropertyInfo property)
		{
			return !property.IsDefined(typeof(CompositionAttribute), false) &&
				   !property.IsDefined(typeof(AssociationAttribute), false) &&
				   !property.IsDefined(typeof(SelectAttribute), false) &&
				   property.CanRead &&
				   property.CanWrite &&
				   !property.IsDefined(typeof(KeepImplementationAttribute), false);
		}
		#endregion
		#region Private Members
		/// <summary>
		/// These caches are keyed by interface type and never evicted, and each is written only
		/// while holding its own SyncRoot lock.
		/// </summary>
		private static Dictionary<Type, IDictionary<string, PropertyInfo>> typeSingleCompositions = new Dictionary<Type, IDictionary<string, PropertyInfo>>();
		private static Dictionary<Type, IDictionary<string, PropertyInfo>> typeMultipleCompositions = new Dictionary<Type, IDictionary<string, PropertyInfo>>();
		private static Dictionary<Type, IDictionary<string, PropertyInfo>> typeSingleAssociations = new Dictionary<Type, IDictionary<string, PropertyInfo>>();
		private static Dictionary<Type, IDictionary<string, PropertyInfo>> typeMultipleAssociations = new Dictionary<Type, IDictionary<string, PropertyInfo>>();
		private static Dictionary<Type, IDictionary<string, PropertyInfo>> typeProperties = new Dictionary<Type, IDictionary<string, PropertyInfo>>();
		private static Dictionary<Type, IDictionary<string, PropertyInfo>> typeAllProperties = new Dictionary<Type, IDictionary<string, PropertyInfo>>();
		private static Dictionary<Type, PropertyInfo> typeDefaultNameProperties = new Dictionary<Type, PropertyInfo>();
		private static Dictionary<Type, bool> domainObjectTypes = new Dictionary<Type, bool>();
		private static Dictionary<Type, Type> baseTypes = new Dictionary<Type, Type>();
		#endregion
	}
}
