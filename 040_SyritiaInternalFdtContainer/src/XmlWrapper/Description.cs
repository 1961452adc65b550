using System;
using System.ComponentModel;
using System.Xml;
using System.Resources;

using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Wraps a DTM project as a Description element, with the save time, the project notes and a
    /// Source child built from the project name.
    /// </summary>
    public class Description : AbstractBaseElement, IDescription
    {
        // Attributes
        [LocalizedDescription("LocDisplayNameDateTime", "LocDescriptionDateTime", typeof(Syritia.Fdt.Container.ContainerResources))]
        public DateTime DateTime
        {
            get { return this.dateTime; }
        }

        [LocalizedDescription("LocDisplayNameComment", "LocDescriptionComment", typeof(Syritia.Fdt.Container.ContainerResources))]
        public string Comment
        {
            get { return this.comment; }
        }

        // Source 1
        [Browsable(false)]
        public ISource Source
        {
            get { return this.source; }
        }

        // Attribute
        private DateTime dateTime;
        private string comment;

        // Source
        private ISource source;
        #region Constructor

        /// <summary>
        /// Create a new description instance for the specified DTM project.
        /// </summary>
        /// <param name="resourceManager">ResourceManager instance</param>
        /// <param name="project">DTM project providing the data contents for the description instance.</param>
        public Description(ResourceManager resourceManager, IProject project)
            : base(resourceManager, ImportExportDocument.GetNextNodeId())
        {
            // The notes are copied once here, so later edits to the project do not reach an
            // existing Description.
            comment = project.Notes;
            // Local time is taken when the object is built, not when it is written, so date and
            // time show the moment of creation.
            dateTime = DateTime.Now;
            // The project name is passed for both Source arguments, so the two values always
            // match.
            source = new Source(resourceManager, project.Name, project.Name);
        }
        #endregion Constructor

        #region Serialization
        // IXmlSerialization methods
        public override void WriteInstanceToXml(System.Xml.XmlWriter xmlWriter)
        {
            // Order matters for XmlWriter: every attribute must be written before the Source
            // child, because attributes cannot follow child content.
            xmlWriter.WriteStartElement("Description");

            // Write base attributes
            base.WriteBaseAttributes(xmlWriter);

            // Write Description attributes
            xmlWriter.WriteAttributeString("date", this.dateTime.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture));
            // Uses 24-hour time, for example 14:05:09, written separately from the yyyy-MM-dd date
            // such as 2024-03-01.
            xmlWriter.WriteAttributeString("time", this.dateTime.ToString("HH:mm:ss"));
            xmlWriter.WriteAttributeString("comment", this.comment);

            // write the child element
            this.source.WriteInstanceToXml(xmlWriter); ;
            xmlWriter.WriteEndElement();
        }
        #endregion Serialization

        /// <summary>
        /// Export elements are written once and not cloned, like the other export elements.
        /// </summary>
        public override object Clone()
        {
            throw new NotImplementedException();
        }
    }
}
