/*
 * Immutable record of a code page, a name and a display name. GetEncoding looks the encoding up
 * again by its code page.
 */
namespace System.Text {

	public sealed class EncodingInfo {
		int m_codePage;
		string m_encodingName;
		string m_displayName;

		internal EncodingInfo(int codePage, string name, string displayName)
		{
			m_codePage = codePage;
			m_encodingName = name;
			m_displayName = displayName;
		}

		public int CodePage {
			get { return m_codePage; }
		}

		public string Name {
			get { return m_encodingName; }
		}

		public string DisplayName {
			get { return m_displayName; }
		}


		public Encoding GetEncoding ()
		{
			return Encoding.GetEncoding(m_codePage);
		}

		/// <summary>
		/// Equality and the hash use only the code page, so infos with different names but the same
		/// code page compare equal.
		/// </summary>
		public override bool Equals (object value)
		{
			EncodingInfo ei = value as EncodingInfo;

			return ei != null && CodePage == ei.CodePage;
		}

		public override int GetHashCode ()
		{
			return CodePage;
		}
	}
}
