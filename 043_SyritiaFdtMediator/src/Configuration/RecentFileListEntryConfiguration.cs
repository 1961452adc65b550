using Syritia.Components;
using System.ComponentModel;
using System.Xml.Serialization;
using Syritia.Fdt.Mediator.Configuration;

namespace Syritia.Fdt.Mediator.Configuration
{
	/// <summary>
	/// FDT Mediator specific configuration XML wrapper
	/// </summary>
	[XmlRoot("RecentFileListEntry")]
	public class RecentFileListEntryConfiguration : SyritiaComponentConfigurationListItem
	{
		private string recentFileEntry;

		/// <summary>
		/// Gets or sets an absolute path to a project file in the recent file list.
		/// </summary>
		[XmlAttribute("RecentFileEntry")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("Path of a project file in the recent file list.")]
		public string RecentFileEntry
		{
			get
			{
				return recentFileEntry;
			}
			set
			{
				recentFileEntry = value;
			}
		}

		/// <summary>
		/// Constructor to use when creating an instance during reading the configuration from file
		/// </summary>
		/// <param name="recentFileEntry">The project file.</param>
		public RecentFileListEntryConfiguration(string recentFileEntry)
		{
			// we can not check the Directory because this is impossible when reading the configuration...
			if (string.IsNullOrEmpty(recentFileEntry) == false)
			{
				// An empty string is not stored. The field stays null and XmlSerializer writes no
				// RecentFileEntry attribute.
				this.recentFileEntry = recentFileEntry;
			}
		}

		/// <summary>
		/// Default constructor - mandatory for XML serialization
		/// </summary>
		public RecentFileListEntryConfiguration()
		{ }
	}
}
