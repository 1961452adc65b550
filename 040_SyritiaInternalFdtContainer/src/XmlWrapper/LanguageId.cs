using System;
using System.Resources;
using System.Xml;


using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;


namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// A LanguageId holds a language identifier
	/// <ul>
	/// <li>LanguageIdValue: the language id</li>
	///	</ul>
	/// </summary>
	[Serializable()]
	public class LanguageId : AbstractBaseElement, ILanguageId
	{
		private int         languageIdValue;

		/// <summary>
		/// Returns the LanguageIdValue.
		/// </summary>
		/// <returns>
		/// the LanguageId
		/// </returns>
		public int LanguageIdValue
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.LanguageIdValue.Get", System.Diagnostics.TraceEventType.Verbose);
				return this.languageIdValue;
			}
		}

		/// <summary>
		/// Constructor with setting all values.
		/// </summary>
		/// <param name="resourceManager">the ResourceManager of the app</param>
		/// <param name="nodeId">the NodeId</param>
		/// <param name="languageIdValue">the LanguageId</param>
		public LanguageId(ResourceManager resourceManager, string nodeId, int languageIdValue): 
			base(resourceManager, nodeId)
		{
			this.languageIdValue = languageIdValue;
		}
		/// <summary>
		/// Constructor with given XmlReader and node LanguageId
		/// </summary>
		/// <param name="resourceManager">the ResourceManager of the app</param>
		/// <param name="xmlReader">the XmlReader</param>
		public LanguageId(ResourceManager resourceManager, XmlReader xmlReader): 
			base(resourceManager, xmlReader)
		{
			// A missing or empty languageId attribute leaves the value at 0, with no error.
			string attribute = xmlReader.GetAttribute("languageId");
			if (attribute != null && attribute.Length > 0)
			{
				try
				{
					// A non-numeric string makes Convert.ToInt32 throw FormatException, and a
					// value out of Int32 range throws OverflowException; neither is caught here,
					// only InvalidCastException is.
					this.languageIdValue = Convert.ToInt32(attribute);
				}
				catch (InvalidCastException e)
				{
					TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "InvalidCastException.LanguageId", e.Message, System.Diagnostics.TraceEventType.Error);
				}
			}
		}

		/// <summary>
		/// Constructor with given LanguageId object (cloned)
		/// </summary>
		/// <param name="languageId">the LanguageId instance</param>
		public LanguageId(LanguageId languageId): base(languageId)
		{
			// The null check only runs after base(languageId) has been called, so a null argument
			// is handled first by the base constructor.
			if(languageId == null)
			{
				throw new System.ArgumentException("languageId");
			}
			this.languageIdValue = languageId.LanguageIdValue;
		}

		#region ICloneable Members

		/// <summary>
		/// This method is used to clone an instance of LanguageId
		/// </summary>
		/// <returns>
		/// a clone of LanguageId
		/// </returns>
		public override object Clone()
		{
			return new LanguageId(this);
		}

		#endregion

		/// <summary>
		/// Writes the instance as nested xml into the given XmlWriter
		/// </summary>
		/// <param name="xmlWriter">the XmlWriter</param>
		public override void WriteInstanceToXml(XmlWriter xmlWriter)
		{
			if(xmlWriter == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlWriter",System.Diagnostics.TraceEventType.Error);
				throw new System.ArgumentNullException("xmlWriter");
			}
			xmlWriter.WriteStartElement("fdt", "LanguageId", "x-schema:FDTDataTypesSchema.xml");
			base.WriteBaseAttributes(xmlWriter, true);
			// The value is written with the current culture's ToString, while the reader parses
			// with Convert.ToInt32 under the current culture as well.
			xmlWriter.WriteAttributeString("languageId", this.languageIdValue.ToString());
			xmlWriter.WriteEndElement();
		}
	}
}
