/*
 * Holds a list of alarm elements and reads or writes them as one fdt:Alarms element. The list
 * constructor rejects a null or empty list, the single-alarm constructor rejects a null alarm, and
 * the XML constructor builds one Alarm per fdt:Alarm child and rejects a result with none. Clone
 * gives a new list of cloned alarms through the copy constructor.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Reflection;
using System.Resources;
using Trace = Syritia.Fdt.Container.TraceWrapper;

using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// Summary description for Alarms.
	/// </summary>
	[Serializable]
    public class Alarms : AbstractBaseElement, IAlarms 
	{
		#region Elements
		private readonly IList<IAlarm> alarmList;

		#endregion

		#region Properties
		/// <summary>
		/// Returns the live list, so adding or removing through it changes what WriteInstanceToXml
		/// writes.
		/// </summary>
		public IList<IAlarm> AlarmList
        {
			get
            {
				Trace.WriteMessageToLogDebug(
					traceSource,
					resourceManager,
					"Property.alarmList.Get",
					TraceEventType.Verbose);

                return alarmList;
            }
        }

        #endregion

		#region Constructos
		/// <summary>
		/// The caller's list is stored by reference, so later changes the caller makes to it show
		/// through AlarmList; a null or empty list throws ArgumentNullException.
		/// </summary>
		public Alarms( ResourceManager resourceManager, string nodeId, IList<IAlarm> alarmList)
			: base(resourceManager, nodeId)
		{
			this.alarmList = alarmList;

			if (this.alarmList == null || this.alarmList.Count < 1)
			{
				throw new ArgumentNullException("alarmList");
			}
		}
		public Alarms(ResourceManager resourceManager, string nodeId,  IAlarm alarm)
			: base(resourceManager, nodeId)
		{
			alarmList = new List<IAlarm>(1);
			if (alarm == null)
			{
				throw new ArgumentNullException("alarm");
			}
			alarmList.Add(alarm);
		}
		public Alarms(ResourceManager resourceManager, XmlReader xmlReader)
			: base(resourceManager, xmlReader)
		{
			// A capacity of 5 is only a starting size; the list grows as more alarms are read.
			alarmList = new List<IAlarm>(5);
			XmlReader temp = xmlReader.ReadSubtree();
            
            while(temp.Read())
			{
				// Tests the outer reader, which moves with the subtree reader; each nested Alarm
				// reads its own children from that same position.
				if(xmlReader.NodeType == XmlNodeType.Element &&
					xmlReader.Name == "fdt:Alarm")
				{
					alarmList.Add(new Alarm( this.resourceManager, xmlReader));
				}
			}
			temp.Close();

			// An fdt:Alarms element without any fdt:Alarm child is logged and rejected.
			if (alarmList.Count < 1)
			{
				Trace.WriteMessageToLog(
					traceSource,
					this.resourceManager,
					"AlarmList",
					TraceEventType.Error);
				throw new ArgumentNullException("alarmList");
			}
		}
		public Alarms(Alarms alarms)
			: base(alarms)
		{
			// Sizes the new list to the source count and clones each alarm, so the two lists can
			// be changed independently.
			this.alarmList = new List<IAlarm>(alarms.alarmList.Count);
			foreach(IAlarm alarm in alarms.alarmList)
			{
				this.alarmList.Add(alarm.Clone() as IAlarm);
			}
		}
		#endregion
		
		#region Methods Common
		public override object Clone()
		{
			//Create a clone own type
			return new Alarms(this);
		}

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

			xmlWriter.WriteStartElement("fdt", "Alarms", "x-schema:FDTDataTypesSchema.xml");
			this.WriteBaseAttributes(xmlWriter, true);
			
			// Alarms are written in list order inside the single fdt:Alarms element.
			foreach (IAlarm alarm in alarmList)
			{
				alarm.WriteInstanceToXml(xmlWriter);
			}

			xmlWriter.WriteEndElement();			
		}
		#endregion
	}
}
