/*
 * Lets a property grid show any value as text: conversion to string is always allowed, and other
 * target types are passed on to TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// Shows an image item as its text in a property grid.
	/// </summary>
	public class ImageItemConverter : TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				// A null value gives an empty string; any other value gives its own ToString.
				return value == null ? string.Empty : value.ToString();
			}
			// The base class throws NotSupportedException when it cannot convert.
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
