using Syritia.Components;
using System;
using System.ComponentModel;
using System.Text;
using System.ComponentModel.Design;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;
using System.Resources;

namespace Syritia.Views.Design {
    #region Class GlobalizedObjectWrapper

    /// <summary>
    /// Wraps an instance of an object to provide the Globalized PropertyGrid.
    /// </summary>
    public class GlobalizedObjectWrapper : ICustomTypeDescriptor {
        #region Public Constant

        /// <summary>
        /// The name of the default resource for globalized strings.
        /// </summary>
        public const string DefaultResource = "Properties";

        #endregion Public Constant

        /// <summary>
        /// Null is allowed; every descriptor member then returns an empty collection, an empty
        /// string or null instead of querying TypeDescriptor.
        /// </summary>
        private object wrapped;
        /// <summary>
        /// Cache for the unfiltered, attribute-less property list; built on the first
        /// GetProperties() call and never rebuilt, so later changes to Category or
        /// SearchTranslations do not clear it.
        /// </summary>
        private PropertyDescriptorCollection globalizedProps;
        /// <summary>
        /// Null means no filter; any other value limits GetProperties to properties whose
        /// CategoryAttribute equals it.
        /// </summary>
        private string category;
        private ICommonResourceService2 commonResourceService;

        /// <summary>
        /// When false, the property wrappers return the base display info without caching, so
        /// turning it on later still translates.
        /// </summary>
        private bool searchTranslations = true;

        #region Constructors

        /// <summary>
        /// Creates an instance of GlobalizedObjectWrapper.
        /// </summary>
        public GlobalizedObjectWrapper(Object wrapped, ICommonResourceService2 commonResourceService) {
            this.wrapped = wrapped;
            this.commonResourceService = commonResourceService;
        }

        #endregion Constructors

        #region Public Members

        /// <summary>
        /// Wrapped object instance.
        /// </summary>
        public Object WrappedObject {
            get {
                return wrapped;
            }
        }

        /// <summary>
        /// To just show certain category
        /// </summary>
        public string Category {
            get {
                return category;
            }
            set {
                category = value;
            }
        }

        /// <summary>
        /// This member is useful for localization properties and property's display info like DisplayName, Description and CategoryName.
        /// </summary>
        public bool SearchTranslations {
            get {
                return searchTranslations;
            }
            set {
                searchTranslations = value;
            }
        }

        public ICommonResourceService2 CommonResourceService {
            get {
                return commonResourceService;
            }
        }

        /// <summary>
        /// Returns the class name.
        /// </summary>
        public string GetClassName() {
            if (wrapped == null) {
                return "";
            }
            return TypeDescriptor.GetClassName(wrapped);
        }

        /// <summary>
        /// Returns the attributes of the wrapped object.
        /// </summary>
        public AttributeCollection GetAttributes() {
            if (wrapped == null) {
                // An empty collection rather than null, so callers can enumerate without a null
                // check.
                return new AttributeCollection(null);
            }
            return TypeDescriptor.GetAttributes(wrapped);
        }

        public string GetComponentName() {
            if (wrapped == null) {
                return "";
            }
            return TypeDescriptor.GetComponentName(wrapped);
        }

        public TypeConverter GetConverter() {
            if (wrapped == null) {
                return new TypeConverter();
            }
            return TypeDescriptor.GetConverter(wrapped);
        }

        public EventDescriptor GetDefaultEvent() {
            if (wrapped == null) {
                return null;
            }
            return TypeDescriptor.GetDefaultEvent(wrapped);
        }

        public PropertyDescriptor GetDefaultProperty() {
            if (wrapped == null) {
                return null;
            }
            return TypeDescriptor.GetDefaultProperty(wrapped);
        }

        /// <summary>
        /// Returns the editor object.
        /// </summary>
        /// <param name="editorBaseType"></param>
        public object GetEditor(Type editorBaseType) {
            if (wrapped == null) {
                return null;
            }
            return TypeDescriptor.GetEditor(wrapped, editorBaseType);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes) {
            if (wrapped == null) {
                return new EventDescriptorCollection(null);
            }
            return TypeDescriptor.GetEvents(wrapped, attributes);
        }

        public EventDescriptorCollection GetEvents() {
            if (wrapped == null) {
                return new EventDescriptorCollection(null);
            }
            // Unlike the overload with attributes, this queries the wrapper itself rather than the
            // wrapped object.
            return TypeDescriptor.GetEvents(this, true);
        }

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes) {
            if (wrapped == null) {
                return new PropertyDescriptorCollection(null);
            }

            // Built from the raw Category value, so the filter compares against untranslated
            // category names, not the localized ones shown in the grid.
            Attribute catAttr = category == null ? null : GetCategoryAttribute();

            // This path is never cached; each call creates fresh wrappers, so their localized
            // strings are looked up again.
            PropertyDescriptorCollection originalProps = TypeDescriptor.GetProperties(wrapped, attributes);
            PropertyDescriptorCollection wrappedProps = new PropertyDescriptorCollection(null);

            foreach (PropertyDescriptor pd in originalProps) {
                // Contains compares attribute values, so a property matches only if its
                // CategoryAttribute has the same category string.
                if (catAttr == null || pd.Attributes.Contains(catAttr)) {
                    wrappedProps.Add(new GlobalizedPropertyWrapper(this, pd));
                }
            }
            return wrappedProps;
        }

