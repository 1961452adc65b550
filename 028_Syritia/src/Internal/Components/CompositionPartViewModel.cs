/*
 * Wraps a MEF part definition for display, exposing its string form as the name and its export and
 * import definitions as details.
 */
namespace Syritia.Internal.Components
{
	using System.Collections.Generic;
	using System.ComponentModel.Composition.Primitives;

	/// <summary>
	/// View model of MEF composition parts.
	/// </summary>
	public class CompositionPartViewModel
	{
		ComposablePartDefinition part;

		public CompositionPartViewModel(ComposablePartDefinition part)
		{
			this.part = part;
		}

		public string Name
		{
			get
			{
				return this.part.ToString();
			}
		}

		public IEnumerable<object> Details
		{
			get
			{
				// Exports come first, then imports, and a new list is built on each read.
				var details = new List<object>(this.part.ExportDefinitions);
				details.AddRange(this.part.ImportDefinitions);
				return details;
			}
		}
	}
}
