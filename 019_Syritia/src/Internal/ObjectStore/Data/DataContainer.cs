/*
 * Disposable base for versioned data containers, implementing the standard dispose pattern and
 * offering static helpers that format a message with the current culture and write it to the
 * error, information or warning log. GetNeutralCulture moves a specific culture up one level, e.g.
 * en-US to en.
 */
using System;
using System.Globalization;
using Syritia.Internal.ObjectStore.Common;
using Logging = Syritia.Internal.ObjectStore.Common.Logging;

namespace Syritia.Internal.ObjectStore.Data
{
	public abstract class DataContainer : IDisposable
	{
		public abstract Version Version
		{
			get;
		}

		protected static CultureInfo GetNeutralCulture(CultureInfo culture)
		{
			if (culture == null)
			{
				throw new ArgumentNullException("culture");
			}

			if (!culture.IsNeutralCulture)
			{
				culture = culture.Parent;
			}
			return culture;
		}

		protected static void WriteError(string format, params object[] args)
		{
			Logging.Error.Write(String.Format(CultureInfo.CurrentCulture, format, args));
		}

		protected static void WriteInfo(string format, params object[] args)
		{
			Logging.Information.Write(String.Format(CultureInfo.CurrentCulture, format, args));
		}

		protected static void WriteWarning(string format, params object[] args)
		{
			Logging.Warning.Write(String.Format(CultureInfo.CurrentCulture, format, args));
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The finalizer passes false so overrides skip managed cleanup; Dispose suppresses it
		/// after running with true.
		/// </summary>
		~DataContainer()
		{
			Dispose(false);
		}

		protected virtual void Dispose(bool disposing)
		{
		}
	}
}
