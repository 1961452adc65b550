using Syritia.Components;
using System.Collections.Generic;

namespace Syritia.Internal.Components
{
	/// <summary>
	/// Provides access to multiple configuration sections.
	/// </summary>
	internal class SyritiaConfigSectionList : ISyritiaConfigSectionList
	{
    /// <summary>
    /// Zugriff auf die ISyritiaConfigSection.
    /// </summary>
    /// <param name="sectionName">Sektion in der Application-Config.</param>
    /// <returns></returns>
	    public ISyritiaConfigSection this[string sectionName]
		{
			get
			{
				// Sections are created on first access, so subscribers and raisers share one
				// instance per name; access is not synchronized.
				if (!eventHandlerCollection.ContainsKey(sectionName)) eventHandlerCollection[sectionName] = new SyritiaConfigSection();
				return eventHandlerCollection[sectionName];
			}
		}
		/// <summary>
		/// Key comparison is case-sensitive, so names differing in case get separate section
		/// objects.
		/// </summary>
		private Dictionary<string, SyritiaConfigSection> eventHandlerCollection = new Dictionary<string, SyritiaConfigSection>();
	}
}
