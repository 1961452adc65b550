/*
 * Serializable record naming a module by an ObjectPath, built from either one string or a string
 * array, together with its Version; exemplar paths are set separately, and the parameterless
 * constructor leaves every field null.
 */
using Syritia.Internal.ObjectStore.Common;
using System;

namespace Syritia.Internal.ObjectStore.Model
{
	[Serializable]
	public sealed class ModuleInfo
	{
		private ObjectPath module;
		private Version version;
		private ObjectPath[] exemplars;

		public ObjectPath Module { get { return module; } }
		public Version Version { get { return version; } }

		public ObjectPath[] Exemplars { get { return exemplars; } set { exemplars = value; } }

		public ModuleInfo()
		{
		}

		public ModuleInfo(string modulePath, Version version)
		{
			this.module = new ObjectPath(modulePath);
			this.version = version;
		}

		public ModuleInfo(string[] modulePath, Version version)
		{
			this.module = new ObjectPath(modulePath);
			this.version = version;
		}
	}
}
