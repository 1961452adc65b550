namespace Syritia.ObjectStore.DomainObjects {
	using System;

	/// <summary>
	/// Identifies the unit a value should be displayed with. This attribute has no meaning on internal properties.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public sealed class UnitAttribute : Attribute {
		string unit;

		public string Unit {
			get { return unit; }
		}
	
		/// <summary>
		/// The unit text is kept as given without validation, so a null unit is stored and returned
		/// by Unit.
		/// </summary>
		public UnitAttribute(string unit) {
			this.unit = unit;
		}
	}
}
