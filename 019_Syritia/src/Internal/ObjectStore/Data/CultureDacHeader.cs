/*
 * Pairs a Version with a CultureInfo, both set only by the constructor and exposed through
 * read-only properties.
 */
using System;
using System.Globalization;

namespace Syritia.Internal.ObjectStore.Data
{
	public class CultureDacHeader
	{
		private Version version;
		private CultureInfo culture;

		public Version Version
		{
			get
			{
				return version;
			}
		}

		public CultureInfo Culture
		{
			get
			{
				return culture;
			}
		}

		public CultureDacHeader(Version version, CultureInfo culture)
		{
			this.version = version;
			this.culture = culture;
		}
	}
}
