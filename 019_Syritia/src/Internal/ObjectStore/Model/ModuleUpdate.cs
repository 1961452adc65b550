/*
 * Data carrier for one module update: its path, version, whether it is new, and the changed
 * objects. The copy constructor gives the copy its own changed-object collection through Clone.
 * Path and version references are shared, which is harmless because string and System.Version
 * cannot be changed. The parameterless constructor leaves path and version null and the
 * changed-object collection empty.
 */
using System;

namespace Syritia.Internal.ObjectStore.Model
{
	public sealed class ModuleUpdate : ICloneable
	{
		System.Version version;

		string path;

		bool isNew = false;

		ChangedObjectCollection changedObjects = new ChangedObjectCollection ();

		public Version Version
		{
			get
			{
				return version;
				
			}
			set
			{
				version = value;
			}
		}

		public string Path
		{
			get
			{
				return path;
			}
			set
			{
				path = value;
			}
		}

		public bool IsNew
		{
			get
			{
				return isNew;
			}
			set
			{
				isNew = value;
			}
		}

		public ChangedObjectCollection ChangedObjects
		{
			get
			{
				return changedObjects;
			}
		}

		public ModuleUpdate ()
		{
		}

		public ModuleUpdate (string path, Version version, bool isNew)
		{
			this.path = path;
			this.version = version;
			this.isNew = isNew;
		}

		#region Clone & Copy

		public ModuleUpdate (ModuleUpdate original)
		{
			this.path = original.path;
			this.version = original.version;
			this.isNew = original.isNew;
			this.changedObjects = original.changedObjects.Clone ();
		}
  
		public object Clone ()
		{
			return new ModuleUpdate (this);
		}
		#endregion
	}
}
