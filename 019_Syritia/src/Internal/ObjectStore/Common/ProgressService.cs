namespace Syritia.Internal.ObjectStore.Common
{
	using Syritia.Components;

	/// <summary>
	/// The progress service of the host, handed in by the component at startup; without one
	/// progress goes nowhere.
	/// </summary>
	internal static class ProgressService
	{
		private static IProgress progress;

		public static IProgress Progress
		{
			get { return progress ?? (progress = new NoProgress()); }
			set { progress = value; }
		}

		private sealed class NoProgress : IProgress
		{
			public void Begin(string task, int maxTasks) { }
			public void Progress(float tasksCompleted) { }
			public void Progress(float tasksCompleted, string message) { }
			public IProgress CreateSubProgress() { return this; }
			public bool CancelRequested() { return false; }
			public void EnableCancellation(bool enable) { }
			public void End() { }
		}
	}
}
