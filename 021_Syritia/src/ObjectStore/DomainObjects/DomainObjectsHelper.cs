using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using Syritia.ObjectStore;

namespace Syritia.ObjectStore.DomainObjects
{
   /// <summary>
   /// Every member only checks its arguments and forwards to the extension methods, so the two
   /// always give the same answers.
   /// </summary>
   [Obsolete ("Instead, use extension methods defined in 'Syritia.Objectstore.ObjectStoreExtensions'.")]
   public static class DomainObjectsHelper
   {
      #region Properties
      /// <summary>
      /// Until this is set, GetResourceImage returns null and the GetResourceString overloads fail
      /// on the null service.
      /// </summary>
      public static Syritia.Components.ICommonResourceService2 CommonResourceService
      {
         get { return commonResourceService; }
         set { commonResourceService = value; }
      }
      #endregion Properties
      #region Methods
      #region Public methods
      /// <summary>
      /// Tries load a bitmap or icon resource of a specified name located for a specified type.
      /// </summary>
      /// <param name="type"></param>
      /// <param name="name"></param>
      /// <returns>Returns the resource or null if the resource couldn't be found.</returns>
      public static object GetResourceImage (this Type type, string name)
      {
         if (commonResourceService == null)
            return null;

         Image image;
         Icon icon;
         if (type != null)
         {
            // Example: name "Open" on a type from assembly "Foo" is looked up first as "Open@Foo",
            // then as plain "Open".
            string resourceName = name + "@" + type.Assembly.GetName().Name;
            // Within each name an image is preferred over an icon; the assembly-qualified name is
            // tried before the plain one.
            image = commonResourceService.GetImage(resourceName, System.Globalization.CultureInfo.CurrentUICulture);
            if (image != null)
               return image;

            icon = commonResourceService.GetIcon(resourceName, System.Globalization.CultureInfo.CurrentUICulture);
            if (icon != null)
               return icon;
         }

         image = commonResourceService.GetImage (name, System.Globalization.CultureInfo.CurrentUICulture);
         if (image != null)
            return image;

         icon = commonResourceService.GetIcon (name, System.Globalization.CultureInfo.CurrentUICulture);
         // Null when neither an image nor an icon is found under either name.
         return icon;
      }

      /// <summary>
      /// Loads a string resource of a specified name.
      /// </summary>
      /// <param name="name"></param>
      /// <returns>Returns the resource. Throws an ResourceNotFoundException if no resource of the specified name exists.</returns>
      public static string GetResourceString (string name)
      {
         // Unlike GetResourceImage, this has no null check on the service.
         return commonResourceService.GetString (name, System.Globalization.CultureInfo.CurrentUICulture);
      }

      /// <summary>
      /// Tries load a string resource of a specified name.
      /// </summary>
      /// <param name="name"></param>
      /// <param name="type"></param>
      /// <returns>Returns the resource. If not found, returns GetResourceString(name).</returns>
      public static string GetResourceString (Type type, string name)
      {
         if (type != null)
         {
            string resourceName = name + "@" + type.Assembly.GetName().Name;
            // The false argument asks for a lookup without the not-found behaviour of the plain
            // overload, so a miss yields null and falls through to the plain name.
            string result = commonResourceService.GetString (resourceName, false, System.Globalization.CultureInfo.CurrentUICulture);
            if (result != null)
               return result;
         }

         // A miss here follows the service's own not-found behaviour, which the summary describes
         // as a ResourceNotFoundException.
         return commonResourceService.GetString (name, System.Globalization.CultureInfo.CurrentUICulture);
      }


      /// <summary>
      /// Gets the base type of an object type.
      /// </summary>
      /// <param name="type"></param>
      /// <returns></returns>
      public static Type GetBaseType(Type type)
      {
				if (type == null) throw new ArgumentNullException("type");

         return ObjectStoreExtensions.BaseType(type);
      }

      /// <summary>
      /// Determines, whether type is a subinterface of a specified interface type.
      /// </summary>
      /// <param name="type"></param>
      /// <param name="baseType"></param>
      /// <returns></returns>
      public static bool IsSubinterfaceOf(Type type, Type baseType)
      {
				if (type == null) throw new ArgumentNullException("type");
				return type.IsSubinterfaceOf(baseType);
      }

