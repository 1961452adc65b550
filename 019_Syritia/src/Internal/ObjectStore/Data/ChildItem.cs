/*
 * Immutable pair of an integer index and a persistent object, set once through an internal
 * constructor.
 */
using System;

namespace Syritia.Internal.ObjectStore.Data
{
	public sealed class ChildItem
	{
		private int index;
		public int Index
		{
			get
			{
				return index;
			}
		}

		private IPersistentObject child;
		public IPersistentObject Child
		{
			get
			{
				return child;
			}
		}

		internal ChildItem(int index, IPersistentObject child)
		{
			this.index = index;
			this.child = child;
		}
	}
}
