/*
 * Builds one display list from the MEF catalog parts and the component records, pairing a part
 * with a component when the part's ToString equals the component's Name. Each read of Parts lists
 * unmatched parts first, then matched components with their part attached, then copies of
 * components that have no part.
 */
namespace Syritia.Internal.Components
{
	using System;
	using System.ComponentModel.Composition.Hosting;
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// View model of the MEF composition. Lists all MEF and non-MEF components.
	/// </summary>
	public class CompositionViewModel
	{
		readonly CompositionContainer container;
		readonly IList<ComponentInfo> components;

		public CompositionViewModel(CompositionContainer container, IList<ComponentInfo> components)
		{
			this.container = container;
			this.components = components;
		}

		public IEnumerable<object> Parts
		{
			get
			{
				var mefComponents = from part in this.container.Catalog.Parts
									where !this.components.Any(c => c.Name == part.ToString()) 
									select new CompositionPartViewModel(part);

				var mefComponentsWithInfo = this.container.Catalog.Parts.Join(this.components, part => part.ToString(), comp => comp.Name, (part, comp) => new { Component = comp, Part = new CompositionPartViewModel(part) });

				// The copies carry only Name, Type and LoadOnDemand, so their Childs list is empty
				// and their timings stay zero.
				var nonMefComponents = this.components.Where(comp => !this.container.Catalog.Parts.Any(p => p.ToString() == comp.Name)).Select(comp => new ComponentInfo { Name = comp.Name, Type = comp.Type, LoadOnDemand = comp.LoadOnDemand });

				var viewModel = new List<Object>(mefComponents);

				foreach (var mefc in mefComponentsWithInfo)
				{
					// This writes into the caller's own ComponentInfo objects, so every read of
					// Parts overwrites their MefPart.
					mefc.Component.MefPart = mefc.Part;
					viewModel.Add(mefc.Component);
				}

				viewModel.AddRange(nonMefComponents);

				return viewModel;
			}
		}
	}
}