      /// <summary>
      /// Gets the property info of the named property of the object type.
      /// </summary>
      /// <param name="obj"></param>
      /// <param name="propertyName"></param>
      /// <returns></returns>
      public static PropertyInfo GetProperty (IDomainObject obj, string propertyName)
      {
         if (obj == null) throw new ArgumentNullException("obj");

         return obj.InterfaceType.Property(propertyName);
      }

      /// <summary>
      /// Gets the property info of the named property of a domain object interface type.
      /// </summary>
      /// <param name="interfaceType"></param>
      /// <param name="propertyName"></param>
      /// <returns></returns>
      public static PropertyInfo GetProperty (Type interfaceType, string propertyName)
      {
			if (interfaceType == null) throw new ArgumentNullException("interfaceType");
			return interfaceType.Property(propertyName);
      }

      /// <summary>
      /// Determines, whether a type is derived from IDomainObject.
      /// </summary>
      /// <param name="type">The type whose base types to check.</param>
      /// <returns>Returns a value indicating whether type is derived from IDomainObject.</returns>
      public static bool IsDomainObjectType (Type type)
      {
         if (type == null) throw new ArgumentNullException("type");
			return type.IsDomainObject();
      }

      /// <summary>
      /// Determines, whether a property is decorated with the CompositionAttribute.
      /// </summary>
      /// <param name="pi">The CLR property whose attributes will be tested.</param>
      /// <returns>Returns a value indicating whether the property is declared to be a composition.</returns>
      public static bool IsComposition(MemberInfo pi)
      {
         if (pi == null) throw new ArgumentNullException("pi");
			return pi.IsComposition();
      }

      /// <summary>
      /// Determines, whether a property is decorated with the CompositionAttribute and has a certain role.
      /// </summary>
      /// <param name="pi">The CLR property whose custom attributes to test.</param>
      /// <param name="role">The role that must be defined for <i>pi</i> to return <b>true</b>.</param>
      /// <returns>Returns a value indicating whether the property is declared to be a composition with the specified role.</returns>
      public static bool IsComposition(MemberInfo pi, CompositionRole role)
      {
         if (pi == null) throw new ArgumentNullException("pi");
			return pi.IsComposition(role);
      }

      /// <summary>
      /// Determines, whether a property is decorated with the AssociationAttribute.
      /// </summary>
      /// <param name="pi">The CLR property whose custom attributes to test.</param>
      /// <returns>Returns true, if the property is declared to be an association.</returns>
      public static bool IsAssociation(MemberInfo pi)
      {
         if (pi == null) throw new ArgumentNullException("pi");
			return pi.IsAssociation();
      }

      /// <summary>
      /// Determines, whether a property is decorated with the AssociationAttribute and has a certain role.
      /// </summary>
      /// <param name="pi">The CLR property whose custom attributes to test.</param>
      /// <param name="role">The role that must be defined for <i>pi</i> to return <b>true</b>.</param>
      /// <returns>Returns true, if the property is an association with the specified role.</returns>
      public static bool IsAssociation(MemberInfo pi, AssociationRole role)
      {
         if (pi == null) throw new ArgumentNullException("pi");
			return pi.IsAssociation(role);
      }

      /// <summary>
      /// Determines, whether a property is declared as a selection reference.
      /// </summary>
      /// <param name="pi">The type information of the property to check.</param>
      /// <returns>Returns a value indicating whether the property is declared to be a selection.</returns>
      /// <remarks>Deprecated.</remarks>
      public static bool IsSelection(MemberInfo pi)
      {
         if (pi == null) throw new ArgumentNullException("pi");
			// Checks only attributes declared directly on the member, because inherit is false.
			return pi.IsDefined(typeof(SelectAttribute), false);
      }

      /// <summary>
      /// Determines, whether a property is declared as localizable.
      /// </summary>
      /// <param name="property">The type information of the property in question.</param>
      /// <returns>Returns a value indicating whether the property value is localizable.</returns>
      public static bool IsLocalizable (MemberInfo property)
      {
         if (property == null) throw new ArgumentNullException("property");
         return property.IsLocalizable();
      }

      /// <summary>
      /// Determines, whether a property is static, i.e. whether the compiler creates
      /// a virtual method called "get_propertyName" (and "set_propertyName") in the interface.
      /// </summary>
      /// <param name="property">The type information of the property in question.</param>
      /// <returns>Returns a value indicating whether the compiler creates accessor methods named "get_xxx"
      /// and "set_xxx" at compile time.</returns>
      public static bool IsStatic (MemberInfo property)
      {
         if (property == null) throw new ArgumentNullException("property");
         return property.IsStatic();
      }

