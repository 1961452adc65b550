using System;
using System.Resources;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using System.Xml;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
   /// <summary>
   /// This class represents a classification Id.
   /// </summary>
   [Serializable]
   public class ClassificationId : AbstractBaseElement, IClassificationId
   {
      /// <summary>
      /// The value is an enum, not nullable, so it always holds a value.
      /// </summary>
      private Syritia.Fdt.Container.ClassificationId classificationIdValue;

      /// <summary>
      /// Gets the classification ID mandatory element.
      /// </summary>
      public Syritia.Fdt.Container.ClassificationId ClassificationIdValue
      {
         get 
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ClassificationIdValue.Get", System.Diagnostics.TraceEventType.Verbose);
            return this.classificationIdValue; 
         }
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="ClassificationId"/> class.
      /// </summary>
      /// <param name="resourceManager">The resource manager.</param>
      /// <param name="nodeId">The node id.</param>
      /// <param name="classificationIdValue">A classification id.</param>
      public ClassificationId(ResourceManager resourceManager, string nodeId, Syritia.Fdt.Container.ClassificationId classificationIdValue)
         : base(resourceManager, nodeId)
      {
         // The enum value is stored without a check that it is defined.
         this.classificationIdValue = classificationIdValue;
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="ClassificationId"/> class.
      /// </summary>
      /// <param name="resourceManager">The resource manager.</param>
      /// <param name="xmlReader">The XML reader.</param>
      public ClassificationId(ResourceManager resourceManager, XmlReader xmlReader) : base(resourceManager, xmlReader)
      {
         this.nodeId = xmlReader.GetAttribute("nodeId");         
         // The attribute name is read without a prefix, as the writer emits it. If the helper
         // returns null for a missing attribute, the unboxing cast throws NullReferenceException.
         this.classificationIdValue = (Syritia.Fdt.Container.ClassificationId)XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "classificationId", typeof(Syritia.Fdt.Container.ClassificationId), false);
      }

      /// <summary>
      /// Copy constructor for ClassificationId.
      /// </summary>
      /// <param name="classificationId">Instance to copy data from.</param>
      public ClassificationId(ClassificationId classificationId)
         : base(classificationId)
      {
         // The enum is copied by value.
         this.classificationIdValue = classificationId.ClassificationIdValue;
      }
      
      /// <summary>
      /// This method returns a clone of this instance.
      /// </summary>
      /// <returns>object as cloned.</returns>
      public override object Clone()
      {
         return new ClassificationId (this);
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

         xmlWriter.WriteStartElement("fdt", "ClassificationId", "x-schema:FDTDataTypesSchema.xml");
         WriteBaseAttributes(xmlWriter, true);
         // The enum is written by its member name through ToString. An undefined value comes out
         // as its number.
         xmlWriter.WriteAttributeString("classificationId", this.classificationIdValue.ToString());
         xmlWriter.WriteEndElement();
      }
   }
}
