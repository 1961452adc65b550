/*
 * Three TypeConverters let System.ComponentModel type-descriptor consumers show ModuleType values
 * as text, and two of them also turn text back into a ModuleType. Parsing needs a non-null
 * context: the ObjectStore is read from the AutomationObject in context.Instance, and the string
 * is resolved through ModuleType.GetModuleType against that store. The converters differ in their
 * display text. BaseTypeConverter shows Name, SupplierConverter shows SimpleName, and
 * ModuleTypeConverter shows a composite string and does not override parsing.
 */
using System;

using System.ComponentModel;
using System.ComponentModel.Design;
using Syritia.Internal.ObjectStore.Model;
using System.Globalization;

namespace Syritia.Internal.ObjectStore.Model.Design {
    /// <summary>
    /// Round-trips a ModuleType through text: it parses a string into a ModuleType and displays the
    /// ModuleType's Name. Any other source type, destination type or value is left to the
    /// TypeConverter base behaviour.
    /// </summary>
    public class BaseTypeConverter : TypeConverter {

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
            if (sourceType == typeof(String)) {
                return true;
            } else {
                return base.CanConvertFrom(context, sourceType);
            }
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
            if (destinationType == typeof(String)) {
                return true;
            } else {
                return base.CanConvertTo(context, destinationType);
            }
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
            // The context is required because the store that owns module types can only be reached
            // through context.Instance.
            if (context == null) {
                throw new ArgumentNullException("context");
            }
            String str = value as String;
            if (str != null) {
                // The instance being edited must be an AutomationObject, and its ObjectStore
                // scopes the lookup. The same string can therefore resolve differently for objects
                // in different stores.
                ObjectStore store = (context.Instance as AutomationObject).ObjectStore;
                return ModuleType.GetModuleType(store, str);
            } else {
                // Non-string values go to the base ConvertFrom, which throws NotSupportedException
                // for types it cannot handle.
                return base.ConvertFrom(context, culture, value);
            }
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) {
            ModuleType moduleType = value as ModuleType;
            // A ModuleType is rendered as its Name only when the destination is String. Other
            // values, including null, fall through to the base class.
            if (moduleType != null && destinationType == typeof(String)) {
                return moduleType.Name;
            } else {
                return base.ConvertTo(context, culture, value, destinationType);
            }
        }

    }

    /// <summary>
    /// Display-only converter for ModuleType. It does not override CanConvertFrom or ConvertFrom,
    /// so parsing text is left to the base class.
    /// </summary>
    public class ModuleTypeConverter : TypeConverter {

        #region TypeConverter Overrides

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
            if (destinationType == typeof(String)) {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
            // A null value displays as "(none)" when the destination is String, and yields null
            // for any other destination.
            if (value == null) {
                if (destinationType == typeof(String)) {
                    return "(none)";
                } else {
                    return null;
                }
            }
            ModuleType moduleType = value as ModuleType;
            // Unlike the other converters, this one throws ArgumentException for a non-ModuleType
            // value or a non-String destination instead of deferring to the base class.
            if (moduleType == null) {
                throw new ArgumentException("Must be of type ModuleType.", "value");
            }
            if (destinationType != typeof(String)) {
                throw new ArgumentException("Must be of type System.String.", "destinationType");
            }
            // Example: SimpleName "Core", Version 2 and catalog "Main" produce "Core, Version=2,
            // Catalog=Main". InvariantCulture keeps the version text independent of the caller's
            // culture.
            return String.Format(CultureInfo.InvariantCulture, "{0}, Version={1}, Catalog={2}", moduleType.SimpleName, moduleType.Version, moduleType.SourceCatalogName);
        }

        #endregion

    }

    /// <summary>
    /// Parses text exactly like BaseTypeConverter, through the owning store's GetModuleType. It
    /// displays SimpleName instead of Name.
    /// </summary>
    public class SupplierConverter : TypeConverter  {

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
            if (sourceType == typeof(String)) {
                return true;
            } else {
                return base.CanConvertFrom(context, sourceType);
            }
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
            if (destinationType == typeof(String)) {
                return true;
            } else {
                return base.CanConvertTo(context, destinationType);
            }
        }

        /// <summary>
        /// Like BaseTypeConverter.ConvertFrom, this throws on a null context. It also requires
        /// context.Instance to be an AutomationObject.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
            if (context == null) {
                throw new ArgumentNullException("context");
            }
            String str = value as String;
            if (str != null) {
                ObjectStore store = (context.Instance as AutomationObject).ObjectStore;
                return ModuleType.GetModuleType(store, str);
            } else {
                return base.ConvertFrom(context, culture, value);
            }
        }


        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) {
            // Only a ModuleType bound for String is handled here. A null value, another value type
            // or another destination goes to the base ConvertTo.
            if (destinationType == typeof(String)) {
                ModuleType moduleType = value as ModuleType;
                if (moduleType != null) {
                    return moduleType.SimpleName;
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

    }

}