      /// <summary>
      /// Determines, whether a property is declared as a data reference.
      /// </summary>
      /// <param name="pi">The type information of the property to check.</param>
      /// <returns>Returns a value indicating whether the property is declared to be a data property.</returns>
      public static bool IsDataProperty (PropertyInfo pi)
      {
         if (pi == null) throw new ArgumentNullException("pi");
         // A data property is a read-write property that is not a composition, association or
         // selection and has no KeepImplementationAttribute.
         return
            ! ( DomainObjectsHelper.IsComposition (pi) ||
            DomainObjectsHelper.IsAssociation (pi) ||
            DomainObjectsHelper.IsSelection (pi) ) &&
            pi.CanRead && pi.CanWrite &&
            GetAttribute<KeepImplementationAttribute>(pi) == null;
      }

      /// <summary>
      /// Gets the specified attribute information attached to a member.
      /// </summary>
      /// <typeparam name="T">The attribute type.</typeparam>
      /// <param name="pi">The member information.</param>
      /// <returns>Returns the attribute.</returns>
      public static T GetAttribute<T> (MemberInfo pi) where T: Attribute
      {
         if (pi == null) throw new ArgumentNullException("pi");
         return pi.Attribute<T>();
      }

      /// <summary>
      /// Gets the info of all properties of an object type.
      /// </summary>
      /// <param name="obj"></param>
      /// <returns></returns>
      public static PropertyInfo[] GetDataProperties (IDomainObject obj)
      {
			if (obj == null) throw new ArgumentNullException("obj");

         return obj.InterfaceType.Properties().ToArray();
      }

      /// <summary>
      /// Gets the info of all properties of an interface type.
      /// </summary>
      /// <param name="type"></param>
      /// <returns></returns>
      public static PropertyInfo[] GetDataProperties (Type type)
      {
         if (type == null) throw new ArgumentNullException("type");
         return type.Properties().ToArray();
      }
		
      /// <summary>
      /// Gets the info of all properties of an interface type.
      /// </summary>
      /// <param name="baseType"></param>
      /// <param name="type"></param>
      /// <returns></returns>
      public static PropertyInfo[] GetDataProperties (Type type, Type baseType)
      {
         if (type == null) throw new ArgumentNullException("type");
         // baseType is not used; the result is the same as the single-argument overload.
         return type.Properties().ToArray();
      }

      /// <summary>
      /// Gets the root of the object store containing the specified object.
      /// </summary>
      /// <param name="obj"></param>
      /// <returns></returns>
      public static IDomainRoot GetRoot(IDomainObject obj)
      {
         if (obj == null) throw new ArgumentNullException("obj");
			return obj.Root();
      }

      /// <summary>
      /// Gets a value indicating whether the specified type is abstract.
      /// </summary>
      /// <param name="type"></param>
      /// <returns></returns>
      public static bool IsAbstract(Type type)
      {
         if (type == null) throw new ArgumentNullException("type");
         return ObjectStoreExtensions.IsAbstract(type);
      }

      /// <summary>
      /// Gets the complete LDAP-like path of the object.
      /// </summary>
      /// <param name="obj"></param>
      /// <returns>Returns the object's absolute path.</returns>
      public static string GetAbsolutePath(IDomainObject obj)
      {
         if (obj == null) throw new ArgumentNullException("obj");
         return obj.AbsolutePath();
      }

      /// <summary>
      /// Gets the IDomainObjectList-based property value of a domain object.
      /// </summary>
      /// <param name="obj"></param>
      /// <param name="listName"></param>
      /// <returns></returns>
      public static IDomainObjectList GetDomainObjectList (IDomainObject obj, string listName)
      {
         if (obj == null) throw new ArgumentNullException("obj");
         // Throws a NullReferenceException when the property is not found; returns null when the
         // value is not an IDomainObjectList.
         return GetProperty(obj.InterfaceType, listName).GetValue (obj, null) as IDomainObjectList;
      }

      /// <summary>
      /// Gets the parent property of a child object.
      /// </summary>
      /// <param name="child">The child object holding a reference to its parent.</param>
      /// <returns>Returns the parent property of a child object or null.</returns>
      public static PropertyInfo GetParentProperty (IDomainObject child)
      {
         if (child == null) throw new ArgumentNullException("child");
         return child.ParentProperty();
      }