        public PropertyDescriptorCollection GetProperties() {
            if (wrapped == null) {
                return new PropertyDescriptorCollection(null);
            }

            // Shortcut - if category is set, return the subset belonging to the category.
            if (category != null) {
                // The category filter replaces any caller attributes and skips the globalizedProps
                // cache.
                Attribute[] attrs = new Attribute[1] { GetCategoryAttribute() };
                return GetProperties(attrs);
            }

            if (globalizedProps == null) {
                PropertyDescriptorCollection props;
                // The false argument skips custom type descriptors on the wrapped object and reads
                // its properties from metadata.
                props = TypeDescriptor.GetProperties(wrapped, false);

                globalizedProps = new PropertyDescriptorCollection(null);
                foreach (PropertyDescriptor prop in props) {
                    globalizedProps.Add(new GlobalizedPropertyWrapper(this, prop));
                }
            }
            return globalizedProps;
        }

        public object GetPropertyOwner(PropertyDescriptor pd) {
            // The grid passes this owner back to GetValue and SetValue, so they receive the
            // wrapped object, not this wrapper.
            return wrapped;
        }
        #endregion Public Members

        #region Helpers

        private Attribute GetCategoryAttribute() {
            return new CategoryAttribute(category);
        }

        #endregion Helpers

    }
    #endregion Class GlobalizedObjectWrapper

    #region Class GlobalizedPropertyWrapper

    /// <summary>
    /// Wraps a PropertyDescriptor to provide the globalized View.
    /// </summary>
    public class GlobalizedPropertyWrapper : PropertyDescriptor {
        #region Private fields

        private GlobalizedObjectWrapper parent;

        private PropertyDescriptor basePropertyDescriptor;
        private string localizedName;
        private string localizedDescription;
        private string localizedCategoryName;

        #endregion Private fields

        #region Constructor

        /// <summary>
        /// Creates an instance of GlobalizedPropertyDescriptor
        /// </summary>
        public GlobalizedPropertyWrapper(GlobalizedObjectWrapper parent, PropertyDescriptor basePropertyDescriptor)
            : base(basePropertyDescriptor) {
            // Passing the base descriptor to the base constructor copies its name and attributes,
            // which base.Category and the other fallbacks use.
            this.parent = parent;
            this.basePropertyDescriptor = basePropertyDescriptor;
        }

        #endregion Constructor

        #region Public Members

        /// <summary>
        /// Returns true if the value of the Component can be reset.
        /// </summary>
        /// <param name="component">The component which might be a GlobalizedObjectWrapper.</param>
        public override bool CanResetValue(object component) {
            // A grid may pass either the wrapper or the wrapped object; unwrapping first lets the
            // base descriptor always see the real instance.
            if (component is GlobalizedObjectWrapper) {
                component = ((GlobalizedObjectWrapper)component).WrappedObject;
            }
            return basePropertyDescriptor.CanResetValue(component);
        }

        public override Type ComponentType {
            get {
                return basePropertyDescriptor.ComponentType;
            }
        }

        /// <summary>
        /// Returns the Category name of the current Property.
        /// </summary>
        public override string Category {
            get {
                if (localizedCategoryName == null) {
                    if (!parent.SearchTranslations) {
                        return base.Category; // still not returning globalized.
                    }
                    // Cached after the first lookup; the result is never null, because the
                    // fallback value is passed as the default.
                    localizedCategoryName = GetLocalizedString("Category", basePropertyDescriptor.Category);
                }
                return localizedCategoryName;
            }
        }

        /// <summary>
        /// Returns the localized name of the current Property.
        /// </summary>
        public override string DisplayName {
            get {
                if (localizedName == null) {
                    if (!parent.SearchTranslations) {
                        return base.DisplayName; // still not returning globalized.
                    }
                    localizedName = GetLocalizedString("DisplayName", basePropertyDescriptor.DisplayName);
                }
                return localizedName;
            }
        }

        /// <summary>
        /// Returns the localized description of the current Property.
        /// </summary>
        public override string Description {
            get {
                if (localizedDescription == null) {
                    if (!parent.SearchTranslations) {
                        return base.Description; // still not returning globalized.
                    }
                    localizedDescription = GetLocalizedString("Description", basePropertyDescriptor.Description);
                }
                return localizedDescription;
            }
        }

        /// <summary>
        /// Returns true if the Property is Readonly.
        /// </summary>
        public override bool IsReadOnly {
            get {
                return basePropertyDescriptor.IsReadOnly;
            }
        }

        /// <summary>
        /// Returs the Current Property Name.
        /// </summary>
        public override string Name {
            get {
                return basePropertyDescriptor.Name;
            }
        }

        /// <summary>
        /// Returns the type of the current Property.
        /// </summary>
        public override Type PropertyType {
            get {
                return basePropertyDescriptor.PropertyType;
            }
        }

        /// <summary>
        /// Get the GlobalizedObjectWrapper parent.
        /// </summary>
        protected GlobalizedObjectWrapper Parent {
            get {
                return parent;
            }
        }

        /// <summary>
        /// Get value of the Component instance.
        /// </summary>
        /// <param name="component">The Component which might be a GlobalizedObjectWrapper.</param>
        public override object GetValue(object component) {
            if (component is GlobalizedObjectWrapper) {
                component = ((GlobalizedObjectWrapper)component).WrappedObject;
            }
            return basePropertyDescriptor.GetValue(component);
        }

        /// <summary>
        /// Resets the value of the Component.
        /// </summary>
        /// <param name="component">The Component which might be a GlobalizedObjectWrapper.</param>
        public override void ResetValue(object component) {
            if (component is GlobalizedObjectWrapper) {
                component = ((GlobalizedObjectWrapper)component).WrappedObject;
            }
            basePropertyDescriptor.ResetValue(component);
        }

        /// <summary>
        /// Returns true if it needs to Persist the Value of the Component.
        /// </summary>
        /// <param name="component">The Component which might be a GlobalizedObjectWrapper.</param>
        public override bool ShouldSerializeValue(object component) {
            if (component is GlobalizedObjectWrapper) {
                component = ((GlobalizedObjectWrapper)component).WrappedObject;
            }
            return basePropertyDescriptor.ShouldSerializeValue(component);
        }

        // <summary>
        /// Sets the value of the Component.
        /// </summary>
        /// <param name="component">The Component which might be a GlobalizedObjectWrapper.</param>
        /// <param name="value">Value to be assigned.</param>
        public override void SetValue(object component, object value) {
            if (component is GlobalizedObjectWrapper) {
                component = ((GlobalizedObjectWrapper)component).WrappedObject;
            }
            basePropertyDescriptor.SetValue(component, value);
        }
        #endregion Public Members

        #region Overrides

        /// <summary>
        /// Returns the Currently associate editor Type for this Property.
        /// </summary>
        /// <param name="editorBaseType">Editor's base type.</param>
        public override object GetEditor(Type editorBaseType) {
            // Editor lookup uses the attributes copied from the base descriptor at construction.
            return base.GetEditor(editorBaseType);
        }

        #endregion Overrides

        #region Helpers

        private void PropertyInfo(out string namespaceName, out string className) {
            Type type = parent.WrappedObject.GetType();
            // Looked up on the runtime type by name, so the key uses the declaring class, which
            // may be a base class of the wrapped object. GetProperty throws
            // AmbiguousMatchException if the name is hidden with new in a derived class.
            PropertyInfo info = type.GetProperty(basePropertyDescriptor.Name);
            if (info != null) {
                className = info.DeclaringType.Name;
                namespaceName = info.DeclaringType.Namespace;
            }
            else {
                // Properties with no CLR property, such as ones a type descriptor adds, produce
                // null parts; the keys then start with "." or "..".
                namespaceName = null;
                className = null;
            }
        }

        // we use the declaring class and property name for getting Category, DisplayName, and Description.
        private string GetLocalizedString(string meta, string value) {
            ICommonResourceService2 resourceService = parent.CommonResourceService;

            string namespaceName;
            string className;
            PropertyInfo(out namespaceName, out className);

            // Example: property Speed declared on Ns.Robot with meta "DisplayName" gives
            // "Robot.Speed_DisplayName", tried first as "Ns.Robot.Speed_DisplayName".
            string fullname = className + "." + basePropertyDescriptor.Name + "_" + meta;

            // An empty default makes a missing namespace-qualified key fall through to the shorter
            // key.
            string localizedString = resourceService.GetString(namespaceName + "." + fullname, string.Empty, System.Globalization.CultureInfo.CurrentUICulture);
            if (!string.IsNullOrEmpty(localizedString)) {
                return localizedString;
            }
            // The untranslated value is the final fallback, so a property with no resource entry
            // keeps its original text.
            return resourceService.GetString(fullname, value, System.Globalization.CultureInfo.CurrentUICulture);
        }
        #endregion Helpers

    }

    #endregion Class GlobalizedPropertyWrapper
}
