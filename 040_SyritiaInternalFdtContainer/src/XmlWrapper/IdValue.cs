using System;
using System.Linq;
using System.Resources;
using System.Linq.Expressions;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// Since the IdValue class is just accessed to be read,
    /// it does not support a write implementation.
    [Serializable]
	public class IdValue : IdElement, IIdValue
	{
		/// <summary>
		/// The name comes from the "ident:name" attribute and never changes after construction.
		/// </summary>
		public string Name
		{
			get { return this.name; }
		}

		private readonly string name;

		/// <summary>
		/// Construct an IdValue object from reading an XmlReader.
		/// </summary>
		/// <param name="resourceManager">The resource manager to use. This parameter must be non-null and cannot be null.</param>
		/// <param name="xmlReader">The XmlReader that should be read to obtain a new IdValue object.</param>
		public IdValue(ResourceManager resourceManager, XmlReader xmlReader)
			: base (resourceManager, xmlReader, false)
		{
			// Check for exceptions
			try
			{
                // On an end element there are no attributes to read, so the name stays null
                // without logging.
                if (xmlReader.NodeType != XmlNodeType.EndElement)
                {
                    this.name = xmlReader.GetAttribute("ident:name");
                    // A missing attribute is logged through the catch below rather than thrown, so
                    // the object is still built with a null name.
                    if (this.name == null)
                        throw new ArgumentNullException("name");
                }
			}
			catch (ArgumentNullException e)
			{
				TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, this.resourceManager, "ArgumentNullException", e.Message, System.Diagnostics.TraceEventType.Error);
			}
		}

		/// <summary>
		/// Copy constructor to make a deep copy, clone, of an IdValue object.
		/// </summary>
		/// <param name="idValue">The IdValue object to be cloned.</param>
		public IdValue(IdValue idValue) : base(idValue)
		{
			// Copies through GetClonedString so the clone does not share the source's string
			// reference.
			this.name = AbstractBaseElement.GetClonedString(idValue.Name);
		}
        
		/// <summary>
		/// Get a deep copy of the IdValue object.
		/// </summary>
		/// <returns>A cloned object is the new IdValue object resulting from the clone operation.</returns>
		public override object Clone()
		{
			return new IdValue(this);
		}

		/// <summary>
		/// Writing an IdValue object into an XmlWriter is not supported.
		/// </summary>
		/// <param name="xmlWriter">The output XmlWriter.</param>
		public override void WriteInstanceToXml(XmlWriter xmlWriter)
		{
			// Writing always throws; callers must not pass this object to a writer.
			throw new NotImplementedException("ScanIdentifications can not be written to XML.");
		}
	}
}
