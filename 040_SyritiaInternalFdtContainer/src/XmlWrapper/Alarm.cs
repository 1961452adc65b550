/*
 * Holds one alarm element of the FDT data types schema: an alarm type attribute, an optional unit
 * and up to four alternative payloads (static value, number data, enumeration entries or channel
 * references). The alarmEntry field records which payload is in use. Each payload constructor sets
 * alarmEntry from the payload it was given, and the XML constructor sets it from the last payload
 * element it read. WriteInstanceToXml emits only the payload that alarmEntry names. Clone goes
 * through the copy constructor, which takes a clone of each child element instead of sharing it.
 */
using System;
using System.Diagnostics;
using System.Xml;
using System.Xml.Schema;
using System.Resources;
using System.Reflection;
using Trace = Syritia.Fdt.Container.TraceWrapper;

using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// Summary description for Alarm.
	/// </summary>
	[Serializable]
    public class Alarm : AbstractBaseElement, IAlarm 
	{
		#region Attributes

        private AlarmType alarmType;

		#endregion

		#region Elements
		private IUnit unit;
		private IStaticValue staticValue;
		private INumberData numberData;
		/// <summary>
		/// Readonly and without a setter, so enumeration entries can be given to an alarm only
		/// through a constructor.
		/// </summary>
		private readonly IAlarmEnumerationEntries alarmEnumerationEntries;
		private IChannelReferences channelReferences;

		#endregion

		#region Properties
		public AlarmType AlarmType
        {
			get
            {
				Trace.WriteMessageToLogDebug(
					traceSource,
					resourceManager,
					"Property.AlarmType.Get",
					TraceEventType.Verbose);
                return alarmType;
            }
			set
			{
				Trace.WriteMessageToLogDebug(
					traceSource,
					resourceManager,
					"Property.AlarmType.Set",
					TraceEventType.Verbose);
                alarmType = value;
			}
		}
		public IUnit Unit
        {
			get 
            {
				Trace.WriteMessageToLogDebug(
					traceSource,
					resourceManager,
					"Property.Unit.Get",
					TraceEventType.Verbose);
                return unit;
            }
			set 
			{
				Trace.WriteMessageToLogDebug(
					traceSource,
					resourceManager,
					"Property.Unit.Set",
					TraceEventType.Verbose);
                unit = value;
			}
		}
		public IStaticValue StaticValue
        {
			get 
            {
				Trace.WriteMessageToLogDebug(
					traceSource,
					resourceManager,
					"Property.StaticValue.Get",
					TraceEventType.Verbose);
                return staticValue;
            }
			// Setting a payload here leaves AlarmEntry unchanged, so WriteInstanceToXml writes
			// this value only when AlarmEntry is already ByStatic; the same holds for the
			// NumberData and ChannelReferences setters.
			set 
			{
				Trace.WriteMessageToLogDebug(
					traceSource,
					resourceManager,
					"Property.StaticValue.Set",
					TraceEventType.Verbose);
                staticValue = value;
			}
		}
		public INumberData NumberData
        {
			get 
            {
				Trace.WriteMessageToLogDebug(
					traceSource,
					resourceManager,
					"Property.NumberData.Get",
					TraceEventType.Verbose);
                return numberData;
            }
			set 
			{
                Trace.WriteMessageToLogDebug(
					traceSource,
					resourceManager,
					"Property.NumberData.Set",
					TraceEventType.Verbose);
                numberData = value;
			}
		}
        public IAlarmEnumerationEntries AlarmEnumerationEntries
        {
            get
            {
                Trace.WriteMessageToLogDebug(
					traceSource,
					resourceManager,
					"Property.AlarmEnumerationEntries.Get",
					TraceEventType.Verbose);
                return alarmEnumerationEntries;
            }
        }
		public IChannelReferences ChannelReferences
        {
			get 
            {
                Trace.WriteMessageToLogDebug(
					traceSource,
					resourceManager,
					"Property.ChannelReferences.Get",
					TraceEventType.Verbose);
                return channelReferences;
            }
			set 
			{
				Trace.WriteMessageToLogDebug(
					traceSource,
					resourceManager,
					"Property.ChannelReferences.Set",
					TraceEventType.Verbose);
                channelReferences = value;
			}
		}
        /// <summary>
        /// Selects which of the four payload fields WriteInstanceToXml writes; it has no setter and
        /// is fixed by the constructors.
        /// </summary>
        private AlarmEntry alarmEntry;
        public AlarmEntry AlarmEntry
        {
            get 
            {
				Trace.WriteMessageToLogDebug(
					traceSource,
					resourceManager,
					"Property.AlarmEntry.Get",
					TraceEventType.Verbose);
                return alarmEntry;
            }
        }

        #endregion

		#region Constructos
		/// <summary>
		/// Each payload constructor stores only its own payload; passing null for it gives
		/// AlarmEntry.None, and the alarm is then written with just its type and unit.
		/// </summary>
		public Alarm( ResourceManager resourceManager, string nodeId, AlarmType alarmType, IUnit unit, IStaticValue staticValue)
			: base(resourceManager, nodeId)
		{
            this.alarmType = alarmType;
			this.unit = unit;
			this.staticValue = staticValue;

			if (this.staticValue != null)
			{
				this.alarmEntry = AlarmEntry.ByStatic;
			}
			else
			{
				this.alarmEntry = AlarmEntry.None;
			}
		}
		public Alarm(ResourceManager resourceManager, string nodeId, AlarmType alarmType, IUnit unit, INumberData numberData)
			: base(resourceManager, nodeId)
		{
            this.alarmType = alarmType;
			this.unit = unit;
            this.numberData = numberData;

			if (this.numberData != null)
			{
				this.alarmEntry = AlarmEntry.ByData;
			}
			else
			{
				this.alarmEntry = AlarmEntry.None;
			}
		}
		public Alarm( ResourceManager resourceManager, string nodeId, AlarmType alarmType, IUnit unit, IAlarmEnumerationEntries alarmEnumerationEntries)
			: base(resourceManager, nodeId)
		{
            this.alarmType = alarmType;
            this.unit = unit;
            this.alarmEnumerationEntries = alarmEnumerationEntries;

            if (this.alarmEnumerationEntries != null)
            {
                this.alarmEntry = AlarmEntry.ByEnumeration;
            }
            else
            {
                this.alarmEntry = AlarmEntry.None;
            }
		}
		/// <summary>
		/// Takes the concrete ChannelReferences type, while the other payload constructors take
		/// interfaces; a null argument again gives AlarmEntry.None.
		/// </summary>
		public Alarm(ResourceManager resourceManager, string nodeId, AlarmType alarmType, IUnit unit, ChannelReferences channelReferences)
			: base(resourceManager, nodeId)
		{
            this.alarmType = alarmType;
			this.unit = unit;
			this.channelReferences = channelReferences;

			if (this.channelReferences != null)
			{
				this.alarmEntry = AlarmEntry.ByChannel;
			}
			else
			{
				this.alarmEntry = AlarmEntry.None;
			}
		}
		/// <summary>
		/// An alarm with no payload; writing it gives only the alarmType attribute and the unit, if
		/// any.
		/// </summary>
		public Alarm(ResourceManager resourceManager, string nodeId, AlarmType alarmType, IUnit unit)
			: base(resourceManager, nodeId)
		{
            this.alarmType = alarmType;
			this.unit = unit;
			this.alarmEntry = AlarmEntry.None;
		}
		/// <summary>
		/// Reads the alarmType attribute, then walks this element's subtree and builds a child
		/// object for each recognised element, each child reading from the same reader at its
		/// current position.
		/// </summary>
		public Alarm(ResourceManager resourceManager, XmlReader xmlReader)
			: base(resourceManager, xmlReader)
		{
			XmlReader temp;
			object tempObj;
            int tempInt = 0;

            // When GetAttributeAsEnum gives null, alarmType keeps the default value of its enum
            // type.
            tempObj = XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "alarmType", typeof(AlarmType), false);
            if (tempObj != null)
            {
                alarmType = (AlarmType)tempObj;
            }
            // ReadSubtree gives a reader limited to this element; the loop tests the outer
            // reader's NodeType and Name, which move along with the subtree reader.
            temp = xmlReader.ReadSubtree();
			while(temp.Read())
			{
				// Only element nodes are matched; end tags, text and whitespace in the subtree
				// fall through.
				if(xmlReader.NodeType == XmlNodeType.Element)
				{
					// Names are compared with the fdt prefix included, so an element under another
					// prefix is not matched.
					switch(xmlReader.Name)
					{
						case "fdt:Unit":
							this.unit = new Unit( this.resourceManager, xmlReader);
							break;
						case "fdt:StaticValue":
							this.staticValue = new StaticValue( this.resourceManager, xmlReader);
							this.alarmEntry = AlarmEntry.ByStatic;
							break;
						case "fdt:NumberData":
							this.numberData = new NumberData( this.resourceManager, xmlReader);
							this.alarmEntry = AlarmEntry.ByData;
							break;
						case "fdt:AlarmEnumerationEntries":
							this.alarmEnumerationEntries = new AlarmEnumerationEntries( this.resourceManager, xmlReader);
							this.alarmEntry = AlarmEntry.ByEnumeration;
							break;
						case "fdt:ChannelReferences":
							// Goes through the ChannelReferences setter, so a verbose trace
							// message is logged as well.
							this.ChannelReferences = new ChannelReferences( this.resourceManager, xmlReader);
							this.alarmEntry = AlarmEntry.ByChannel;
							break;
					}
				}
			}
			temp.Close();

			//Perform some plausibilty checks
			if (staticValue != null)
				tempInt++;
			if (numberData != null)
				tempInt++;
			if (alarmEnumerationEntries != null)
				tempInt++;
			if (channelReferences != null)
				tempInt++;
			// Counts the payloads found: for example, an alarm holding both fdt:StaticValue and
			// fdt:NumberData gives 2 and is rejected with an ArgumentException after logging,
			// while zero or one payload passes.
			if (tempInt > 1)
			{
				Trace.WriteMessageToLog(
					traceSource,
					this.resourceManager,
					"ToManyVariablesIntialized",
					TraceEventType.Error);
				throw new ArgumentException();
			}
		}
		/// <summary>
		/// Each non-null child is replaced by its Clone result rather than shared by reference;
		/// null children stay null in the copy.
		/// </summary>
		public Alarm(Alarm alarm)
			: base(alarm)
		{
            alarmType = alarm.AlarmType;

			if (alarm.Unit != null)
				this.unit = alarm.Unit.Clone() as IUnit;

			if (alarm.StaticValue != null)
				this.staticValue = alarm.StaticValue.Clone() as IStaticValue;

			if (alarm.NumberData != null)
				this.numberData = alarm.NumberData.Clone() as INumberData;

			if (alarm.AlarmEnumerationEntries != null)
				this.alarmEnumerationEntries = alarm.AlarmEnumerationEntries.Clone() as IAlarmEnumerationEntries;

			if (alarm.ChannelReferences != null)
				this.channelReferences = alarm.ChannelReferences.Clone() as IChannelReferences;

			// AlarmEntry is copied as is, so the copy writes the same payload as the source.
			alarmEntry = alarm.AlarmEntry;
		}
		#endregion
		
		#region Methods Common
		/// <summary>
		/// Deep copy through the copy constructor; the result is typed as object to match the base
		/// signature.
		/// </summary>
		public override object Clone()
		{
			//Create a clone own type
			return new Alarm(this);
		}

		/// <summary>
		/// Writes an fdt:Alarm element with the base attributes, the alarmType attribute as its
		/// enum name, the unit if present, and then the payload that alarmEntry selects.
		/// </summary>
		public override void WriteInstanceToXml(XmlWriter xmlWriter)
		{
			if (xmlWriter == null) 
			{
				Trace.WriteMessageToLog(
					traceSource,
					resourceManager,
					"ArgumentNullException.XmlWriter",
					TraceEventType.Error);
				throw new ArgumentNullException("xmlWriter");
			}

			xmlWriter.WriteStartElement("fdt", "Alarm", "x-schema:FDTDataTypesSchema.xml");
			this.WriteBaseAttributes(xmlWriter, true);
			xmlWriter.WriteAttributeString("alarmType", this.alarmType.ToString());
			if (unit != null)
				this.unit.WriteInstanceToXml(xmlWriter);

            // Only the payload named by alarmEntry is written; with None, or when that payload
            // field is null, the element holds no payload.
            switch (alarmEntry)
            {
			    case AlarmEntry.ByStatic:
				    if (staticValue != null)
					    staticValue.WriteInstanceToXml(xmlWriter);
				    break;
			    case AlarmEntry.ByData:
				    if (numberData != null)
					    numberData.WriteInstanceToXml(xmlWriter);
				    break;
			    case AlarmEntry.ByEnumeration:
					if (alarmEnumerationEntries != null)
						alarmEnumerationEntries.WriteInstanceToXml(xmlWriter);
				    break;
			    case AlarmEntry.ByChannel:
					if (channelReferences != null)
						channelReferences.WriteInstanceToXml(xmlWriter);
				    break;
            }

			xmlWriter.WriteEndElement();			
		}
		#endregion
	}
}
