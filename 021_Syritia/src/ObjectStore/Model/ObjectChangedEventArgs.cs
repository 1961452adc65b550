using System;

namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// Tells an object's listeners that a transaction changed the object or removed it.
	/// </summary>
	public class ObjectChangedEventArgs : EventArgs
	{
		/// <summary>The object was created or changed.</summary>
		public static readonly ObjectChangedEventArgs Updated = new ObjectChangedEventArgs(false);

		/// <summary>The object was removed.</summary>
		public static readonly ObjectChangedEventArgs Removed = new ObjectChangedEventArgs(true);

		private readonly bool isRemoved;

		protected ObjectChangedEventArgs(bool isRemoved)
		{
			this.isRemoved = isRemoved;
		}

		public bool IsRemoved
		{
			get { return this.isRemoved; }
		}
	}
}
