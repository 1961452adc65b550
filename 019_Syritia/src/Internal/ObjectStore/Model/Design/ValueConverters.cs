namespace Syritia.Internal.ObjectStore.Model.Design
{
	using System;
	using System.ComponentModel;
	using System.Globalization;

	/// <summary>
	/// Shows a version as its text and reads it back from text.
	/// </summary>
	public class VersionConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string text = value as string;
			if (text != null)
				return text.Length == 0 ? null : new Version(text);
			return base.ConvertFrom(context, culture, value);
		}
	}

	/// <summary>
	/// Shows an object's path elements as one path text.
	/// </summary>
	public class SystemPathConverter : TypeConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			string[] path = value as string[];
			if (destinationType == typeof(string) && path != null)
				return Syritia.Internal.ObjectStore.Common.ObjectPath.ToString(path);
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}

namespace Syritia.Internal.ObjectStore.Model
{
	using System;
	using System.ComponentModel;
	using System.Globalization;

	/// <summary>
	/// Shows a global string as its text in the current language.
	/// </summary>
	public class GlobalStringConverter : TypeConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
				return value == null ? string.Empty : value.ToString();
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>
	/// Shows a property's value as text and reads it back as the property's value type.
	/// </summary>
	public class PropertyValueConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			Property property = context == null ? null : context.Instance as Property;
			string text = value as string;
			if (text != null && property != null && property.ValueType != null && property.ValueType != typeof(string))
				return TypeDescriptor.GetConverter(property.ValueType).ConvertFromString(context, culture, text);
			return value;
		}
	}

	/// <summary>
	/// Shows a property's option as text.
	/// </summary>
	public class PropertyOptionConverter : TypeConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
				return value == null ? string.Empty : value.ToString();
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>
	/// Shows a property's value type by its name.
	/// </summary>
	public class PropertyValueTypeConverter : TypeConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			Type type = value as Type;
			if (destinationType == typeof(string) && type != null)
				return type.Name;
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
