namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
	using Syritia.Fdt.Container;
	using Syritia.Fdt.Container.XmlWrapper;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Resources;
	using System.Xml;

	/// <summary>
	/// Splits the child project nodes into driver nodes and structuring nodes.
	/// </summary>
	public class StructuringSubNodes : AbstractBaseElement, IStructuringSubNodes
	{
		#region Properties

		private IList<IDtmNode> dtmNodeList = new List<IDtmNode>();
		/// <summary>
		/// Read-only property for accessing the list of Dtm nodes in this instance.
		/// </summary>
		public IList<IDtmNode> DtmNodeList
		{
			get
			{
				return dtmNodeList;
			}
		}

		private IList<IStructuringNode> structuringNodeList = new List<IStructuringNode>();
		/// <summary>
		/// Read-only property for accessing the list of structuring nodes.
		/// </summary>
		public IList<IStructuringNode> StructuringNodeList
		{
			get 
			{ 
				return structuringNodeList; 
			}
		}
		#endregion

		#region Constructors
        public StructuringSubNodes(ResourceManager resourceManager, ReadOnlyCollection<IProjectNode> subNodes):
			base(resourceManager, ImportExportDocument.GetNextNodeId())
		{
			// Anything implementing IDtmProxy counts as a driver; every other node is treated as
			// structuring and recursed into.
			foreach (IProjectNode projectNode in subNodes)
			{
				IDtmProxy dtmProxyNode = projectNode as IDtmProxy;

				if (dtmProxyNode != null)
				{
					dtmNodeList.Add(new DtmNode(resourceManager, dtmProxyNode));
				}
				else
				{
					structuringNodeList.Add(new StructuringNode(resourceManager, projectNode));
				}
			}
		}
		#endregion

		#region WriteInstanceToXml
        public override void WriteInstanceToXml(System.Xml.XmlWriter xmlWriter)
		{
			xmlWriter.WriteStartElement("StructuringSubNodes"); 
			WriteBaseAttributes(xmlWriter);

			// Driver nodes are written before structuring nodes, whatever order the children were
			// given in.
			foreach (IDtmNode dtmNodeElement in dtmNodeList)
			{
				dtmNodeElement.WriteInstanceToXml(xmlWriter);
			}

			foreach (IStructuringNode structuringNodeElement in structuringNodeList)
			{
				structuringNodeElement.WriteInstanceToXml(xmlWriter);
			}

			xmlWriter.WriteEndElement();
		}
		#endregion

		/// <summary>
		/// Export elements are written once and not cloned, like the other export elements.
		/// </summary>
		public override object Clone()
		{
			throw new System.NotImplementedException();
		}
	}
}
