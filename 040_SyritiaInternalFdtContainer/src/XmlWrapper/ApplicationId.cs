/*
 * Wraps an ApplicationID enumeration value and moves it to and from an appId:ApplicationId element
 * in the FDTApplicationIdSchema namespace. The value comes from the constructor, from the
 * applicationId attribute or from another instance, and the property setter can replace it. Unlike
 * the fdt data-type elements, it writes its base attributes through the one-argument overload.
 */
using System;
using System.Diagnostics;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using System.Resources;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
	[Serializable()]
	public class ApplicationId : AbstractBaseElement, IApplicationId
	{
		private Syritia.Fdt.Container.ApplicationID applicationIdValue;

		public  Syritia.Fdt.Container.ApplicationID ApplicationIdValue
		{
			get 
			{ 
				return applicationIdValue;
			}
			set
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ApplicationIdValue.Set", TraceEventType.Verbose);
				applicationIdValue = value;
			}
		}
    
		public ApplicationId (ResourceManager resourceManager, string nodeId, Syritia.Fdt.Container.ApplicationID applicationID) : base(resourceManager,nodeId)
		{
			TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "ApplicationId.ApplicationId", applicationID.ToString(), "PlaceHolder.NodeId", nodeId, TraceEventType.Verbose);

			applicationIdValue = applicationID;
		}

		public ApplicationId(ResourceManager resourceManager,XmlReader xmlReader) : base(resourceManager,xmlReader)
		{                               
			try
			{        
				string temp = xmlReader.GetAttribute("applicationId");

				// A missing or empty attribute raises an ArgumentNullException that the catch
				// below only logs. The object is still built and keeps the enum's default value.
				if (string.IsNullOrEmpty(temp) )
				{
					throw new ArgumentNullException(temp);
				}

				// Parsing ignores case, so a lower-case member name maps to the same member. A
				// name that is not a member throws an ArgumentException, which this catch does not
				// handle.
				applicationIdValue = (Syritia.Fdt.Container.ApplicationID) Enum.Parse(typeof(Syritia.Fdt.Container.ApplicationID), temp, true);      
			} 
			catch (ArgumentNullException ane)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException", ane.Message, TraceEventType.Error);                           
			}                   
		}

		public ApplicationId(ApplicationId applicationId) : base(applicationId)
		{        
			applicationIdValue = applicationId.ApplicationIdValue;
		}

		public override object Clone()
		{
			return new ApplicationId(this);
		}

		public override void WriteInstanceToXml(XmlWriter xmlWriter)
		{
			if (xmlWriter == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
				throw new ArgumentNullException("xmlWriter");
			}   			
			xmlWriter.WriteStartElement("appId", "ApplicationId", "x-schema:FDTApplicationIdSchema.xml");        
			WriteBaseAttributes(xmlWriter);

			// The value is written as the enum member name, the form the XML constructor parses
			// back.
			xmlWriter.WriteAttributeString("appId", "applicationId", "x-schema:FDTApplicationIdSchema.xml", applicationIdValue.ToString());
  
			xmlWriter.WriteEndElement();         
		}
	}
}
