/*
 * Turns a header value into a visibility: null gives Collapsed, and any other value gives Visible.
 * Conversion works one way only; ConvertBack throws NotSupportedException.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Data;

namespace Syritia.UIFramework
{
	[Obfuscation(Exclude = true)]
	public class HeaderVisibilityConverter : IValueConverter
	{
		#region IValueConverter Members
		public object Convert (object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value == null)
			{
				return Visibility.Collapsed;
			}

			return Visibility.Visible;
		}

		public object ConvertBack (object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException ();
		}
		#endregion
	}
}
