using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;
using System.Resources;

using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Class <c>StatusInformation</c>.
    /// </summary>
    [Serializable]
    public class StatusInformation : AbstractBaseReadWriteAccessElement ,IStatusInformation
    {
        #region PrivateFields
        /// <summary>
        /// Always holds at least one entry when built by the value or XML constructor. The copy
        /// constructor keeps whatever count the source has.
        /// </summary>
        private IList<IEnumeratorEntry> enumeratorEntries;
        #endregion

        #region PublicProperties
        /// <summary>
        /// Returns the live list, so changes made through it are changes to this element.
        /// </summary>
        public IList<IEnumeratorEntry> EnumeratorEntries
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.EnumeratorEntryCollection.Get",
                    TraceEventType.Verbose);
                return this.enumeratorEntries;
            }  
        }
        #endregion

        #region Constructors
        /// <summary>
        ///  Default constructor, pico constructor.
        /// </summary>
        public StatusInformation(ResourceManager resourceManager, string nodeId, bool readAccess, bool writeAccess, 
            IList<IEnumeratorEntry> enumeratorEntries) :
            base(resourceManager, nodeId, readAccess, writeAccess)
        {
            TraceWrapper.WriteMessageToLogDebug
                (traceSource, resourceManager, "StatusInformation.StatusInformation", readAccess.ToString(),            
                "PlaceHolder.WriteAccess", writeAccess.ToString(), TraceEventType.Verbose);

            // Null and empty lists are both rejected. Unlike Ranges, the check runs before the
            // assignment.
            if (enumeratorEntries == null || enumeratorEntries.Count < 1)
            {
                TraceWrapper.WriteMessageToLog(traceSource,this.resourceManager, "ArgumentNullException.EnumeratorEntries", TraceEventType.Error);
                throw new ArgumentNullException("enumeratorEntries");
            }

            // The caller's list is kept by reference, not copied, so later changes to it show
            // through this object.
            this.enumeratorEntries = enumeratorEntries;
        }
       
        /// <summary>
        /// Creates the StatusInformation element based on information parsed from XML.
        /// </summary>
        /// <remarks>
        /// When StatusInformation object is created, then it is assumed that when the method is called, that the <see cref="System.Xml.XmlReader"/>
        /// is positioned on start element for StatusInformation element. When a method has returned control to its caller the <see cref="System.Xml.XmlReader"/>
        /// on end element of StatusInformation element.
        /// </remarks>
        public StatusInformation(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            this.enumeratorEntries = new List<IEnumeratorEntry>(5);

            // The subtree reader advances the shared position, so xmlReader is what gets tested
            // and handed to EnumeratorEntry.
            XmlReader subTreeReader = xmlReader.ReadSubtree();
            while (subTreeReader.Read())
            {
                // The name must match "fdt:EnumeratorEntry" literally, prefix included.
                if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "fdt:EnumeratorEntry")
                {
                    this.enumeratorEntries.Add(new EnumeratorEntry(this.resourceManager, xmlReader));
                }
            }
            subTreeReader.Close();

            // At least one entry is required. None gives ArgumentNullException.
            if(this.enumeratorEntries.Count < 1)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "EnumeratorEntries", TraceEventType.Error);
                throw new ArgumentNullException("enumeratorEntries");                
            }
        }

        /// <summary> Copy constructor.</summary>
        /// <remarks>
        ///  Need to clone ReadAccess and WriteAccess since it has these member
        /// </remarks> 
        public StatusInformation(StatusInformation statusInformation)
            : base(statusInformation)
        {
            this.enumeratorEntries = new List<IEnumeratorEntry>();

            // clone each enumerator entry of the list
            foreach (EnumeratorEntry enumeratorEntry in statusInformation.EnumeratorEntries)
            {
                this.enumeratorEntries.Add(enumeratorEntry.Clone() as EnumeratorEntry);
            }
        }
        #endregion

        #region Methods
        #region ICloneable stuff
        /// <summary>
        /// Method <c>Clone</c>.
        /// </summary> 
        /// <remarks>
        /// <para> Implements the ICloneable interface. Creates a duplicate <see cref="Syritia.Internal.Fdt.Container.XmlWrapper.StatusInformation"/> object which is
        /// returned as an object. If it should be qualified correct object type, the caller has to make a explicit cast.</para>
        /// </remarks> 
        /// <returns> Returns a duplicate as an <c>Object</c>. </returns> 
        public override object Clone()
        {
            return new StatusInformation(this); 
        }
        #endregion

        #region write to xml stuff        
        /// <summary>
        /// Writes this instance and its nested elements as xml to the supplied <c>XmlWriter</c>.
        /// </summary>        
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            xmlWriter.WriteStartElement("fdt", "StatusInformation", "x-schema:FDTDataTypesSchema.xml");
            // Attributes go out before the nested entries, while the start tag is still open.
            base.WriteBaseAttributes(xmlWriter, true);

            // write each enumerator entry as a nested element
            foreach (IEnumeratorEntry enumeratorEntry in enumeratorEntries)
            {
                enumeratorEntry.WriteInstanceToXml(xmlWriter);
            }
            xmlWriter.WriteEndElement();
        }
        #endregion

        #endregion
    }
}
