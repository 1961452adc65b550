using System;
using System.Windows.Forms;

namespace Syritia.Internal.StandardUI
{
	/// <summary>
	/// Shows the wait cursor on all forms of the program until it is disposed; nested wait cursors
	/// keep it until the outermost one ends.
	/// </summary>
	internal sealed class SyritiaWaitCursor : IDisposable
	{
		private static int count;

		private bool disposed;

		internal SyritiaWaitCursor()
		{
			count++;
			Application.UseWaitCursor = true;
			Cursor.Current = Cursors.WaitCursor;
		}

		public void Dispose()
		{
			if (!this.disposed)
			{
				this.disposed = true;
				if (--count == 0)
				{
					Application.UseWaitCursor = false;
					Cursor.Current = Cursors.Default;
				}
			}
		}
	}
}
