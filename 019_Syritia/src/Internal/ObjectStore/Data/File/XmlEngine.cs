/*
 * Reads and writes the files of a store as XML for the FileEngine base: the header, the pools of
 * strings, types and field names, and the object files. To write, WriteRoot or WriteModule walks
 * the objects depth-first into one Objects element, and each object hands its fields through
 * FieldWriter to WriteField. WriteField stores either a type code with text from ToCodeText or a
 * type name with text from ToPlainText. Reading runs in steps that share state: StartReading
 * creates the reader, and each ReadObject parses one o element and parks its raw fields in two
 * parallel lists. GetFieldReader then turns those fields into values, or SkipFields drops them,
 * before the next ReadObject clears the lists. EndReading closes the reader, while the pool and
 * header files are loaded whole through Load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Xml;

using Syritia.Archive;
using Syritia.Internal.ObjectStore.Common;

namespace Syritia.Internal.ObjectStore.Data.File {

	/// <summary>
	/// An implementation of the <see cref="FileEngine"/> abstract that keeps every file of a store
	/// as XML.
	/// <para>
	/// A container file holds one &lt;o&gt; element for each object, parents before their children:
	/// the type id, instance id, name, index, switches and parent id as attributes, and one &lt;f&gt;
	/// element for each field. A field names its field name id and either the type code of a store
	/// value (culture strings, references, ...), which the builder turns back into the value, or
	/// the type of a plain value, which is kept as invariant text. A part's own children go to the
	/// file named by the part's instance id.
	/// </para>
	/// </summary>
	internal sealed class XmlEngine : FileEngine {

		/// <summary>
		/// A_TYPE also serves as the element name of type pool entries, and A_NAME on an f element
		/// holds a field name id, not text.
		/// </summary>
		private const string E_OBJECTS = "Objects";
		private const string E_OBJECT = "o";
		private const string E_FIELD = "f";
		private const string A_TYPE = "t";
		private const string A_ID = "id";
		private const string A_NAME = "n";
		private const string A_INDEX = "i";
		private const string A_SWITCHES = "s";
		private const string A_PARENT = "p";
		private const string A_CODE = "c";
		private const string A_BASE = "base";

		// The type codes of the store values, as their classes report them.
		private const short CULTURE_STRING = 18;
		private const short CULTURE_STRING_COLLECTION = 19;
		private const short CULTURE_IMAGE = 20;
		/// <summary>
		/// Codes not listed here, such as StringId's 61, fall to the default branch of ToValue and
		/// come back as IStringId.
		/// </summary>
		private const short INT32_ID = 60;
		private const short ID_COLLECTION = 63;

		private static readonly Version version = new Version(1, 0, 0);

		/// <summary>
		/// Set only between StartReading and EndReading.
		/// </summary>
		private XmlReader reader;
		/// <summary>
		/// Used only as the node factory for ReadNode; the nodes it makes are never appended to it.
		/// </summary>
		private readonly XmlDocument document = new XmlDocument();
		/// <summary>
		/// Index i of pendingFields and pendingTypes describes the same field; the type entry is
		/// null when the field carries a type code.
		/// </summary>
		private readonly List<FieldEntry> pendingFields = new List<FieldEntry>();
		private readonly List<string> pendingTypes = new List<string>();

		public XmlEngine(IBuilder builder) : base(builder) {
		}

		/// <summary>
		/// Opens at once, so anything Open throws comes out of the constructor.
		/// </summary>
		public XmlEngine(IArchive archive, string name, IBuilder builder) : base(builder) {
			Open(archive, name);
		}

		public override Version Version {
			get { return version; }
		}

		protected override CultureEngine CreateCultureEngine() {
			return new XmlCultureEngine(this);
		}

		#region Reading

		protected override void StartReading(Stream stream) {
			XmlReaderSettings settings = new XmlReaderSettings();
			// No external resources are resolved while reading.
			settings.XmlResolver = null;
			// Whitespace nodes stay in the stream, and ReadObject steps over them as non-elements.
			settings.IgnoreWhitespace = false;
			// Closing the reader in EndReading leaves the stream to its owner.
			settings.CloseInput = false;
			reader = XmlReader.Create(stream, settings);
		}

		/// <summary>
		/// Also drops the fields of an object that was read but never taken, so they cannot leak
		/// into the next reading.
		/// </summary>
		protected override void EndReading() {
			if (reader != null) {
				reader.Close();
				reader = null;
			}
			pendingFields.Clear();
			pendingTypes.Clear();
		}

		protected override ContainerHeader ReadHeader(Stream stream) {
			XmlDocument doc = Load(stream);
			XmlElement e = doc.DocumentElement;

			// A missing count attribute reads as an empty string and makes int.Parse throw. A null
			// culture, written as an empty name, reads back as the invariant culture.
			return new ContainerHeader(
				new Version(e.GetAttribute("version")),
				GetInt(e, "nextObjectId"),
				GetInt(e, "nextStringId"),
				GetInt(e, "nextRepositoryId"),
				GetInt(e, "nextImageId"),
				CultureInfo.GetCultureInfo(e.GetAttribute("culture")));
		}

		protected override int ReadStringPool(Stream stream) {
			int count = 0;
			// Load removed every non-element child of the root, so the cast in this foreach holds.
			foreach (XmlElement e in Load(stream).DocumentElement.ChildNodes) {
				AddCultureString(GetInt(e, A_ID), e.InnerText);
				count++;
			}
			return count;
		}

		protected override void ReadTypeInfoPool(Stream stream) {
			foreach (XmlElement e in Load(stream).DocumentElement.ChildNodes)
				AddTypeInfo(e.InnerText, GetInt(e, A_ID), GetInt(e, A_BASE));
		}

		protected override void ReadFieldNamePool(Stream stream) {
			foreach (XmlElement e in Load(stream).DocumentElement.ChildNodes)
				AddFieldName(e.InnerText, GetInt(e, A_ID));
		}

		/// <summary>
		/// Returns null once the reader runs out of nodes without meeting another o element.
		/// </summary>
		protected override ObjectInfo ReadObject() {
			pendingFields.Clear();
			pendingTypes.Clear();

			// ReadNode leaves the reader behind the object's element, so the loop never reads past
			// the next object.
			while (reader.NodeType == XmlNodeType.Element || reader.Read()) {
				// The Objects element is entered by a Read into its children, any other element is
				// skipped with its subtree, and non-elements fall to continue so the loop
				// condition reads on.
				if (reader.NodeType != XmlNodeType.Element || reader.Name != E_OBJECT) {
					if (reader.NodeType == XmlNodeType.Element && reader.Name == E_OBJECTS)
						reader.Read();
					else if (reader.NodeType == XmlNodeType.Element)
						reader.Skip();
					// After Skip the reader may already stand on the next element; the loop
					// condition then does not Read, so that element is examined rather than lost.
					continue;
				}

				// Consumes the whole o element with its f children and leaves the reader on the
				// node that follows it.
				XmlElement e = (XmlElement)document.ReadNode(reader);

				ObjectInfo info = new ObjectInfo();
				// The attribute holds a type id, not a name; it is resolved against the ids the
				// type pool registered.
				info.TypeInfo = GetTypeInfo(GetInt(e, A_TYPE));
				info.InstanceId = GetInt(e, A_ID);
				info.Name = e.GetAttribute(A_NAME);
				info.Index = GetInt(e, A_INDEX);
				info.Switches = short.Parse(e.GetAttribute(A_SWITCHES), CultureInfo.InvariantCulture);
				info.ParentId = GetInt(e, A_PARENT);

				// The fields are taken in their stored form; they become values in GetFieldReader,
				// once the builder has created the object that owns them.
				foreach (XmlNode node in e.ChildNodes) {
					XmlElement f = node as XmlElement;
					if (f == null || f.Name != E_FIELD)
						continue;

					// GetAttribute gives an empty string for a missing attribute, which maps to
					// code 0 for a plain value.
					string code = f.GetAttribute(A_CODE);
					pendingFields.Add(new FieldEntry(GetInt(f, A_NAME),
						code.Length == 0 ? (short)0 : short.Parse(code, CultureInfo.InvariantCulture), f.InnerText));
					// Only plain values carry a type attribute; the null stored otherwise steers
					// ToValue to the builder.
					pendingTypes.Add(f.HasAttribute(A_TYPE) ? f.GetAttribute(A_TYPE) : null);
				}
				return info;
			}
			return null;
		}

		/// <summary>
		/// Field names come back from their ids through the field name pool. Clearing afterwards
		/// means a second call for the same object loads nothing.
		/// </summary>
		protected override IFieldReader GetFieldReader(ObjectInfo oi) {
			for (int i = 0; i < pendingFields.Count; i++) {
				FieldEntry entry = pendingFields[i];
				oi.Fields.Load(GetFieldName(entry.NameId), ToValue(entry, pendingTypes[i]));
			}
			pendingFields.Clear();
			pendingTypes.Clear();
			return new FieldReader(oi.Fields);
		}

		protected override void SkipFields() {
			pendingFields.Clear();
			pendingTypes.Clear();
		}

		#endregion Reading

		#region Writing

		/// <summary>
		/// The root element is named after the engine class, and ReadHeader does not check that
		/// name.
		/// </summary>
		protected override void WriteHeader(Stream stream, Version version, int nextObjectId, int nextStringId, int nextRepositoryId, int nextImageId, CultureInfo culture) {
			XmlWriter w = CreateWriter(stream);
			w.WriteStartElement(GetType().Name);
			w.WriteAttributeString("version", version.ToString());
			w.WriteAttributeString("culture", culture == null ? string.Empty : culture.Name);
			w.WriteAttributeString("nextObjectId", ToText(nextObjectId));
			w.WriteAttributeString("nextStringId", ToText(nextStringId));
			w.WriteAttributeString("nextRepositoryId", ToText(nextRepositoryId));
			w.WriteAttributeString("nextImageId", ToText(nextImageId));
			w.WriteEndElement();
			w.Flush();
		}

		protected override void WriteStringPool(Stream stream) {
			XmlWriter w = CreateWriter(stream);
			w.WriteStartElement(STRING_POOL);
			// Only the strings of the store's own culture go into this file.
			foreach (StringEntry e in Builder.GetLocalizedStrings(this, Culture)) {
				w.WriteStartElement("s");
				w.WriteAttributeString(A_ID, ToText(e.Id));
				w.WriteString(e.Value);
				w.WriteEndElement();
			}
			w.WriteEndElement();
			w.Flush();
		}

		protected override void WriteTypeInfoPool(Stream stream) {
			XmlWriter w = CreateWriter(stream);
			w.WriteStartElement(TYPE_INFO_POOL);
			foreach (TypeEntry e in TypePool) {
				w.WriteStartElement(A_TYPE);
				w.WriteAttributeString(A_ID, ToText(e.TypeId));
				w.WriteAttributeString(A_BASE, ToText(e.BaseTypeId));
				w.WriteString(e.QualifiedName);
				w.WriteEndElement();
			}
			w.WriteEndElement();
			w.Flush();
		}

		protected override void WriteFieldNamePool(Stream stream) {
			XmlWriter w = CreateWriter(stream);
			w.WriteStartElement(FIELD_NAME_POOL);
			foreach (KeyValuePair<string, int> e in FieldNamePool) {
				w.WriteStartElement(E_FIELD);
				w.WriteAttributeString(A_ID, ToText(e.Value));
				w.WriteString(e.Key);
				w.WriteEndElement();
			}
			w.WriteEndElement();
			w.Flush();
		}

		/// <summary>
		/// Writes only the module's children, not the module itself; WriteRoot, by contrast, also
		/// writes the root first with index 0.
		/// </summary>
		protected override void WriteModule(Stream stream, IPersistentObject module) {
			XmlWriter w = CreateWriter(stream);
			w.WriteStartElement(E_OBJECTS);
			WriteChildren(w, module);
			w.WriteEndElement();
			w.Flush();
		}

		protected override void WriteRoot(Stream stream, IPersistentObject root) {
			XmlWriter w = CreateWriter(stream);
			w.WriteStartElement(E_OBJECTS);
			WriteObject(w, root, 0);
			WriteChildren(w, root);
			w.WriteEndElement();
			w.Flush();
		}

		/// <summary>
		/// Preorder recursion puts every parent ahead of its children, which ReadObject's one-pass
		/// reading relies on. A part's element is written here, but its subtree is not.
		/// </summary>
		private void WriteChildren(XmlWriter w, IPersistentObject container) {
			foreach (ChildItem item in container.Children) {
				WriteObject(w, item.Child, item.Index);
				// A part keeps its own children in its own file.
				if (!item.Child.IsPart)
					WriteChildren(w, item.Child);
			}
		}

		private void WriteObject(XmlWriter w, IPersistentObject obj, int index) {
			w.WriteStartElement(E_OBJECT);
			w.WriteAttributeString(A_TYPE, ToText(GetTypeId(obj)));
			w.WriteAttributeString(A_ID, ToText(obj.InstanceId));
			w.WriteAttributeString(A_NAME, obj.Name ?? string.Empty);
			w.WriteAttributeString(A_INDEX, ToText(index));
			w.WriteAttributeString(A_SWITCHES, obj.Switches.ToString(CultureInfo.InvariantCulture));
			// A root is written with parent 0 whatever its ParentId holds.
			w.WriteAttributeString(A_PARENT, ToText(obj.IsRoot ? 0 : obj.ParentId));
			obj.WriteFields(new FieldWriter(this, w));
			w.WriteEndElement();
		}

		private void WriteField(XmlWriter w, string name, object value) {
			// A field without a value is not written; reading it back gives the default.
			if (value == null)
				return;

			w.WriteStartElement(E_FIELD);
			w.WriteAttributeString(A_NAME, ToText(GetFieldNameId(name)));

			// A StringId, for example, becomes c="61" with its path as the text.
			ITypeCodeValue codeValue = value as ITypeCodeValue;
			if (codeValue != null) {
				w.WriteAttributeString(A_CODE, codeValue.TypeCode.ToString(CultureInfo.InvariantCulture));
				w.WriteString(ToCodeText(codeValue));
			}
			else {
				// A type is kept by its name, whatever runtime class stands for it.
				Type type = value is Type ? typeof(Type) : value.GetType();
				// Types of the core library keep only their full name, and others add the simple
				// assembly name: an int gives "System.Int32", while a type T in namespace N of
				// assembly A gives "N.T, A".
				w.WriteAttributeString(A_TYPE, type.Assembly == typeof(object).Assembly ? type.FullName : type.FullName + ", " + type.Assembly.GetName().Name);
				w.WriteString(ToPlainText(value));
			}
			w.WriteEndElement();
		}

		#endregion Writing

		#region Values

		/// <summary>
		/// Each culture string is announced through OnWriteCultureString before its id is written.
		/// A collection joins its ids with ';', so ids 4, 9 and 12 become "4;9;12" and an empty
		/// collection becomes an empty text.
		/// </summary>
		private string ToCodeText(ITypeCodeValue value) {
			ICultureString cs = value as ICultureString;
			if (cs != null) {
				OnWriteCultureString(cs);
				return ToText(cs.Id);
			}

			ICultureStringCollection collection = value as ICultureStringCollection;
			if (collection != null) {
				StringBuilder sb = new StringBuilder();
				foreach (ICultureString item in collection) {
					OnWriteCultureString(item);
					if (sb.Length > 0)
						sb.Append(';');
					sb.Append(ToText(item.Id));
				}
				return sb.ToString();
			}

			ICultureImage image = value as ICultureImage;
			if (image != null)
				return ToText(image.Id);

			return value.ToString();
		}

		/// <summary>
		/// A null type name means a code value, which the builder creates from the interface chosen
		/// by its code; a named type must bind through TypeBinder or reading throws.
		/// </summary>
		private object ToValue(FieldEntry entry, string typeName) {
			if (typeName == null) {
				Type type;
				switch (entry.TypeCode) {
					case CULTURE_STRING: type = typeof(ICultureString); break;
					case CULTURE_STRING_COLLECTION: type = typeof(ICultureStringCollection); break;
					case CULTURE_IMAGE: type = typeof(ICultureImage); break;
					case INT32_ID: type = typeof(IInt32Id); break;
					case ID_COLLECTION: type = typeof(IIdCollection); break;
					default: type = typeof(IStringId); break;
				}
				return Builder.CreateObject(type, entry.Value);
			}

			Type valueType;
			if (!TypeBinder.TryBindToType(typeName, out valueType))
				throw new InvalidDataException(string.Format(CultureInfo.CurrentCulture, DataResources.ReadingFieldFailed, GetFieldName(entry.NameId), typeName));
			return FromPlainText(valueType, entry.Value);
		}

		/// <summary>
		/// The order matters: string and DateTime come before the IConvertible branch, because
		/// Convert.ToString would write a DateTime without fractions or kind. Enums skip that
		/// branch and reach EnumConverter, which writes their names.
		/// </summary>
		private static string ToPlainText(object value) {
			if (value is string)
				return (string)value;
			if (value is DateTime)
				return ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
			if (value is byte[])
				return Convert.ToBase64String((byte[])value);
			if (value is Version)
				return value.ToString();
			if (value is Type)
				return ((Type)value).AssemblyQualifiedName;
			if (value is IConvertible && !(value is Enum))
				return Convert.ToString(value, CultureInfo.InvariantCulture);

			// A converter is used only when it converts both ways and is not the plain
			// TypeConverter base; otherwise the value is binary-serialized and kept as Base64.
			TypeConverter converter = TypeDescriptor.GetConverter(value.GetType());
			if (converter.CanConvertTo(typeof(string)) && converter.CanConvertFrom(typeof(string)) && !(converter.GetType() == typeof(TypeConverter)))
				return converter.ConvertToInvariantString(value);

			// Anything else goes as a serialized object.
			using (MemoryStream stream = new MemoryStream()) {
				new BinaryFormatter().Serialize(stream, value);
				return Convert.ToBase64String(stream.ToArray());
			}
		}

		/// <summary>
		/// Mirrors the branch order of ToPlainText, so each value is read by the same kind of
		/// branch that wrote it.
		/// </summary>
		private static object FromPlainText(Type type, string text) {
			if (type == typeof(string))
				return text;
			// RoundtripKind keeps the Utc or Local kind that the "o" format wrote.
			if (type == typeof(DateTime))
				return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
			if (type == typeof(byte[]))
				return Convert.FromBase64String(text);
			if (type == typeof(Version))
				return new Version(text);
			// Written as an assembly-qualified name; loading throws if the type cannot be found.
			if (type == typeof(Type))
				return Type.GetType(text, true);
			if (typeof(IConvertible).IsAssignableFrom(type) && !type.IsEnum)
				return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);

			TypeConverter converter = TypeDescriptor.GetConverter(type);
			if (converter.CanConvertTo(typeof(string)) && converter.CanConvertFrom(typeof(string)) && !(converter.GetType() == typeof(TypeConverter)))
				return converter.ConvertFromInvariantString(text);

			using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(text)))
				return new BinaryFormatter().Deserialize(stream);
		}

		#endregion Values

		#region Helpers

		/// <summary>
		/// UTF-8 without a byte order mark; the indentation adds the whitespace nodes that Load and
		/// ReadObject step over.
		/// </summary>
		private static XmlWriter CreateWriter(Stream stream) {
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Encoding = new UTF8Encoding(false);
			settings.Indent = true;
			settings.CloseOutput = false;
			return XmlWriter.Create(stream, settings);
		}

		/// <summary>
		/// PreserveWhitespace keeps the text of pool entries exactly as written. Then only the
		/// root's direct non-element children are removed, so deeper whitespace stays.
		/// </summary>
		private static XmlDocument Load(Stream stream) {
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.PreserveWhitespace = true;
			doc.Load(stream);
			// Whitespace between the elements is dropped; the text of an element stays as it is.
			List<XmlNode> blanks = new List<XmlNode>();
			foreach (XmlNode node in doc.DocumentElement.ChildNodes) {
				if (!(node is XmlElement))
					blanks.Add(node);
			}
			foreach (XmlNode node in blanks)
				doc.DocumentElement.RemoveChild(node);
			return doc;
		}

		/// <summary>
		/// A missing attribute yields an empty string, so int.Parse throws a FormatException.
		/// </summary>
		private static int GetInt(XmlElement e, string name) {
			return ParseInt(e.GetAttribute(name));
		}

		private static int ParseInt(string text) {
			return int.Parse(text, CultureInfo.InvariantCulture);
		}

		private static string ToText(int value) {
			return value.ToString(CultureInfo.InvariantCulture);
		}

		#endregion Helpers

		/// <summary>
		/// Writes the fields of one object as &lt;f&gt; elements.
		/// </summary>
		private sealed class FieldWriter : IFieldWriter {
			private readonly XmlEngine engine;
			private readonly XmlWriter writer;

			public FieldWriter(XmlEngine engine, XmlWriter writer) {
				this.engine = engine;
				this.writer = writer;
			}

			/// <summary>
			/// Writes the whole dictionary, and a null dictionary writes nothing; null values are
			/// dropped inside WriteField.
			/// </summary>
			public void StartWriting(FieldDictionary fields) {
				if (fields == null)
					return;
				foreach (KeyValuePair<string, object> field in fields)
					engine.WriteField(writer, field.Key, field.Value);
			}

			public void Write(string name, object value) {
				engine.WriteField(writer, name, value);
			}

			public void EndWriting() {
			}
		}

		/// <summary>
		/// Hands the fields of one object to it: all of them as its field dictionary, and the ones
		/// it reads by name are taken out of that dictionary.
		/// </summary>
		private sealed class FieldReader : IFieldReader {
			private readonly FieldDictionary fields;

			public FieldReader(FieldDictionary fields) {
				this.fields = fields;
			}

			/// <summary>
			/// The same dictionary that GetFieldReader filled, not a copy.
			/// </summary>
			public FieldDictionary Reading() {
				return fields;
			}

			public bool Contains(string name) {
				return fields.Contains(name);
			}

			public T ReadValue<T>(string name) {
				return fields.ReadValue<T>(name);
			}

			public void Read() {
			}
		}
	}
}
