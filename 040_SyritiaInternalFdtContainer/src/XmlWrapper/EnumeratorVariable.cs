using System;
using System.Diagnostics;
using System.Resources;
using System.Security.Permissions;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// Enumerators
	/// </summary>
	[Serializable()]
	public class EnumeratorVariable : AbstractBaseElement, IEnumeratorVariable
	{
		#region Variable
		IVariable variable;
		public IVariable Variable
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Variable.Get", TraceEventType.Verbose);
				return variable;
			}
			set
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Variable.Set", TraceEventType.Verbose);
				variable = value;
			}
		}
		#endregion

		#region EnumeratorEntries
		IEnumeratorEntries enumeratorEntries;
		public IEnumeratorEntries EnumeratorEntries
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.EnumeratorEntries.Get", TraceEventType.Verbose);
				return enumeratorEntries;
			}
			set
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.EnumeratorEntries.Set", TraceEventType.Verbose);
				enumeratorEntries = value;
			}
		}
		#endregion
		
		/// <summary>
		/// Constructor 1
		/// </summary>
		/// <param name="resourceManager">Initialized system resource file access</param>
		/// <param name="nodeId">SYRITIA internal nodeId representing a FDT xml file</param>
		/// <param name="variable">Variable</param>
		/// <param name="enumeratorEntries">EnumeratorEntries</param>
		public EnumeratorVariable(ResourceManager resourceManager, string nodeId, IVariable variable, IEnumeratorEntries enumeratorEntries)
			: base(resourceManager, nodeId)
		{
			this.variable = variable;
			// Variable is required. The enumeration entries may be null and are then left out of
			// the XML.
			if (this.variable == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.Variable", TraceEventType.Error);
				throw new ArgumentNullException("variable");
			}
			this.enumeratorEntries = enumeratorEntries;
		}

		/// <summary>
		/// Constructor 2
		/// Create a "EnumeratorVariable" object from an XmlReader positioned at a EnumeratorVariable element.
		/// </summary>
		/// <param name="resourceManager">Initialized system resource file access</param>
		/// <param name="xmlReader">An XmlReader positioned at the start of a EnumeratorVariable element.</param>
		public EnumeratorVariable(ResourceManager resourceManager, XmlReader xmlReader)
			:base(resourceManager, xmlReader)
		{
			XmlReader childTree = xmlReader.ReadSubtree();
			while(childTree.Read()) // Should read just our element's attributes and elements
			{
				// The child constructors read from the outer reader, so node type and name come
				// from that reader and not from childTree.
				if (xmlReader.NodeType == XmlNodeType.Element)
				{
					switch (xmlReader.Name)
					{
						case "fdt:Variable":
						{
							// A repeated Variable or EnumeratorEntries element replaces the one
							// read before it.
							variable = new Variable(this.resourceManager, xmlReader);
						}
						break;
						case "fdt:EnumeratorEntries":
						{
							enumeratorEntries = new EnumeratorEntries(this.resourceManager, xmlReader);
						}
						break;
					}
				}
			} // end while
			childTree.Close();

			// Unlike DtmVariable, this error is not caught, so a missing Variable makes reading
			// fail with an exception.
			if (variable == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "Variable", TraceEventType.Error);
				throw new ArgumentNullException("variable");
			}
		}

		/// <summary>
		/// This is a clone constructor, that takes a reference to a EnumeratorVariable object and 
		/// does a member for member copy.  It is used in the Clone() method of the EnumeratorVariable object.
		/// </summary>
		/// <param name="enumeratorVariable">EnumeratorVariable object assumed to be fully populated</param>
		public EnumeratorVariable(EnumeratorVariable enumeratorVariable)
			: base(enumeratorVariable)
		{
			// Cloning needs a non-null variable, which the first two constructors make sure of.
			this.variable = enumeratorVariable.Variable.Clone() as IVariable;
			if (enumeratorVariable.EnumeratorEntries != null)
			{
				this.enumeratorEntries = enumeratorVariable.EnumeratorEntries.Clone() as IEnumeratorEntries;
			}
		}

		public override object Clone()
		{
			return new EnumeratorVariable(this);
		}

		public override void WriteInstanceToXml(XmlWriter xmlWriter)
		{
			if (xmlWriter == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
				throw new ArgumentNullException("xmlWriter");
			}

			xmlWriter.WriteStartElement("fdt", "EnumeratorVariable",  @"x-schema:FDTDataTypesSchema.xml");
			WriteBaseAttributes(xmlWriter, true);
			// Variable is always written before EnumeratorEntries.
			variable.WriteInstanceToXml(xmlWriter);
			if (enumeratorEntries != null)
			{
				enumeratorEntries.WriteInstanceToXml(xmlWriter);
			}
			xmlWriter.WriteEndElement();
		} // WriteInstanceToXml
	} // EnumeratorVariable
} // Syritia.Internal.Fdt.Container.XmlWrapper
