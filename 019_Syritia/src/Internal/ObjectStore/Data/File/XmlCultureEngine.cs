/*
 * Stores a culture's header and string pool as separate XML documents through the base engine's
 * read and write hooks. Writers emit a root element named after the runtime class, carrying
 * version and culture attributes, and an element per localized string with an invariant-culture id
 * attribute. Readers scan past nodes until the expected element, comparing names against strings
 * atomized once in a shared NameTable. They throw XmlException if the stream ends first. Writers
 * are flushed but never closed.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace Syritia.Internal.ObjectStore.Data.File {

	/// <summary>
	/// An implementation of the <see cref="CultureEngine"/> abstract.
	/// <para>
	/// An XML implementation of <tt>CultureEngine</tt>. Used for the bootstrap culture
	/// and debugging cultures.
	/// </para>
	/// </summary>
	internal sealed class XmlCultureEngine : FileCultureEngine {

		#region Fields and constants

		/// <summary>
		/// Filled by InitNameTable from the constructor; readers compare tr.Name against these
		/// atomized strings.
		/// </summary>
		private string E_STRING_POOL;
		private string E_STRING;
		private string A_VERSION;
		private string A_CULTURE;
		private string A_ID;

		private XmlNameTable nameTable;
		#endregion

		public XmlCultureEngine(IDac container) : base(container) {
			InitNameTable();
		}

		#region Member functions

		protected override void WriteHeader(System.IO.Stream stream) {
			XmlTextWriter tw = new XmlTextWriter(stream, Encoding.UTF8);

			tw.Formatting = Formatting.Indented;

			// header
			tw.WriteStartDocument();
			// ReadHeader searches for the same type name, so a header is only found by this class.
			tw.WriteStartElement(GetType().Name);
			tw.WriteAttributeString(A_VERSION, Version.ToString());
			tw.WriteAttributeString(A_CULTURE, Culture.Name);
			tw.WriteEndElement();

			tw.WriteEndDocument();
			tw.Flush();
		}

		protected override void WriteStringPool(System.IO.Stream stream) {
			XmlTextWriter tw = new XmlTextWriter(stream, Encoding.UTF8);

			tw.Formatting = Formatting.Indented;

			tw.WriteStartDocument();
			tw.WriteStartElement(E_STRING_POOL);

			// culture strings
			foreach (StringEntry e in Dac.Builder.GetLocalizedStrings(Dac, Culture)) {
				tw.WriteStartElement(E_STRING);
				// Invariant formatting matches the int.Parse in ReadStringPool, so ids round-trip
				// in any current culture.
				tw.WriteAttributeString(A_ID, e.Id.ToString(CultureInfo.InvariantCulture));
				tw.WriteString(e.Value);
				tw.WriteEndElement();
			}
			tw.WriteEndElement();

			tw.WriteEndDocument();
			tw.Flush();
		}

		protected override CultureContainerHeader ReadHeader(System.IO.Stream stream) {
			// leave open
			XmlTextReader tr = new XmlTextReader(stream, nameTable);
			// A null resolver stops external DTDs and entities from being fetched while reading.
			tr.XmlResolver = null;

			while (tr.Read()) {
				if (tr.NodeType.Equals(XmlNodeType.Element) && tr.Name.Equals(GetType().Name)) {

					// A missing attribute passes null to the Version constructor, which throws
					// instead of returning a header.
					Version version = new Version(tr.GetAttribute(A_VERSION));
					CultureInfo culture = CultureInfo.GetCultureInfo(tr.GetAttribute(A_CULTURE));

					return new CultureContainerHeader(version, culture);
				}
			}
			throw new XmlException(DataResources.UnexpectedEof);
		}

		protected override int ReadStringPool(System.IO.Stream stream) {
			// leave open
			XmlTextReader tr = new XmlTextReader(stream, nameTable);
			tr.XmlResolver = null;

			int count = 0;

			while (tr.Read()) {
				if (tr.NodeType.Equals(XmlNodeType.Element)) {

					if (tr.Name.Equals(E_STRING)) {
						int id = int.Parse(tr.GetAttribute(A_ID), CultureInfo.InvariantCulture);
						// ReadString takes the element's text, so <s id="7">Hello</s> adds string
						// 7 with value "Hello" and raises count by one.
						AddCultureString(id, tr.ReadString());
						count++;
					} else if (tr.Name.Equals(E_STRING_POOL) && tr.IsEmptyElement) {
						return count;
					}
				} else if (tr.NodeType.Equals(XmlNodeType.EndElement) && tr.Name.Equals(E_STRING_POOL)) {
					// The normal finish: the pool's closing tag returns how many strings were
					// added.
					return count;
				}
			}
			throw new XmlException(DataResources.UnexpectedEof);
		}

		private void InitNameTable() {
			// Guard keeps the existing table and atom strings if called again.
			if (nameTable == null) {
				nameTable = new NameTable();
				E_STRING_POOL = nameTable.Add(STRING_POOL);
				E_STRING = nameTable.Add("s");
				A_VERSION = nameTable.Add("version");
				A_CULTURE = nameTable.Add("culture");
				A_ID = nameTable.Add("id");
			}
		}
		#endregion
	}
}
