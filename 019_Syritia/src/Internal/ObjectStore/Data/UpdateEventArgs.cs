/*
 * Cancelable event data carrying a connection string and an old and new Version, all read-only
 * after construction.
 */
using System;
using System.Data.SqlServerCe;
using System.ComponentModel;

namespace Syritia.Internal.ObjectStore.Data {
	[Serializable]
	public class UpdateEventArgs : CancelEventArgs {
		private string connectionString;
		private Version oldVersion;
		private Version newVersion;
		public string ConnectionString {
			get { return connectionString; }
		}
		public Version NewVersion {
			get { return newVersion;}
		}
		public Version OldVersion {
			get { return oldVersion; }
		}
		/// <summary>
		/// Leaves every property null and Cancel false.
		/// </summary>
		public UpdateEventArgs() {}
		/// <summary>
		/// Takes the old version before the new one; each value goes to its own field, so
		/// assignment order is irrelevant.
		/// </summary>
		public UpdateEventArgs(string connectionString, Version oldVersion, Version newVersion) {
			this.connectionString = connectionString;
			this.newVersion = newVersion;
			this.oldVersion = oldVersion;
		}
	}
}
