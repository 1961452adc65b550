namespace Syritia.ObjectStore.DomainObjects {
	using System;

	/// <summary>
	/// Identifies an association defined in the associated class.
	/// If you don't specify any lower or upper bound, there will be no restriction in number of objecta being linked.
	/// </summary>
	[Serializable]
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
	public sealed class AssociationAttribute : Attribute {
		/// <summary>
		/// Several of these attributes may sit on one property because AllowMultiple is true, each
		/// with its own name, role and bounds.
		/// </summary>
		private string name;
		private int lower;
		private int upper;
		private AssociationRole role;

		// Gets the lower bound specified for the multiplicity of this association.
		public int Lower {
			get { return lower; }
		}

		// Gets the upper bound specified for the multiplicity of this association.
		public int Upper {
			get { return upper; }
		}

		// Gets the name of the role of this semantic.
		public string Name {
			get { return name; }
		}

		// Gets the role of the object in this association.
		public AssociationRole Role {
			get { return role; }
		}

		/// <summary>
		/// Every other constructor chains here, so an unset upper bound is always int.MaxValue and
		/// an unset lower bound zero. Role defaults to Supplier and Name to null.
		/// </summary>
		public AssociationAttribute() {
			this.upper = int.MaxValue;
		}

		/// <summary>
		/// Initializes a new instance of this class with the specified lower bound.
		/// </summary>
		/// <param name="lower">Specifies the lower bound of the associated object</param>
		public AssociationAttribute(int lower) : this() {
			// Setting lower after this() keeps the unbounded upper, e.g. (2) gives 2 to
			// int.MaxValue.
			this.lower = lower;
		}

		/// <summary>
		/// Initializes a new instance of this class with the specified lower and upper bound.
		/// </summary>
		/// <param name="lower">Specifies the lower bound of the associated object</param>
		/// <param name="upper">Specifies the upper bound of the associated object</param>
		public AssociationAttribute(int lower, int upper) : this(lower) {
			// Upper is assigned last so it replaces the int.MaxValue from the chain. Nothing
			// checks that lower does not exceed upper.
			this.upper = upper;
		}

		/// <summary>
		/// Initializes a new instance of this class with the specified name of the role and the role of the object in this association.
		/// </summary>
		/// <param name="name">Specifies the name of the object</param>
		public AssociationAttribute(string name) : this(AssociationRole.Consumer, name) {
		}

		/// <summary>
		/// Initializes a new instance of this class with the specified name of the role and the role of the object in this association.
		/// </summary>
		/// <param name="role">Specifies the role of the object</param>
		/// <param name="name">Specifies the name of the object</param>
		public AssociationAttribute(AssociationRole role, string name) : this() {
			// A named association must carry a role name, and only the unnamed constructors leave
			// Name null.
			if (name == null) {
				throw new ArgumentNullException("name");
			}
			this.name = name;
			this.role = role;
		}

		/// <summary>
		/// Initializes a new instance of this class with the specified name of the role, the role of the object in this association and the lower bound.
		/// </summary>
		/// <param name="role">Specifies the role of the object</param>
		/// <param name="name">Specifies the name of the object</param>
		/// <param name="lower">Specifies the lower bound of the associated object</param>
		public AssociationAttribute(AssociationRole role, string name, int lower)
			: this(role, name) {
			this.lower = lower;
		}

		/// <summary>
		/// Initializes a new instance of this class with the specified name of the role, the role of the object in this association, the lower and upper bound .
		/// </summary>
		/// <param name="role">Specifies the role of the object</param>
		/// <param name="name">Specifies the name of the object</param>
		/// <param name="lower">Specifies the lower bound of the associated object</param>
		/// <param name="upper">Specifies the upper bound of the associated object</param>
		public AssociationAttribute(AssociationRole role, string name, int lower, int upper)
			: this(role, name, lower) {
			// For example, (Consumer, "x", 1, 1) allows exactly one linked object.
			this.upper = upper;
		}
	}
}
