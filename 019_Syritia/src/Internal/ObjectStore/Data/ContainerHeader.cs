using System;
using System.Globalization;

namespace Syritia.Internal.ObjectStore.Data
{
	/// <summary>
	/// Holds the stored version, the next-id counters for objects, strings, repositories and images
	/// plus the culture. All are fixed at construction, so a changed counter needs a new header.
	/// </summary>
	internal class ContainerHeader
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

		private int nextObjectId;
		public int NextObjectId
		{
			get
			{
				return nextObjectId;
			}
		}

		private int nextStringId;
		public int NextStringId
		{
			get
			{
				return nextStringId;
			}
		}

		private int nextRepositoryId;
		public int NextRepositoryId
		{
			get
			{
				return nextRepositoryId;
			}
		}

		private int nextImageId;
		public int NextImageId
		{
			get
			{
				return nextImageId;
			}
		}

		public ContainerHeader(Version version, int nextObjectId, int nextStringId, int nextRepositoryId, int nextImageId, CultureInfo culture)
		{
			this.version = version;
			this.nextObjectId = nextObjectId;
			this.nextStringId = nextStringId;
			this.nextRepositoryId = nextRepositoryId;
			this.nextImageId = nextImageId;
			this.culture = culture;
		}
	}
}
