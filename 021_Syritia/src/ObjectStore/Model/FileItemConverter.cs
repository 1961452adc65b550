using System;
using System.ComponentModel;
using System.Globalization;

namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// Represents the type converter for <see cref="FileItem"/>.
	/// </summary>
	public class FileItemConverter : TypeConverter
	{
		/// <summary>
		/// Returns whether this converter can convert an object fron the given source type to the type of this converter,
		/// using the specified context.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
		/// <param name="sourceType">A Type that represents the type you want to convert from. </param>
		/// <returns><see langword="true"/> if this converter can convert from the specified type, otherwise <see langword="false"/>.</returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// Strings are the only source type added here; every other type follows the base
			// converter's rules.
			if (sourceType == typeof(string))
			{
				return true;
			}
			return base.CanConvertFrom(context, sourceType);
		}

		/// <summary>
		/// Returns whether this converter can convert the object to the specified type, using the specified context.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
		/// <param name="destinationType">A <see cref="Type"/> that represents the type you want to convert to.</param>
		/// <returns><see langword="true"/> if this converter can convert the object to the specified type, otherwise <see langword="false"/>.</returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			// Strings are the only target type added here; the text form is what a property grid
			// shows for the item.
			if (destinationType == typeof(string))
			{
				return true;
			}
			return base.CanConvertTo(context, destinationType);
		}

		/// <summary>
		/// Converts the given value to the type of this converter, using the specified context and culture information.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
		/// <param name="culture">The <see cref="CultureInfo"/> to use as the current culture.</param>
		/// <param name="value">The value to convert.</param>
		/// <returns>An <see cref="object"/> that represents the converted value.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="context"/> is <see langword="null"/>.</exception>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}
			// A string becomes a FileItem only when the edited instance is itself an IObject.
			// Otherwise the base converter handles it, and for a string it throws
			// NotSupportedException.
			string fileName = value as string;
			IObject obj = context.Instance as IObject;

			if (fileName != null && obj != null)
			{
				// This can still be null when CreationTypeName is unset or cannot be resolved.
				return FileItemEditor.CreateInstance(obj, fileName);
			}

			return base.ConvertFrom(context, culture, value);
		}

		/// <summary>
		/// Converts the given value object to the specified type, using the specified context and culture information.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context. </param>
		/// <param name="culture">A <see cref="CultureInfo"/>. If <see langword="null"/> is passed, the current culture is assumed. </param>
		/// <param name="value">The <see cref="object"/> to convert.</param>
		/// <param name="destinationType">The <see cref="Type"/> to convert the value parameter to. </param>
		/// <returns>An <see cref="object"/> that represents the converted value.</returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// The text form is the item's ToString result. Null values and other target types go
			// to the base converter.
			if (value != null && (value is FileItem) && destinationType == typeof(string))
			{
				return value.ToString();
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
