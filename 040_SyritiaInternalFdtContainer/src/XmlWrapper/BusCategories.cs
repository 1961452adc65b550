using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// FDT BusCategories tag.
    /// </summary>
    [Serializable]
    public class BusCategories : AbstractBaseElement, IBusCategories
    {
        private readonly IList<IBusCategory> busCategoryList;
        
        /// <summary>
        /// IBusCategory list.
        /// </summary>
        public IList<IBusCategory> BusCategoryList
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BusCategoryList.Get", TraceEventType.Verbose);
                return this.busCategoryList;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="resourceManager">Overridden ResourceManager. Can be null.</param>
        /// <param name="nodeId">Node identifier overriding the elements NodeID.</param>
        /// <param name="busCategoryList">IBusCategory list. Must contain at least one item.</param>
        public BusCategories(ResourceManager resourceManager, string nodeId, IList<IBusCategory> busCategoryList)
            : base(resourceManager, nodeId)
        {
            // The list is kept by reference, without copying, unlike the single-category
            // constructor, which clones its item.
            this.busCategoryList = busCategoryList;
            // The field is assigned before the check, so the exception is thrown after the
            // assignment; the instance is still never returned.
            if (this.busCategoryList == null || this.busCategoryList.Count < 1)
            {
                throw new ArgumentNullException("busCategoryList");
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="resourceManager">Overridden ResourceManager. Can be null.</param>
        /// <param name="nodeId">Node identifier overriding the elements NodeID.</param>
        /// <param name="busCategory">IBusCategory. Must not be null.</param>
        public BusCategories(ResourceManager resourceManager, string nodeId, IBusCategory busCategory)
            : base(resourceManager, nodeId)
        {
            // This list is replaced below before it is used.
            busCategoryList = new List<IBusCategory>(1);
            if (busCategory == null)
            {
                throw new ArgumentNullException("busCategory");
            }

            busCategoryList = new List<IBusCategory>(1);
            // The category is cloned, so later changes to the argument do not affect this
            // instance.
            busCategoryList.Add((IBusCategory)busCategory.Clone());
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="resourceManager">Overridden ResourceManager. Can be null.</param>
        /// <param name="xmlReader">XmlReader set in the correct position. XmlReader.NodeType should be XmlNodeType.Element.</param>
        public BusCategories(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            busCategoryList = new List<IBusCategory>(5);
            // This overwrites the node id that the base reader constructor may have set, and it
            // becomes null when the attribute is absent.
            nodeId = xmlReader.GetAttribute("nodeId");

            XmlReader childReader = xmlReader.ReadSubtree();
            while (childReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element
                    && xmlReader.Name == "fdt:BusCategory")
                {
                    busCategoryList.Add(new BusCategory(this.resourceManager, xmlReader));
                }
            }
            childReader.Close();

            // At least one category is required, and this is checked only after the subtree has
            // been consumed.
            if (busCategoryList.Count < 1)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "BusCategoryList", TraceEventType.Error);
                throw new ArgumentNullException("busCategoryList");
            }
        }

        /// <summary>
        /// Clone constructor
        /// </summary>
        /// <param name="busCategories">BusCategories</param>
        public BusCategories(BusCategories busCategories) : base(busCategories)
        {
            busCategoryList = new List<IBusCategory>(busCategories.BusCategoryList.Count);
            foreach (IBusCategory busCategory in busCategories.BusCategoryList)
            {
                // Each category is cloned, so the copy shares no category objects with the source.
                busCategoryList.Add((IBusCategory)busCategory.Clone());
            }
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns>New instance cloned from the current instance.</returns>
        public override object Clone()
        {
            return new BusCategories(this);
        }

        /// <summary>
        /// Writes instance to xml.
        /// </summary>
        /// <param name="xmlWriter">XmlWriter</param>
		public override void WriteInstanceToXml(XmlWriter xmlWriter)
		{
			if (xmlWriter == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
				throw new ArgumentNullException("xmlWriter");
			}

			xmlWriter.WriteStartElement("fdt", "BusCategories", "x-schema:FDTDataTypesSchema.xml");
			this.WriteBaseAttributes(xmlWriter, true);
			foreach (IBusCategory busCategory in this.busCategoryList)
			{
				busCategory.WriteInstanceToXml(xmlWriter);
			}
			xmlWriter.WriteEndElement();
		}
    }
}
