/*
 * Holds one text reason, filled in through SetReason from a format pattern and arguments; ToString
 * returns that reason unchanged.
 */
using System;
using System.Globalization;

namespace Syritia.ObjectStore.Model
{
	[Serializable]
	public sealed class CanResult
	{
		#region Properties

		private string reason;
		public string Reason
		{
			get { return this.reason; }
			set { this.reason = value; }
		}

		#endregion Properties

		public override string ToString()
		{
			return this.reason;
		}

		/// <summary>
		/// Does nothing when result is null, so callers can pass null when they want no reason.
		/// </summary>
		public static void SetReason(CanResult result, string reason, params object[] args)
		{
			if (result != null)
			{
				result.reason = string.Format(CultureInfo.CurrentCulture, reason, args);
			}
		}
	}
}
