/*
 * Event data carrying one ITransaction, set by the public constructor and only read afterwards.
 */
using System;
using System.Xml.Serialization;

namespace Syritia.ObjectStore
{
	[Serializable]
	public class UndoRedoEventArgs : EventArgs
	{
		private ITransaction transaction;

		public ITransaction Transaction
		{
			get { return this.transaction; }
		}

		/// <summary>
		/// Leaves Transaction null for derived types.
		/// </summary>
		protected UndoRedoEventArgs()
		{
		}

		public UndoRedoEventArgs(ITransaction transaction)
		{
			this.transaction = transaction;
		}
	}
}
