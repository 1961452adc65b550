/*
 * Event data holding a position, count, capacity and array of history strings, all fixed at
 * construction.
 */
using System;
using System.Xml.Serialization;

namespace Syritia.ObjectStore
{
	[Serializable]
	public class UndoRedoChangedEventArgs : System.EventArgs
	{
		private int position;
		private int count;
		private int capacity;
		private string[] history;

		public int Position
		{
			get { return this.position; }
		}

		public int Count
		{
			get { return this.count; }
		}

		public int Capacity
		{
			get { return this.capacity; }
		}

		/// <summary>
		/// Returns the stored array itself, which is the caller's original array, so any change
		/// made through it is seen by every holder.
		/// </summary>
		public string[] GetHistory()
		{
			return this.history;
		}

		/// <summary>
		/// Lets derived types construct with the fields left at 0 and null.
		/// </summary>
		protected UndoRedoChangedEventArgs()
		{
		}

		public UndoRedoChangedEventArgs(int position, int count, int capacity, string[] history)
		{
			this.position = position;
			this.count = count;
			this.capacity = capacity;
			this.history = history;
		}
	}
}
