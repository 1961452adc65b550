/*
 * Converts AutomationObject references to and from their absolute path strings for property
 * editing. A null reference shows as "(none)". A typed string is parsed as an object path and
 * looked up in the object store of the instance being edited. Anything that cannot be resolved
 * this way goes to the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Syritia.Internal.ObjectStore.Common;

namespace Syritia.Internal.ObjectStore.Model.Design {
	public class ObjectReferenceConverter : TypeConverter {
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
			if (destinationType == typeof(string)) {
				return true;
			}
			return base.CanConvertTo(context, destinationType);
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
			if (sourceType == typeof(string)) {
				return true;
			}
			return base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
			if (value == null) {
				if (destinationType == typeof(string)) {
					// Only string has a display form for null; any other destination type gets
					// null back.
					return "(none)";
				}
				else {
					return null;
				}
			}
			AutomationObject automationObject = value as AutomationObject;
			if (automationObject == null) {
				throw new ArgumentException("Must be of type AutomationObject.", "value");
			}
			if (destinationType != typeof(string)) {
				throw new ArgumentException("Must be of type System.String.", "destinationType");
			}
			// The absolute path is used so the text names the object independently of where it is
			// shown.
			return ObjectPath.ToString(automationObject.GetAbsolutePath());
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
			if (context == null) {
				throw new ArgumentNullException("context");
			}
			string strValue = value as string;
			// Empty strings and non-string values skip the lookup and go straight to the base
			// conversion.
			if (strValue != null && strValue.Length > 0) {
				// The path is resolved in the store that owns the edited instance, so the same
				// text can name different objects in different stores.
				AutomationObject sourceObject = context.Instance as AutomationObject;
				if (sourceObject != null) {
					AutomationObject automationObject = sourceObject.ObjectStore.ObjectManager.GetObject(ObjectPath.Parse(strValue));
					if (automationObject != null) {
						return automationObject;
					}
				}
			}
			return base.ConvertFrom(context, culture, value);
		}
	}
}