      /// <summary>
      /// Gets all single children compositions.
      /// </summary>
      /// <param name="obj">The object whose compositions are to be determined.</param>
      /// <returns>Returns the list of compositions of a specified object that contain a
      /// single child object.</returns>
      public static PropertyInfo[] GetSingleCompositions (IDomainObject obj)
      {
         if (obj == null) throw new ArgumentNullException("obj");
         return GetSingleCompositions(obj.InterfaceType);
      }

      /// <summary>
      /// Gets all single children compositions.
      /// </summary>
      /// <param name="interfaceType">The interface type of the object whose compositions are to be determined.</param>
      /// <returns>Returns the list of compositions of a specified interface type that contain a
      /// single child object.</returns>
      public static PropertyInfo[] GetSingleCompositions (Type interfaceType)
      {
         if (interfaceType == null) throw new ArgumentNullException("interfaceType");
         return interfaceType.SingleCompositions().ToArray();
      }

      /// <summary>
      /// Gets all multiple children compositions.
      /// </summary>
      /// <param name="obj">The object whose compositions are to be determined.</param>
      /// <returns>Returns the list of compositions of a specified object that contain a
      /// multiple child object.</returns>
      public static PropertyInfo[] GetMultipleCompositions (IDomainObject obj)
      {
         if (obj == null) throw new ArgumentNullException("obj");
         return GetMultipleCompositions(obj.InterfaceType);
      }

      /// <summary>
      /// Gets all multiple children compositions.
      /// </summary>
      /// <param name="interfaceType">The interface type of the object whose compositions are to be determined.</param>
      /// <returns>Returns the list of compositions of a specified interface type that contain a
      /// multiple child object.</returns>
      public static PropertyInfo[] GetMultipleCompositions (Type interfaceType)
      {
         if (interfaceType == null) throw new ArgumentNullException("interfaceType");
         return interfaceType.MultipleCompositions().ToArray();
      }

      /// <summary>
      /// Gets all single children associations.
      /// </summary>
      /// <param name="obj">The object whose compositions are to be determined.</param>
      /// <returns>Returns the list of compositions of a specified object that contain a
      /// single child object.</returns>
      public static PropertyInfo[] GetSingleAssociations (IDomainObject obj)
      {
         if (obj == null) throw new ArgumentNullException("obj");
         return GetSingleAssociations(obj.InterfaceType);
      }

      /// <summary>
      /// Gets all single children associations.
      /// </summary>
      /// <param name="interfaceType">The interface type of the object whose compositions are to be determined.</param>
      /// <returns>Returns the list of associations of a specified interface type that contain a
      /// single associated object.</returns>
      public static PropertyInfo[] GetSingleAssociations (Type interfaceType)
      {
         if (interfaceType == null) throw new ArgumentNullException("interfaceType");
         return interfaceType.SingleAssociations().ToArray();
      }

      /// <summary>
      /// Gets all multiple children associations.
      /// </summary>
      /// <param name="obj">The object whose compositions are to be determined.</param>
      /// <returns>Returns the list of associations of a specified object that contain a
      /// multiple associated object.</returns>
      public static PropertyInfo[] GetMultipleAssociations (IDomainObject obj)
      {
         if (obj == null) throw new ArgumentNullException("obj");
         return GetMultipleAssociations(obj.InterfaceType);
      }

      /// <summary>
      /// Gets all multiple children associations.
      /// </summary>
      /// <param name="interfaceType">The interface type of the object whose compositions are to be determined.</param>
      /// <returns>Returns the list of associations of a specified interface type that contain a
      /// multiple associated object.</returns>
      public static PropertyInfo[] GetMultipleAssociations (Type interfaceType)
      {
         if (interfaceType == null) throw new ArgumentNullException("interfaceType");
         return interfaceType.MultipleAssociations().ToArray();
      }

      /// <summary>
      /// Gets the value of a property.
      /// </summary>
      /// <typeparam name="T"></typeparam>
      /// <param name="obj"></param>
      /// <param name="propertyName"></param>
      /// <returns></returns>
      public static T GetPropertyValue<T> (IDomainObject obj, string propertyName)
      {
         if (obj == null) throw new ArgumentNullException("obj");
         PropertyInfo pi = obj.InterfaceType.Property(propertyName);
         if (pi == null)
            throw new ArgumentException("Property not found.", propertyName);

         object value = pi.GetValue (obj, null);
         // A null value becomes default(T), for example 0 for int; a non-null value of another
         // type throws InvalidCastException.
         return value != null ? (T)value : default(T);
      }

