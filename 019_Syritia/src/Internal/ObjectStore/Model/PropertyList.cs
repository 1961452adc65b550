namespace Syritia.Internal.ObjectStore.Model
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using Syritia.ObjectStore.Model;

	/// <summary>
	/// The properties of an object as it has them now: the <see cref="Property"/> children of a
	/// composite; a property is also found by its name.
	/// </summary>
	public sealed class PropertyList : ReadOnlyCollection<IProperty>
	{
		public PropertyList(AutomationObject owner)
			: base(Collect(owner))
		{
		}

		/// <summary>The property with the name, or null.</summary>
		public IProperty this[string name]
		{
			get
			{
				foreach (IProperty property in this)
				{
					if (property.Name == name)
						return property;
				}
				return null;
			}
		}

		public bool Contains(string name)
		{
			return this[name] != null;
		}

		private static IList<IProperty> Collect(AutomationObject owner)
		{
			if (owner == null)
				throw new ArgumentNullException("owner");

			List<IProperty> list = new List<IProperty>();
			AutomationComposite composite = owner as AutomationComposite;
			if (composite != null)
			{
				foreach (Property property in composite.GetChildren<Property>())
					list.Add(property);
			}
			return list;
		}
	}
}
