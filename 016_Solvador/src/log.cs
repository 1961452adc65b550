/*
 * Level-filtered logging. Each public method reads the current level from
 * GetCurrentLogLevelInternal and proceeds only if that level is at least its own. It then formats
 * the message with string.Format and passes it, with the level number, to LogInternal2. Higher
 * values mean more verbose, so a current level of Info (6) admits Info, Warning, Critical, Error
 * and Fatal but drops Debug and Trace.
 */
namespace Solvador {
	public static class Log {

		[Managed]
		public static void Trace(string format, params object[] args) {
			// Checking before string.Format skips both the formatting cost and any format
			// exception for suppressed messages.
			if (GetCurrentLogLevel() < LogLevel.Trace)
				return;

			LogMessage((int)LogLevel.Trace, string.Format(format, args));
		}

		[Managed]
		public static void Debug(string format, params object[] args) {
			if (GetCurrentLogLevel() < LogLevel.Debug)
				return;

			LogMessage((int)LogLevel.Debug, string.Format(format, args));
		}

		[Managed]
		public static void Info(string format, params object[] args) {
			if (GetCurrentLogLevel() < LogLevel.Info)
				return;

			LogMessage((int)LogLevel.Info, string.Format(format, args));
		}

		[Managed]
		public static void Warning(string format, params object[] args) {
			if (GetCurrentLogLevel() < LogLevel.Warning)
				return;

			LogMessage((int)LogLevel.Warning, string.Format(format, args));
		}

		[Managed]
		public static void Critical(string format, params object[] args) {
			if (GetCurrentLogLevel() < LogLevel.Critical)
				return;

			LogMessage((int)LogLevel.Critical, string.Format(format, args));
		}

		[Managed]
		public static void Error(string format, params object[] args) {
			if (GetCurrentLogLevel() < LogLevel.Error)
				return;

			LogMessage((int)LogLevel.Error, string.Format(format, args));
		}

		[Managed]
		public static void Fatal(string format, params object[] args) {
			if (GetCurrentLogLevel() < LogLevel.Fatal)
				return;

			LogMessage((int)LogLevel.Fatal, string.Format(format, args));
		}

		[Managed]
		static void LogMessage(int logLevel, string message) {
			LogInternal2(logLevel, message);
		}

		[Managed]
		static LogLevel GetCurrentLogLevel() {
			// A raw value of 0 maps to None, which is below Fatal, so every public method returns
			// early.
			return (LogLevel)GetCurrentLogLevelInternal();
		}

		static unsafe void LogInternal(int logLevel, byte* message) { }

		static void LogInternal2(int logLevel, string message) { }

		static int GetCurrentLogLevelInternal() { return 0; }

		[Managed]
		enum LogLevel {
			None = 0,
			Off = 1,
			Fatal = 2,
			Error = 3,
			Critical = 4,
			Warning = 5,
			Info = 6,
			Debug = 7,
			Trace = 8,
			/// <summary>
			/// All equals Trace, so a current level of All admits every message. Default equals
			/// Info.
			/// </summary>
			All = 8,
			Default = 6
		}
	}
}
