/*
 * Contract for running a named operation that reports progress; Work returns whether the operation
 * succeeded, was canceled or failed.
 */
namespace Syritia.ObjectStore {
	using System;

	using Syritia.Components;

	public enum BackgroundWorkerResult {
		Success,
		Canceled,
		Error
	}

	public interface IBackgroundWorker : IProgress {
		bool IsBusy { get; }

		object Result { get; }

		Exception Error { get; }

		BackgroundWorkerResult Work(string name, int delayTime, Func<IProgress, object, object> operation, object argument);
	}
}
