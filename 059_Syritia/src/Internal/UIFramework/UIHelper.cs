/*
 * Helpers for loading localized strings and images. A resource string is looked up for the current
 * UI culture, with a fallback value. Images are resolved from a Uri or a string: icon files are
 * decoded frame by frame to pick the frame closest to a requested width, and other files are
 * loaded as bitmaps.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Syritia.Components;

namespace Syritia.Internal.UIFramework
{
	internal static class UIHelper
	{
		#region Resource Lookup Interface

		/// <summary>
		/// Throws ArgumentNullException when the service is null. A null or empty lookup result
		/// gives defaultValue back unchanged.
		/// </summary>
		public static string GetCommonResourceStringById(ICommonResourceService commonResourceService, string id, string defaultValue)
		{
			if (commonResourceService == null)
			{
				throw new ArgumentNullException("commonResourceService");
			}

			string resourceString = commonResourceService.GetString(id, System.Globalization.CultureInfo.CurrentUICulture);

			if (string.IsNullOrEmpty(resourceString))
			{
				return defaultValue;
			}

			// Every '&' character is removed, so "&Open" comes back as "Open".
			resourceString = resourceString.Replace("&", "");
			return resourceString;
		}
		#endregion // Resource Lookup Interface

		#region Image Helpers

		public static ImageSource GetImage(object uri)
		{
			return GetImage(uri, System.Windows.Size.Empty);
		}

		public static ImageSource GetImage(object uri, System.Windows.Size requestedSize)
		{
			return GetImage(ConvertToUri(uri), requestedSize);
		}

		public static ImageSource GetImage(Uri uri)
		{
			return GetImage(uri, System.Windows.Size.Empty);
		}

		public static ImageSource GetImage(Uri uri, System.Windows.Size requestedSize)
		{
			if (uri == null)
			{
				return null;
			}

			// The test is on the end of the whole URI string, ignoring case. A name such as
			// "x.ICO" takes the icon path.
			if (uri.ToString().EndsWith("ico", StringComparison.OrdinalIgnoreCase))
			{
				return GetIconFromUri(uri, requestedSize);
			}
			else
			{
				return new BitmapImage(uri);
			}

		}
		#endregion

		#region Icon Handling
		private static ImageSource GetIconFromUri(Uri uri, System.Windows.Size requestedSize)
		{
			// The scan starts with frame 0 and visits all frames, frame 0 included. For frames of
			// width 16, 32 and 48 with a requested width of 32, the first two comparisons keep 16
			// and then switch to 32. When the 48 frame is compared, 32 is kept because it matches.
			IconBitmapDecoder decoder = new IconBitmapDecoder(uri, BitmapCreateOptions.None, BitmapCacheOption.None);
			BitmapFrame bestMatch = decoder.Frames[0];
			for (int i = 0; i < decoder.Frames.Count; i++)
			{
				bestMatch = FindBestFit(bestMatch, decoder.Frames[i], requestedSize);
			}
			return bestMatch;
		}
		private static bool MatchesRequestedSize(ImageSource frame, System.Windows.Size requestedSize)
		{
			// With Size.Empty nothing counts as a match. FindBestFit then falls back to the widest
			// frame. Only the width is compared; the height is ignored.
			if (requestedSize == System.Windows.Size.Empty)
			{
				return false;
			}

			return (frame.Width == requestedSize.Width);
		}
		private static BitmapFrame FindBestFit(BitmapFrame current, BitmapFrame test, System.Windows.Size requestedSize)
		{
			if (MatchesRequestedSize(current, requestedSize))
			{
				return current;
			}
			if (MatchesRequestedSize(test, requestedSize))
			{
				return test;
			}


			// On equal widths the frame already held wins, so the earliest of equal-width frames
			// is returned.
			return current.Width >= test.Width ? current : test;
		}
		#endregion



		internal static Uri ConvertToUri(object value)
		{
			if (value == null)
			{
				return null;
			}
			if (value is Uri)
			{
				return value as Uri;
			}

			string uriString = value as string;
			// A string that passes the well-formedness check but is relative, such as
			// "images/a.png", makes the single-argument Uri constructor throw. That case ends in
			// the catch and returns null.
			if (uriString != null && Uri.IsWellFormedUriString(uriString, UriKind.RelativeOrAbsolute))
			{
				try
				{
					return new Uri(uriString);
				}
				catch (UriFormatException)
				{
					// swallow - validation has succeeded - with current implementation cosistency to string checking
				}
			}
			// Values that are neither Uri nor string end here as null.
			return null;
		}
	}
}
