using System;
using System.ComponentModel;

namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>
	/// Raised before a domain object is made from its interface; a handler may cancel it or name
	/// another interface to build from.
	/// </summary>
	public class CreatingDomainObjectEventArgs : CancelEventArgs
	{
		private Type actualType;

		public CreatingDomainObjectEventArgs(Type actualType)
		{
			this.actualType = actualType;
		}

		public Type ActualType
		{
			get { return this.actualType; }
			set { this.actualType = value; }
		}
	}
}
