namespace System.Text {
	/// <summary>
	/// The System.Text namespace constains classes that represent ASCII, Unicode, UTF7, and
	/// UTF8 character encodings; abstract base classes for conversion of blocks of characters to
	/// and from blocks of bytes; and a helper class that manipulates and formats <see cref="String"/>
	/// objects without creating intermediate instances of String.
	/// </summary>
	/// <remarks>
	/// The System.Text namespace constains the following classes:
	/// <list type="bullet">
    /// <listitem>
	/// Classes that represent ASCII, Unicode, UTF7, and
	/// UTF8 character encodings: <see cref="ASCIIEncoding"/> , <see cref="System.Text.UnicodeEncoding"/> ,
	/// <see cref="System.Text.UTF7Encoding"/> , and <see cref="System.Text.UTF8Encoding"/> .
    /// </listitem>
	/// <listitem>
	/// Abstract base classes for conversion of blocks of characters to
	/// and from blocks of bytes:<see cref="Encoder"/> and <see cref="Decoder"/>.
	/// </listitem>
	/// <listitem>
	/// The class used to construct dynamically changing, mutable objects:
	/// <see cref="StringBuilder"/>.
	/// This class manipulates and formats <see cref="String"/> objects without creating
	/// intermediate instances of String. 
	/// </listitem>
	/// </list>
	/// </remarks>
	class NamespaceDoc {}
}
