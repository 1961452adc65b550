/*
 * Event data carrying a type description string, which handlers can cancel through the inherited
 * Cancel flag.
 */
using System;
using System.Data.SqlServerCe;
using System.ComponentModel;

namespace Syritia.Internal.ObjectStore.Data {
	[Serializable]
	public class UnknownTypeEventArgs : CancelEventArgs {
		private string typeInfo;
		public string TypeInfo {
			get { return typeInfo; }
		}
		/// <summary>
		/// Leaves TypeInfo null.
		/// </summary>
		public UnknownTypeEventArgs() {}
		public UnknownTypeEventArgs(string typeInfo) :base(false) {
			this.typeInfo = typeInfo;
		}
	}
}
