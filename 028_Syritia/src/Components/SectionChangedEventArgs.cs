namespace Syritia.Components
{
	using System;

	/// <summary>
	/// Provides event arguments when a section is updated.
	/// </summary>
	public class SectionChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes the new <see cref="SectionChangedEventArgs" /> instance.
		/// </summary>
		/// <param name="sectionName">The section name.</param>
		/// <param name="configurationSection">The configuration section.</param>
		public SectionChangedEventArgs(string sectionName, object configurationSection)
		{
			// Both values are stored without checks, so either may be null.
			this.SectionName = sectionName;
			this.ConfigurationSection = configurationSection;
		}

		/// <summary>
		/// Gets the name of the section that was changed.
		/// </summary>
		public string SectionName { get; private set; }

		/// <summary>
		/// Gets the changed section object.
		/// </summary>
		public object ConfigurationSection { get; private set; }
	}
}
