/*
 * Immutable record of a stored version and a culture, both fixed at construction; unlike
 * ContainerHeader it carries no next-id counters.
 */
using System;
using System.Globalization;

namespace Syritia.Internal.ObjectStore.Data
{
	internal class CultureContainerHeader
	{
		private Version version;
		public Version Version
		{
			get
			{
				return version;
			}
		}

		private CultureInfo culture;
		public CultureInfo Culture
		{
			get
			{
				return culture;
			}
		}

		public CultureContainerHeader(Version version, CultureInfo culture)
		{
			this.version = version;
			this.culture = culture;
		}
	}
}
