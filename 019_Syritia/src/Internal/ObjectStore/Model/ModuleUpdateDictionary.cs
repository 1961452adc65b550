/*
 * Indexes ModuleUpdate entries by their Path. Add throws on a duplicate or null path, as
 * Dictionary does. The copy constructor clones every update, so the two dictionaries share no
 * ModuleUpdate objects.
 */
using System;
using System.Collections.Generic;

namespace Syritia.Internal.ObjectStore.Model
{
	public sealed class ModuleUpdateDictionary :
	Dictionary<string, ModuleUpdate>
	{
		public ModuleUpdateDictionary ()
		{
		}

		public ModuleUpdateDictionary (ModuleUpdateDictionary original)
		{
			foreach (ModuleUpdate moduleUpdate in original.Values)
			{
				base.Add (moduleUpdate.Path, moduleUpdate.Clone () as ModuleUpdate);
			}
		}

		public void Add (ModuleUpdate value)
		{
			if (value == null)
			{
				throw new ArgumentNullException ("value");
			}

			base.Add (value.Path, value);
		}
	}
}
