/*
 * Converts values to and from strings only, leaving the actual text format to subclasses. The
 * CanConvert overrides answer true only for typeof(string). ConvertTo and ConvertFrom check the
 * requested type and pass the work to two abstract hooks. The ITypeDescriptorContext is passed on
 * to those hooks as an IServiceProvider, which it derives from. The culture argument is ignored.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Syritia.Devices
{
    public abstract class BaseTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            bool result = false;
            if (sourceType == typeof(string))
                result = true;
            return result;
        }
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            bool result = false;
            if (destinationType == typeof(string))
                result = true;
            return result;
        }
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == null)
                throw new ArgumentNullException("destinationType");

            object result = null;

            // Any destination type other than string throws NotSupportedException naming this
            // converter and the requested type; it does not fall back to the base TypeConverter
            // behavior.
            if (destinationType == typeof(string))
                result = ConvertToStringCore(context, value);
            else
                throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture,
                    "{0} cannot convert to {1}.", GetType().Name, destinationType.FullName));
            return result;
        }
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            object result = null;
            // Only string values reach ConvertFromStringCore. A null value has already thrown
            // ArgumentNullException above, and any other type throws NotSupportedException naming
            // its full type name.
            if (value is string)
                result = ConvertFromStringCore(context, value.ToString());
            else
                throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture,
                    "{0} cannot convert from {1}.", GetType().Name, value.GetType().FullName));
            return result;
        }
        protected abstract string ConvertToStringCore(IServiceProvider serviceProvider, object value);
        protected abstract object ConvertFromStringCore(IServiceProvider serviceProvider, string text);
    }
}
