using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Resources;
using System.Security.Permissions;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;


namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// Summary description for DtmVariable.
	/// </summary>
	[Serializable()]
	public class DtmVariable : AbstractBaseElement, IDtmVariable
	{
		#region SemanticInformations
		/// <summary>
		/// The list is shared with whatever caller passed it in, so a change made through the
		/// property shows up in both places.
		/// </summary>
		readonly IList<ISemanticInformation> semanticInformations;

		public IList<ISemanticInformation> SemanticInformations
		{
			get 
			{ 
				// Every property access writes a verbose trace entry, including reads done while
				// this element is being cloned or written out.
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.SemanticInformations.Get", TraceEventType.Verbose);
				return this.semanticInformations; 
			}
		}
		#endregion
		#region Value
		IValue value;
		public IValue Value
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Value.Get", TraceEventType.Verbose);
				return value;
			}
			set
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Value.Set", TraceEventType.Verbose);
				this.value = value;
			}
		}
		#endregion
		#region StatusInformation
		IStatusInformation statusInformation;
		public IStatusInformation StatusInformation
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.StatusInformation.Get", TraceEventType.Verbose);
				return this.statusInformation;
			}
			set
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.StatusInformation.Set", TraceEventType.Verbose);
				this.statusInformation = value;
			}
		}
		#endregion
		#region Unit
		IUnit unit;
		public IUnit Unit
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Unit.Get", TraceEventType.Verbose);
				return unit;
			}
			set
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Unit.Set", TraceEventType.Verbose);
				this.unit = value;
			}
		}
		#endregion
		#region Ranges
		IRanges ranges;
		public IRanges Ranges
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Ranges.Get", TraceEventType.Verbose);
				return ranges;
			}
			set
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Ranges.Set", TraceEventType.Verbose);
				this.ranges = value;
			}
		}
		#endregion
		#region StatusFlag
		StatusFlag? statusFlag;
		public StatusFlag? StatusFlag
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.StatusFlag.Get", TraceEventType.Verbose);
				return statusFlag;
			}
			set
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.StatusFlag.Set", TraceEventType.Verbose);
				this.statusFlag = value;
			}
		}
		#endregion
		#region Name
		string name;
		public string Name
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Name.Get", TraceEventType.Verbose);
				return name;
			}
			set
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Name.Set", TraceEventType.Verbose);
				name = value;
			}
		}
		#endregion
		#region Descriptor
		string descriptor;
		public string Descriptor
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Descriptor.Get", TraceEventType.Verbose);
				return descriptor;
			}
			set
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Descriptor.Set", TraceEventType.Verbose);
				descriptor = value;
			}
		}
		#endregion

		/// <summary>
		/// Constructor 1
		/// </summary>
		/// <param name="resourceManager">Initialized system resource file access</param>
		/// <param name="nodeId">SYRITIA internal nodeId representing a FDT xml file</param>
		/// <param name="value">Value</param>
		/// <param name="name">String. Will not be null or zero length.</param>
		/// <param name="unit">Unit entry</param>
		/// <param name="ranges">Ranges</param>
		/// <param name="statusFlag">StatusFlag entry</param>
		/// <param name="statusInformation">StatusInformation entry</param>
		/// <param name="semanticInformations">SemanticInformation list entry</param>
		public DtmVariable(ResourceManager resourceManager, string nodeId, IValue value, string name, IUnit unit, IRanges ranges, StatusFlag statusFlag, IStatusInformation statusInformation, IList<ISemanticInformation> semanticInformations)
			: base(resourceManager, nodeId)
		{
			// statusFlag.ToString() runs before any argument is checked, so this trace entry is
			// written even when the constructor goes on to throw.
			TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "DtmVariable.DtmVariable", statusFlag.ToString(), TraceEventType.Verbose);

			this.value = value;
			// Value is required here and in the XML reader constructor, and WriteInstanceToXml and
			// the clone constructor call it without checking for null.
			if (this.value == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.Value", TraceEventType.Error);
				throw new ArgumentNullException("value");
			}

			this.name = name;
			// A null or empty name is reported as ArgumentNullException, the same exception type
			// used for a missing value.
			if (this.name == null || this.name.Length < 1) 
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.Name", TraceEventType.Error);
				throw new ArgumentNullException("name");
			}

			this.unit = unit;
			this.ranges = ranges;
			this.statusFlag = statusFlag;
			this.statusInformation = statusInformation;
			this.semanticInformations = semanticInformations;
		}

		/// <summary>
		/// Constructor 2, creates a SemanticInformation List having just one entry, 
		/// i.e. "semanticInformation" entry.
		/// </summary>
		/// <param name="resourceManager">Initialized system resource file access</param>
		/// <param name="nodeId">SYRITIA internal nodeId representing a FDT xml file</param>
		/// <param name="value">Value</param>
		/// <param name="name">String. Will not be null or zero length.</param>
		/// <param name="statusFlag">Nullable StatusFlag</param>
		/// <param name="unit">Unit entry</param>
		/// <param name="ranges">Ranges</param>
		/// <param name="statusInformation">StatusInformation entry</param>
		/// <param name="semanticInformation">SemanticInformation entry</param>
		public DtmVariable(ResourceManager resourceManager, string nodeId, IValue value, string name, StatusFlag? statusFlag, IUnit unit, IRanges ranges, IStatusInformation statusInformation, ISemanticInformation semanticInformation)
			: base(resourceManager, nodeId)
		{
			TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "DtmVariable.DtmVariable", statusFlag.ToString(), TraceEventType.Verbose);

			this.value = value;
			if (this.value == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.Value", TraceEventType.Error);
				throw new ArgumentNullException("value");
			}

			this.name = name;
			if (this.name == null || this.name.Length < 1) 
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.Name", TraceEventType.Error);
				throw new ArgumentNullException("name");
			}

			this.unit = unit;
			this.ranges = ranges;
			this.statusFlag = statusFlag;
			this.statusInformation = statusInformation;
			// With a null semanticInformation the list stays null instead of empty, and
			// WriteInstanceToXml and the clone constructor both allow for that.
			if (semanticInformation != null)
			{
				// We know how many elements we are going to put into the list!
				this.semanticInformations = new List<ISemanticInformation>(1);
				this.semanticInformations.Add(semanticInformation);
			}
		}

		/// <summary>
		/// Constructor 3
		/// </summary>
		/// <param name="resourceManager">Initialized system resource file access</param>
		/// <param name="nodeId">SYRITIA internal nodeId representing a FDT xml file</param>
		/// <param name="value">Value</param>
		/// <param name="name">String. Will not be null or zero length.</param>
		public DtmVariable(ResourceManager resourceManager, string nodeId, IValue value, string name)
			: this(resourceManager, nodeId, value, name, null, null, null, null, null)
		{
		}

		/// <summary>
		/// Constructor 4
		/// Create a "DtmVariable" object from an XmlReader positioned at a DtmVariable element.
		/// </summary>
		/// <param name="resourceManager">Initialized system resource file access</param>
		/// <param name="xmlReader">An XmlReader positioned at the start of a DtmVariable element.</param>
		public DtmVariable(ResourceManager resourceManager, XmlReader xmlReader)
			: base(resourceManager, xmlReader)
		{
			try
			{
				// The reader constructor always creates a list, so a variable read from XML has an
				// empty list, never null, when no SemanticInformation children are present.
				this.semanticInformations = new List<ISemanticInformation>(5);

				// An empty name attribute is accepted here, unlike in the other constructors, and
				// only a missing attribute counts as an error.
				name = xmlReader.GetAttribute("name");
				if (name == null)
				{
					throw new ArgumentNullException("name");
				}

				descriptor = xmlReader.GetAttribute("descriptor");

				// When the statusFlag attribute is absent the field stays null, and
				// WriteInstanceToXml then leaves the attribute out.
				object tempStatusFlag = XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "statusFlag", typeof(StatusFlag), false);
				if (tempStatusFlag != null)
				{
					statusFlag = (StatusFlag)tempStatusFlag;
				}

				XmlReader childTree = xmlReader.ReadSubtree();
				// The subtree reader moves the outer reader forward, so node type and name are
				// read from xmlReader itself. Each child constructor is handed that same reader,
				// already positioned on the child element.
				while(childTree.Read()) // Should read just our element's attributes and elements
				{
					if (xmlReader.NodeType == XmlNodeType.Element)
					{
						// Element names are compared with their "fdt:" prefix, so a document that
						// binds the same namespace to another prefix will not match. Unknown
						// elements are skipped without comment.
						switch (xmlReader.Name)
						{
							case "fdt:SemanticInformation":
							{
								this.semanticInformations.Add(new SemanticInformation(this.resourceManager, xmlReader));
							}
							break;
							case "fdt:Value":
							{
								Value val = new Value(this.resourceManager, xmlReader);
								// If Value appears more than once, the last one read replaces the
								// earlier ones. The same applies to Unit, Ranges and
								// StatusInformation.
								value = val;
							}
							break;
							case "fdt:Unit":
							{
								Unit u = new Unit(this.resourceManager, xmlReader);
								unit = u;
							}
							break;
							case "fdt:Ranges":
							{
								Ranges r = new Ranges(this.resourceManager, xmlReader);
								ranges = r;
							}
							break;
							case "fdt:StatusInformation":
							{
								StatusInformation s = new StatusInformation(this.resourceManager, xmlReader);
								statusInformation = s;
							}
							break;
						} // end switch
					}
				} // end while
				childTree.Close();

				if (this.value == null)
				{
					TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "Value", TraceEventType.Error);
					throw new ArgumentNullException("value");
				}
			}
			catch (ArgumentNullException argNullEx)
			{
				TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException", argNullEx.Message, TraceEventType.Error);
				throw;
			}
		}

		/// <summary>
		/// This is a clone constructor, that takes a reference to a DtmVariable object and does a member
		/// for member copy.  It is used in the Clone() method of the DtmVariable object.
		/// </summary>
		/// <param name="dtmVariable">DtmVariable object assumed to be fully populated</param>
		public DtmVariable(DtmVariable dtmVariable)
			: base(dtmVariable)
		{
			// Value is cloned without a null check, so the source must have a value.
			this.value = dtmVariable.Value.Clone() as IValue;
			this.name = GetClonedString(dtmVariable.Name);
			if (dtmVariable.Unit != null)
			{
				this.unit = dtmVariable.Unit.Clone() as IUnit;
			}
			if (dtmVariable.Ranges != null)
			{
				this.ranges = dtmVariable.Ranges.Clone() as IRanges;
			}
			if (dtmVariable.StatusInformation != null)
			{
				this.statusInformation = dtmVariable.StatusInformation.Clone() as IStatusInformation;
			}
			IList<ISemanticInformation> list = dtmVariable.SemanticInformations; 
			// A null list stays null in the copy, so an object built by constructor 2 keeps that
			// state after cloning.
			if (list != null)
			{
				// We know how many elements we are going to put into the list!
				this.semanticInformations = new List<ISemanticInformation>(list.Count);
				foreach (ISemanticInformation semanticInformation in list)
				{
					this.semanticInformations.Add(semanticInformation.Clone() as ISemanticInformation);
				}
			}
			this.statusFlag = dtmVariable.StatusFlag;
			this.descriptor = GetClonedString(dtmVariable.Descriptor);
		}

		public override object Clone()
		{
			return new DtmVariable(this);
		}

		public override void WriteInstanceToXml(XmlWriter xmlWriter)
		{
			if (xmlWriter == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
				throw new ArgumentNullException("xmlWriter");
			}

			// Children go in a fixed order: SemanticInformation, then Value, Unit, Ranges and
			// StatusInformation. Reading accepts them in any order.
			xmlWriter.WriteStartElement("fdt", "DtmVariable",  @"x-schema:FDTDataTypesSchema.xml");
			WriteBaseAttributes(xmlWriter, true);
			xmlWriter.WriteAttributeString("name", name);
			if (descriptor != null)
			{
				xmlWriter.WriteAttributeString("descriptor", descriptor);
			}
			if (statusFlag != null)
			{
				// The nullable enum prints its member name, for example "X" for StatusFlag.X, so
				// it reads back through GetAttributeAsEnum.
				xmlWriter.WriteAttributeString("statusFlag", statusFlag.ToString());
			}
			if (semanticInformations != null && semanticInformations.Count > 0)
			{
				foreach (ISemanticInformation semanticInformation in semanticInformations)
				{
					semanticInformation.WriteInstanceToXml(xmlWriter);
				}
			}
			// Writing needs a non-null value. The reader constructor throws rather than leave
			// the value null.
			value.WriteInstanceToXml(xmlWriter);
			if (unit != null)
			{
				unit.WriteInstanceToXml(xmlWriter);
			}
			if (ranges != null)
			{
				ranges.WriteInstanceToXml(xmlWriter);
			}
			if (statusInformation != null)
			{
				statusInformation.WriteInstanceToXml(xmlWriter);
			}
			xmlWriter.WriteEndElement();
		} // WriteInstanceToXml
	} // DtmVariable
} // Syritia.Internal.Fdt.Container.XmlWrapper
