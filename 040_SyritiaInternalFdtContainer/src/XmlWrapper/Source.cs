namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
	using Syritia.Fdt.Container;
	using Syritia.Fdt.Container.XmlWrapper;
	using System.Resources;
	using System.Xml;
	
	/// <summary>
	/// Header of an export document, naming the container and the top project.
	/// </summary>
	public class Source : AbstractBaseElement, ISource
	{
		#region Properties

		public string Identifier
		{
			// Always null; Identifier is never written out.
			get { return null; }
		}

		/// <summary>
		/// Label of the container;
		/// </summary>
		private string label;

		public string Label
		{
			get
			{
				return this.label;
			}
		}

		// This is an extension of the FDT-standard.
		private string projectName;

		public string ProjectName
		{
			get
			{
				return this.projectName;
			}
		}
		#endregion

		#region Constructors
		/// <param name="resourceManager"></param>
		/// <param name="label">Label of the FDT Container.</param>
		/// <param name="projectName">Name of the top level Project Node.</param>
		public Source(ResourceManager resourceManager, string label, string projectName):
			base(resourceManager, ImportExportDocument.GetNextNodeId())
		{
			this.label = label;
			this.projectName = projectName;
		}
		#endregion

		#region WriteInstanceToXml
        public override void WriteInstanceToXml(System.Xml.XmlWriter xmlWriter)
		{
			xmlWriter.WriteStartElement("Source");

			WriteBaseAttributes(xmlWriter);
			// A null label or projectName leaves that attribute out.
			xmlWriter.WriteAttributeString("label", this.label);
			xmlWriter.WriteAttributeString("projectName", this.projectName);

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
