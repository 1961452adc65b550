namespace Syritia.ObjectStore.DomainObjects {
	using System;

	/// <summary>
	/// To get the code completion of the modeling component working you may tag those properties of the implementation of an interface
	/// you want to see when creating an associated element on top of an existing output element.
	/// This attribute applies to properties only!
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class SelectAttribute : Attribute {
		private string expression;
		public string Expression {
			get { return expression; }
		}
		/// <summary>
		/// The expression is stored exactly as given. Null or empty is accepted without a check and
		/// is returned unchanged through Expression.
		/// </summary>
		public SelectAttribute(string expression) {
			this.expression = expression;
		}
	}
}
