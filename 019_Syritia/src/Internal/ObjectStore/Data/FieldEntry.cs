/*
 * Holds one field as an integer name id, a short type code and a string value, with plain get/set
 * properties and no validation.
 */
using System;

namespace Syritia.Internal.ObjectStore.Data {

	public class FieldEntry {
		private int nameId;
		private short typeCode;
		private string value;

		public int NameId {
			get { return nameId; }
			set { nameId = value; }
		}
		public short TypeCode {
			get { return typeCode; }
			set { typeCode = value; }
		}
		public string Value {
			get { return value; }
			set { this.value = value;}
		}
		/// <summary>
		/// Leaves both ids at zero and Value null.
		/// </summary>
		public FieldEntry() {}
		public FieldEntry(int nameId, short typeCode, string value) {
			this.nameId = nameId;
			this.typeCode = typeCode;
			this.value = value;
		}
	}
}
