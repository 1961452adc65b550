/*
 * Cancelable event data carrying a platform version and a solution version; the inherited Cancel
 * flag lets a handler signal back to whoever raised the event.
 */
using System;
using System.ComponentModel;

namespace Syritia.ObjectStore.Model
{
	[Serializable]
	public class SolutionVersionConflictEventArgs : CancelEventArgs
	{
		#region Properties

		private Version platformVersion;
		public Version PlatformVersion
		{
			get { return this.platformVersion; }
		}

		private Version solutionVersion;
		public Version SolutionVersion
		{
			get { return this.solutionVersion; }
		}

		#endregion Properties

		/// <summary>
		/// applicationVersion is stored and exposed as PlatformVersion.
		/// </summary>
		public SolutionVersionConflictEventArgs(Version applicationVersion, Version solutionVersion)
		{
			this.platformVersion = applicationVersion;
			this.solutionVersion = solutionVersion;
		}
	}
}
