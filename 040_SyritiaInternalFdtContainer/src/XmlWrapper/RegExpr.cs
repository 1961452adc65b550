using System;
using System.Resources;
using System.Xml;
using System.Diagnostics.CodeAnalysis;
using Syritia.Fdt.Container;


namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IRegExpr" /> interface.
	/// </summary>
	/// This class is a read-only class representing a RegExpr element in the Xml file. 
	/// If something is added, the Clone function must be updated.
	[Serializable]
	public class RegExpr : AbstractBaseElement, Syritia.Fdt.Container.XmlWrapper.IRegExpr
	{
		private readonly string match;

		/// <summary>
		/// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IRegExpr.Match" />
		/// </summary>
		public string Match
		{
			get { return match; }
		}

		private readonly string noMatch;

		/// <summary>
		/// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IRegExpr.NoMatch" />
		/// </summary>
		public string NoMatch
		{
			get { return noMatch; }
		}

		/// <summary>
		/// Constructor for <see cref="RegExpr"/> class.
		/// </summary>
		/// <param name="resourceManager">Specifies the <see cref="ResourceManager" /> instance from which
		/// localized messages are to be retrieved.</param>
		/// <param name="xmlReader">Specifies the XML reader instance used to populate the object.</param>
		public RegExpr(ResourceManager resourceManager, XmlReader xmlReader)
			: base(resourceManager, xmlReader)
		{
			try
			{
				// Attribute
				match = xmlReader.GetAttribute("match");
				noMatch = xmlReader.GetAttribute("nomatch");
			}
			catch (ArgumentNullException exception)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException", exception.Message, System.Diagnostics.TraceEventType.Error);
			}
		}

		/// <summary>
		/// This constructor is used by the <see cref="Clone"/>-method and copies all references instead of allocating
		/// new elements. The inherited object is also shallow-copied.
		/// </summary>
		/// <param name="regExpr">The interface from where the data is read.</param>
		public RegExpr(RegExpr regExpr)
			: base(regExpr)
		{
			// Null values are not copied, so null stays null in the clone.
			if (regExpr.Match != null)
			{
				// GetClonedString is used here instead of sharing the reference as the other clone
				// constructors do.
				match = GetClonedString(regExpr.Match);
			}
			if (regExpr.NoMatch != null)
			{
				noMatch = GetClonedString(regExpr.NoMatch);
			}
		}

		/// <summary>
		/// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IRegExpr.Clone" />.
		/// </summary>
		/// <returns>An exact copy of the instance.</returns>
		[SuppressMessage("Microsoft.Design", "CA1039:ListsAreStronglyTyped", Justification = "We can not change this interface.")]
		public override Object Clone()
		{
			return new RegExpr(this);
		}

		/// <summary>
		/// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IRegExpr.WriteInstanceToXml" />.
		/// </summary>
		/// <param name="xmlWriter">The <see cref="XmlWriter" /> instance to which the XML object will be written.</param>
		public override void WriteInstanceToXml(XmlWriter xmlWriter)
		{
			// Any attempt to write this element, including from a parent writer, throws.
			throw new NotImplementedException("ScanIdentifications can not be written to XML.");
		}
	}
}
