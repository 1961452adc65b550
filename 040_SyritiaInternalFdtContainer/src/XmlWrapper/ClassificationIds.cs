using System;
using System.Collections.Generic;
using System.Resources;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using System.Xml;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
   /// <summary>
   /// This class represents a list of classificationIds.
   /// </summary>
   [Serializable]
   public class ClassificationIds : AbstractBaseElement, IClassificationIds
   {
      #region members
      
      /// <summary>
      /// The list reference is fixed at construction; its entries can still change.
      /// </summary>
      private readonly IList<IClassificationId> classificationIdList;
      
      /// <summary>
      /// An optional property to default for all items.
      /// </summary>
      private Nullable<ClassificationDomainId> classificationDomainId;

#endregion

      /// <summary>
      /// Gets the classification ID list mandatory element.
      /// </summary>
      public IList<IClassificationId> ClassificationIdList
      {
         get 
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ClassificationIdList.Get", System.Diagnostics.TraceEventType.Verbose);
            return this.classificationIdList; 
         }
      }

      /// <summary>
      /// Gets the classification domain Id optional.
      /// </summary>
      public Nullable<ClassificationDomainId> ClassificationDomainId
      {
         get 
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ClassificationDomainId.Get", System.Diagnostics.TraceEventType.Verbose);
            return this.classificationDomainId; 
         }
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="ClassificationIds"/> class.
      /// </summary>
      /// <param name="resourceManager">The resource manager.</param>
      /// <param name="nodeId">The node id.</param>
      /// <param name="classificationIdList">A List Of Classificaiton Ids.</param>
      /// <param name="classificationDomainId">A classification domain as default for all items.</param>
      public ClassificationIds(ResourceManager resourceManager, string nodeId, IList<IClassificationId> classificationIdList, Nullable<ClassificationDomainId> classificationDomainId)
         : base(resourceManager, nodeId)
      {
         // The caller's list is kept by reference. A null or empty list throws, as at least one
         // entry is required.
         this.classificationIdList = classificationIdList;
         if (this.classificationIdList == null || this.classificationIdList.Count < 1)
         {
            throw new ArgumentNullException("classificationIdList");
         }

         this.classificationDomainId = classificationDomainId;
      }
      
      /// <summary>
      /// Initializes a new instance of the <see cref="ClassificationIds"/> class.
      /// </summary>
      /// <param name="resourceManager">The resource manager.</param>
      /// <param name="nodeId">The node id.</param>
      /// <param name="classificationIdList">The classification ID List.</param>
      public ClassificationIds(ResourceManager resourceManager, string nodeId, IList<IClassificationId> classificationIdList)
         : base(resourceManager, nodeId)
      {
         // The domain id is left null in this overload, so no classificationDomainId attribute is
         // written.
         this.classificationIdList = classificationIdList;
         if (this.classificationIdList == null || this.classificationIdList.Count < 1)
         {
            throw new ArgumentNullException("classificationIdList");
         }
      }
      
      /// <summary>
      /// Initializes a new instance of the <see cref="ClassificationIds"/> class.
      /// </summary>
      /// <param name="resourceManager">The resource manager.</param>
      /// <param name="xmlReader">The XML reader.</param>
      public ClassificationIds(ResourceManager resourceManager, XmlReader xmlReader) : base(resourceManager, xmlReader)
      {
         // Give the collection the best suited initial capacity possible.
         this.classificationIdList = new List<IClassificationId>(3);
         
         this.nodeId = xmlReader.GetAttribute("nodeId");
         // The attribute is read unprefixed, as the writer emits it. A
         // missing attribute leaves the domain null.
         object value = XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "classificationDomainId", typeof(ClassificationDomainId), false);
         if (value != null)
         {
            classificationDomainId = (ClassificationDomainId)(value);
         }

         XmlReader searchReader = xmlReader.ReadSubtree();
         while (searchReader.Read())
         {
            // Only elements named fdt:ClassificationId, as the writer emits them, become entries.
            if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "fdt:ClassificationId")
            {
               classificationIdList.Add(new ClassificationId(this.resourceManager, xmlReader));
            }
         }

         searchReader.Close();
      }


      /// <summary>
      /// Copy constructor for ClassificationIds.
      /// </summary>
      /// <param name="classificationIds">Instance to copy data from.</param>
      public ClassificationIds(ClassificationIds classificationIds)
         : base(classificationIds)
      {
         // Give collection best initial capacity.
         classificationIdList = new List<IClassificationId>(classificationIds.ClassificationIdList.Count);

         // Copy all entries in the list.
         foreach (IClassificationId classificationId in classificationIds.ClassificationIdList)
         {
            // Every entry is cloned, so the copy shares no ClassificationId objects with the
            // source.
            classificationIdList.Add((classificationId.Clone() as IClassificationId));
         }

         classificationDomainId = classificationIds.ClassificationDomainId;
      }

      /// <summary>
      /// This method returns a clone of this instance.
      /// </summary>
      /// <returns>Object as cloned.</returns>
      public override object Clone()
      {
         return new ClassificationIds (this);
      }
      
      /// <summary>
      /// Method writes Xml corresponding to instance using a supplied XmlWriter.
      /// </summary>
      /// <param name="xmlWriter">XmlWriter to write into.</param>
      public override void WriteInstanceToXml(XmlWriter xmlWriter)
      {
         if (xmlWriter == null) 
         {
            TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", System.Diagnostics.TraceEventType.Error);
            throw new ArgumentNullException("xmlWriter");
         }

         xmlWriter.WriteStartElement("fdt", "ClassificationIds", "x-schema:FDTDataTypesSchema.xml");
         WriteBaseAttributes(xmlWriter, true);

         // The attribute is written only when the domain has a value, since this optional default
         // applies to all entries.
         if (classificationDomainId.HasValue)
         {
            xmlWriter.WriteAttributeString("classificationDomainId", classificationDomainId.ToString());
         }

         foreach(IClassificationId classificationId in this.classificationIdList)
         {
            classificationId.WriteInstanceToXml(xmlWriter);
         }

         xmlWriter.WriteEndElement();
      }
   }
}
