/*
 * Decoder state for UnicodeEncoding. It copies the byte order from the encoding at construction
 * and holds one pending byte, where -1 means none; Reset restores -1.
 */
namespace System.Text {
	sealed class UnicodeDecoder: Decoder {
		bool bigEndian;
		int leftOverByte;

		internal UnicodeDecoder (UnicodeEncoding encoding)
			: base(encoding)
		{
			bigEndian = encoding.BigEndian;
			leftOverByte = -1 ;	
		}


		internal bool HasLeftOverByte {
			get { return !(leftOverByte == -1); }
		}

		internal int LeftOverByte {
			get { return leftOverByte; }
			set { leftOverByte = value; }
		}


		public override void Reset ()
		{
			leftOverByte = -1;
			base.Reset();
		}
	}
}
