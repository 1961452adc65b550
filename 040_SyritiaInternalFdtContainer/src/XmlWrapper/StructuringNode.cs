/*
 * Exports one non-DTM project node as a StructuringNode element carrying its system tag and name.
 * Its children are written through StructuringSubNodes, which turns DTM proxies into DtmNode
 * entries and other nodes into further StructuringNode instances, so the whole project tree is
 * covered recursively.
 */
namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
	using Syritia.Fdt.Container;
	using Syritia.Fdt.Container.XmlWrapper;
	using System.Resources;
	using System.Xml;

	public class StructuringNode : AbstractBaseElement, IStructuringNode
	{
		#region Properties

		private string identifier;

		public string Identifier
		{
			get
			{
				return identifier;
			}
		}

		private string label;

		public string Label
		{
			get
			{
				return label;
			}
		}

		public string Category
		{
			get
			{
				return null;
			}
		}

		private IStructuringSubNodes structuringSubNodes;

		public IStructuringSubNodes StructuringSubNodes
		{
			get
			{
				return structuringSubNodes;
			}
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Each element takes its id from ImportExportDocument.GetNextNodeId, and the sub nodes are
		/// built here, so the whole subtree is created in this constructor.
		/// </summary>
		public StructuringNode(ResourceManager resourceManager, IProjectNode projectNode):
			base(resourceManager, ImportExportDocument.GetNextNodeId())
		{
            identifier = projectNode.SystemTag.ToString();
			label = projectNode.Name;

			structuringSubNodes = new StructuringSubNodes(resourceManager, projectNode.Children);
		}
		#endregion

		#region WriteInstanceToXml
		/// <summary>
		/// Overriden method to provide an XML string representation of this document element.
		/// </summary>
        public override void WriteInstanceToXml(System.Xml.XmlWriter xmlWriter)
		{
			xmlWriter.WriteStartElement("StructuringNode");
			WriteBaseAttributes(xmlWriter);

			xmlWriter.WriteAttributeString("identifier", identifier);
			xmlWriter.WriteAttributeString("label", label);

			// Children are written inside this element, before it is closed.
			structuringSubNodes.WriteInstanceToXml(xmlWriter);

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