      /// <summary>
      /// Gets the value of a property.
      /// </summary>
      /// <param name="obj"></param>
      /// <param name="propertyName"></param>
      /// <returns></returns>
      public static object GetPropertyValue (IDomainObject obj, string propertyName)
      {
         if (obj == null) throw new ArgumentNullException("obj");
         PropertyInfo pi = obj.InterfaceType.Property(propertyName);
         if (pi == null)
            throw new ArgumentException("Property not found.", propertyName);

         return pi.GetValue(obj, null);
      }

      /// <summary>
      /// Gets the object attached to a composition.
      /// </summary>
      /// <param name="obj">The parent object.</param>
      /// <param name="compositionName">The name of the composition that holds the child.</param>
      /// <returns></returns>
      public static IDomainObject GetChild (IDomainObject obj, string compositionName)
      {
         if (obj == null) throw new ArgumentNullException("obj");
         PropertyInfo pi = obj.InterfaceType.CompositionProperty (compositionName);
         if (pi == null)
            throw new ArgumentException("Property not found.", compositionName);

         // Repeats the composition check after CompositionProperty, so a property that is not a
         // composition is rejected with an ArgumentException.
         if (! DomainObjectsHelper.IsComposition (pi))
            throw new ArgumentException("Property is not a composition.", compositionName);

         return (IDomainObject)pi.GetValue (obj, null);
      }

      /// <summary>
      /// Gets the objects attached to a multiple composition.
      /// </summary>
      /// <param name="obj">The parent object.</param>
      /// <param name="compositionName">The name of the composition.</param>
      /// <returns>Returns an IDomainObjectList holding all child objects.</returns>
      public static IList GetChildren (IDomainObject obj, string compositionName)
      {
         if (obj == null) throw new ArgumentNullException("obj");
         PropertyInfo pi = obj.InterfaceType.CompositionProperty(compositionName);
         if (pi == null)
            throw new ArgumentException("Property not found.", compositionName);

         if (! DomainObjectsHelper.IsComposition (pi))
            throw new ArgumentException("Property is not a composition.", compositionName);

         return (IList)pi.GetValue (obj, null);
      }

      /// <summary>
      /// Gets an associated object attached to an association.
      /// </summary>
      /// <param name="obj">The consumer of the association.</param>
      /// <param name="associationName">The name of the association property that holds the supplier.</param>
      /// <returns>Returns the supplier associated with the consumer.</returns>
      public static IDomainObject GetSupplier (IDomainObject obj, string associationName)
      {
         if (obj == null) throw new ArgumentNullException("obj");
         PropertyInfo pi = obj.InterfaceType.AssociationProperty(associationName);
         if (pi == null)
            throw new ArgumentException("Property not found.", associationName);

			// Only properties whose role is Supplier are accepted; other associations count as not
			// an association.
			if (! DomainObjectsHelper.IsAssociation (pi, AssociationRole.Supplier))
            throw new ArgumentException("Property is not an association.", associationName);

         return (IDomainObject)pi.GetValue (obj, null);
      }

      /// <summary>
      /// Gets the objects attached to a multiple association.
      /// </summary>
      /// <param name="obj">The consumer of the association(s).</param>
      /// <param name="associationName">The name of the association property.</param>
      /// <returns>Returns an IDomainObjectList holding all supplier objects.</returns>
      public static IList GetSuppliers (IDomainObject obj, string associationName)
      {
         if (obj == null) throw new ArgumentNullException("obj");
         PropertyInfo pi = obj.InterfaceType.AssociationProperty(associationName);
         if (pi == null)
            throw new ArgumentException("Property not found.", associationName);

         // Same supplier-role check as GetSupplier, here for list-valued associations.
         if (! DomainObjectsHelper.IsAssociation (pi, AssociationRole.Supplier))
            throw new ArgumentException("Property is not a composition.", associationName);

         return (IList)pi.GetValue (obj, null);
      }
      #endregion Public methods
      #endregion Methods
      #region Fields
      private static Syritia.Components.ICommonResourceService2 commonResourceService;
      /// <summary>Cached type infos of object types.</summary>
      static Dictionary<Type, Type> baseTypes = new Dictionary<Type, Type> ();
      #endregion Fields
   }
}
