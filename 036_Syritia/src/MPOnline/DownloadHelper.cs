/*
 * Runs a file download to a PLC on a background thread and lets the caller poll Percent, Finished
 * and Error. StartAsync starts the thread, which opens the source file, passes it to BeginDownload
 * with this object as the progress sink, then blocks on EndDownload. The download service reports
 * back through the progress methods, which update Percent.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using Syritia.Components;
using Syritia.Online.Services;

namespace Syritia.MPOnline
{
	internal class DownloadHelper : IProgress
	{
		private Thread thread;
		private string sourceFileName;
		private string destFileName;
		private FileStream fStream;
		private IPlcControlService plcControlService;

		internal DownloadHelper (IPlcControlService plcControlService, string sourceFileName, string destFileName)
		{
			this.plcControlService = plcControlService;
			this.sourceFileName = sourceFileName;
			this.destFileName = destFileName;
			// The thread is only created here and does not run until StartAsync; calling
			// StartAsync a second time throws, because a Thread cannot be restarted.
			thread = new Thread (new ThreadStart (ThreadFun));
			Percent = 0;
			Finished = false;
		}

		internal int Percent
		{
			get; private set;
		}

		internal bool Finished
		{
			get; private set;
		}

		internal Exception Error
		{
			get; private set;
		}

		internal void StartAsync ()
		{
			thread.Start ();
		}

		private void ThreadFun ()
		{
			try
			{
				fStream = new FileStream (sourceFileName, FileMode.Open, FileAccess.Read);
				if (fStream != null)
				{
					IAsyncResult iar = plcControlService.BeginDownload (fStream, destFileName, this, null, null);
					plcControlService.EndDownload (iar);
				}
			}
			catch (Exception ex)
			{
				Error = ex;
			}
			finally
			{
				if (fStream != null)
				{
					fStream.Close ();
				}
			}
			// Finished is set only after Error is recorded and the stream is closed, so a caller
			// that sees it true can read Error, which stays null on success.
			Finished = true;
		}

		public void Begin (string task, int maxTasks)
		{
		}

		public void Progress (float tasksCompleted)
		{
			// The value is truncated and capped, so 99.7 gives 99 and 120 gives 100; negative
			// values are not clamped.
			Percent = Math.Min (100, (int)tasksCompleted);
		}

		public void Progress (float tasksCompleted, string message)
		{
			Percent = Math.Min (100, (int)tasksCompleted);
		}

		public IProgress CreateSubProgress ()
		{
			return null;
		}

		public bool CancelRequested ()
		{
			return false;
		}

		public void EnableCancellation (bool enable)
		{
		}

		public void End ()
		{
		}
	}
}
