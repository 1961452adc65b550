using Syritia.Components;

namespace Syritia.Internal.Components
{
	/// <summary>
	/// Provides access to the configuration section.
	/// </summary>
	internal class SyritiaConfigSection : ISyritiaConfigSection
	{
		#region ISyritiaConfigSection Members

		/// <summary>
		/// Raised when the configuration section has been changed.
		/// </summary>
		public event SectionChangedEventHandler ConfigurationChanged;

		/// <summary>
		/// Not thread-safe: the handler is read twice, so it could become null between the check
		/// and the call.
		/// </summary>
		internal void RaiseSectionChangedEvent(string sectionName, object configurationSection)
		{
			if (ConfigurationChanged != null)
				ConfigurationChanged(this, new SectionChangedEventArgs(sectionName, configurationSection));
		}

		#endregion
	}
}
