namespace Syritia.ObjectStore.DomainObjects {
	using System;

	/// <summary>
	/// With a property marked with this attribute you specify that the entity type or class represented by this domain object
	/// is composed of (multiple instances) of another entity type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class CompositionAttribute : Attribute {
		private CompositionRole role;
		private int lower;
		private int upper;

		public CompositionRole Role {
			get { return role; }
		}

		public int Lower {
			get { return lower; }
		}

		public int Upper {
			get { return upper; }
		}

		/// <summary>
		/// Without arguments the bounds are zero to int.MaxValue, that is unbounded, and Role falls
		/// back to Child, the first enum value.
		/// </summary>
		public CompositionAttribute() {
			this.upper = int.MaxValue;
		}

		public CompositionAttribute(CompositionRole role) {
			this.role = role;
			// A parent side always has exactly one instance, so both bounds become 1. A child side
			// stays at zero to int.MaxValue.
			if (role == CompositionRole.Parent) {
				this.upper = this.lower = 1;
			}
			else {
				this.upper = int.MaxValue;
			}
		}

		public CompositionAttribute(int lower)
		{
			this.lower = lower;
			this.upper = int.MaxValue;
		}

		/// <summary>
		/// The bounds are not checked, so lower may exceed upper.
		/// </summary>
		public CompositionAttribute(int lower, int upper) {
			this.lower = lower;
			this.upper = upper;
		}
	}
}
