/*
 * Exposes one culture's translation of a CultureString row as a bindable string column. GetValue
 * reads the text for the row's id from the pool, and SetValue stores the new text as that
 * culture's translation. A component that is not a CultureString reads as null, and writes to it
 * are ignored.
 */
namespace Syritia.Internal.ObjectStore.Model
{
	using System;
	using System.ComponentModel;
	using System.Globalization;
	using Syritia.Internal.ObjectStore.Common;

	/// <summary>
	/// The column of one culture in the bindable string pool: the text of a row's code in that
	/// culture.
	/// </summary>
	internal sealed class CultureStringPropertyDescriptor : PropertyDescriptor
	{
		private readonly GlobalStringPool pool;
		private readonly CultureInfo culture;

		public CultureStringPropertyDescriptor(GlobalStringPool pool, CultureInfo culture)
			: base(culture.Name, null)
		{
			this.pool = pool;
			this.culture = culture;
		}

		public CultureInfo Culture
		{
			get { return culture; }
		}

		public override string DisplayName
		{
			get { return culture.DisplayName; }
		}

		public override Type ComponentType
		{
			get { return typeof(CultureString); }
		}

		public override bool IsReadOnly
		{
			get { return false; }
		}

		public override Type PropertyType
		{
			get { return typeof(string); }
		}

		/// <summary>
		/// Reset is never offered, so ResetValue stays empty.
		/// </summary>
		public override bool CanResetValue(object component)
		{
			return false;
		}

		public override object GetValue(object component)
		{
			CultureString cs = component as CultureString;
			return cs == null ? null : pool.GetString(culture, cs.Id, false);
		}

		public override void ResetValue(object component)
		{
		}

		public override void SetValue(object component, object value)
		{
			CultureString cs = component as CultureString;
			// A value that is not a string reaches the pool as null.
			if (cs != null)
				pool.SetTranslation(culture, cs.Id, value as string);
		}

		public override bool ShouldSerializeValue(object component)
		{
			return false;
		}
	}
}
