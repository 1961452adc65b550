using System;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// An AbstractBaseStatus is the base class for all the xml classes with the attributes
	/// <ul>
	/// <li>enabled: true if the item which is referred to by the appropriate Status object is available</li>
	/// <li>hidden: true if the item which is referred to by the appropriate Status object should be hidden</li>
	/// <li>separator: true if the Status object is a separator for its appropriate group</li>
	///	</ul>
	/// </summary>
	[Serializable()]
	public abstract class AbstractBaseStatus : AbstractBaseElement
	{
		/// <summary>
		/// The three flags are set only by the constructors and have no setters, so an instance
		/// keeps the state it was built with.
		/// </summary>
		private bool        enabled;    // enabled if available
		private bool        hidden;     // don't show element
		private bool        separator;  // draw a separator line on the screen to separate elements

		/// <summary>
		/// Returns the enabled value.
		/// </summary>
		/// <returns>
		/// true if the item which is referred to by the appropriate Status object is available, false otherwise
		/// </returns>
		public bool Enabled
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Enabled.Get", System.Diagnostics.TraceEventType.Verbose);
				return this.enabled;
			}
		}

		/// <summary>
		/// Returns the Hidden value.
		/// </summary>
		/// <returns>
		/// true if the item which is referred to by the appropriate Status object should be hidden, false otherwise
		/// </returns>
		public bool Hidden
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Hidden.Get", System.Diagnostics.TraceEventType.Verbose);
				return this.hidden;
			}
		}

		/// <summary>
		/// Returns the Separator value.
		/// </summary>
		/// <returns>
		/// true if the Status object is a separator for its appropriate group, false otherwise
		/// </returns>
		public bool Separator
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Separator.Get", System.Diagnostics.TraceEventType.Verbose);
				return this.separator;
			}
		}

		/// <summary>
		/// Constructor with setting all values.
		/// </summary>
		/// <param name="resourceManager">the ResourceManager of the app</param>
		/// <param name="nodeId">the NodeId</param>
		/// <param name="enabled">the enabled value</param>
		/// <param name="hidden">the hidden value</param>
		/// <param name="separator">the separator value</param>
		protected AbstractBaseStatus(ResourceManager resourceManager, string nodeId, bool enabled, bool hidden, bool separator): 
			base(resourceManager, nodeId)
		{
			// The trace call passes the values before they are stored; the placeholder keys pair
			// each value with its label in the resource text.
			TraceWrapper.WriteMessageToLog(traceSource,resourceManager, "AbstractBaseStatus.AbstractBaseStatus", enabled.ToString(), "Placeholder.Hidden", hidden.ToString(), "Placeholder.Separator",separator.ToString(),"Placeholder.NodeId",nodeId, System.Diagnostics.TraceEventType.Verbose);
			this.enabled = enabled;
			this.hidden = hidden;
			this.separator = separator;
		}
		/// <summary>
		/// Constructor with given XmlReader in which the node is set depending on the subclass
		/// (StatusGroup, StandardStatus, DeviceStatus)
		/// </summary>
		/// <param name="resourceManager">the ResourceManager of the app</param>
		/// <param name="xmlReader">the XmlReader</param>
		public AbstractBaseStatus(ResourceManager resourceManager, XmlReader xmlReader): 
			base(resourceManager, xmlReader)
		{
			// XmlConvert.ToBoolean accepts only "true", "false", "1" and "0" (surrounding
			// whitespace allowed); a missing attribute gives null and any other text throws, and
			// none of these exceptions is caught here, so every status element must carry all
			// three attributes.
			this.enabled = XmlConvert.ToBoolean(xmlReader.GetAttribute("enabled"));
			this.hidden = XmlConvert.ToBoolean(xmlReader.GetAttribute("hidden"));
			this.separator = XmlConvert.ToBoolean(xmlReader.GetAttribute("separator"));
		}

		/// <summary>
		/// Constructor with given AbstractBaseStatus object (cloned)
		/// </summary>
		/// <param name="abstractBaseStatus">the AbstractBaseStatus instance</param>
		protected AbstractBaseStatus(AbstractBaseStatus abstractBaseStatus): base(abstractBaseStatus)
		{
			// Values are copied through the public getters, so cloning also writes three verbose
			// trace entries.
			this.enabled = abstractBaseStatus.Enabled;
			this.hidden = abstractBaseStatus.Hidden;
			this.separator = abstractBaseStatus.Separator;
		}
	}
}
