using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using System.Resources;
using System.Xml;
using System;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
   /// <summary>
   /// This class represents a channel reference.
   /// </summary>
   [Serializable]
   public class ChannelReference : AbstractBaseElement, IChannelReference
   {
      #region members

      /// <summary>
      /// An optional channel information.
      /// </summary>
      private IChannelInformation channelInformation;

      /// <summary>
      /// The id reference as string
      /// </summary>
      private string idRef;

#endregion

      /// <summary>
      /// Gets or sets the channelInformation optional
      /// </summary>
      public IChannelInformation ChannelInformation
      {
         // The property is optional; a null value means no ChannelInformation child is written.
         get 
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ChannelInformation.Get", System.Diagnostics.TraceEventType.Verbose);
            return this.channelInformation; 
         }

         set 
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ChannelInformation.Set", System.Diagnostics.TraceEventType.Verbose);
            this.channelInformation = value; 
         }
      }

      /// <summary>
      /// Gets or sets the idref mandatory.
      /// </summary>
      public string IdRef
      {
         get 
         {
            return this.idRef;
         }

         set 
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.IdRef.Set", System.Diagnostics.TraceEventType.Verbose);
            this.idRef = value; 
         }
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="ChannelReference"/> class.
      /// </summary>
      /// <param name="resourceManager">The resource manager.</param>
      /// <param name="nodeId">The node id.</param>
      /// <param name="idRef">The id ref pointing to an item.</param>
      /// <param name="channelInformation">The channel information.</param>
      public ChannelReference(ResourceManager resourceManager, string nodeId, string idRef, 
         IChannelInformation channelInformation)
         : base(resourceManager, nodeId)
      {
         this.idRef = idRef;

         // An empty idref is rejected the same way as a null one, with ArgumentNullException in
         // both cases.
         if (this.idRef == null || this.idRef.Length < 1) 
         {
            throw new System.ArgumentNullException("idRef");
         }

         this.channelInformation = channelInformation;         
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="ChannelReference"/> class.
      /// </summary>
      /// <param name="resourceManager">The resource manager.</param>
      /// <param name="nodeId">The node id.</param>
      /// <param name="idRef">The id ref pointing to an item.</param>
      public ChannelReference(ResourceManager resourceManager, string nodeId, string idRef)
         : this(resourceManager, nodeId, idRef, null)
      {
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="ChannelReference"/> class.
      /// </summary>
      /// <param name="resourceManager">The resource manager.</param>
      /// <param name="xmlReader">The XML reader.</param>
      public ChannelReference(ResourceManager resourceManager, XmlReader xmlReader) : 
         base(resourceManager, xmlReader)
      {
         // Any ArgumentNullException raised during parsing is logged and then rethrown, so no object
         // comes out of this constructor with a null idref.
         try
         {
            // Check for its children
            XmlReader childReader = xmlReader.ReadSubtree();
                  
            // The idref attribute is read before the loop, while the reader is still on the
            // ChannelReference element.
            this.idRef = xmlReader.GetAttribute("idref");
            if (this.idRef == null) 
            {
               // A missing idref skips reading the children, and the ChannelInformation then stays
               // null.
               throw new ArgumentNullException("idRef");
            }

            while (childReader.Read())
            {
               // The subtree reader moves the underlying reader, so the checks look at xmlReader.
               if (xmlReader.NodeType == XmlNodeType.Element)
               {
                  if (xmlReader.Name == "fdt:ChannelInformation")
                  {
                     this.channelInformation = new ChannelInformation(this.resourceManager, xmlReader);
                  }
               }
            }

            // This Close is skipped when the exception is thrown above.
            childReader.Close();

         }
         catch (ArgumentNullException argumentNullException)
         {
            TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException", argumentNullException.Message, System.Diagnostics.TraceEventType.Error);
            throw;
         }   
      }

      /// <summary>
      /// Copy constructor for channel reference.
      /// If an invalid parameter is passed an exception is thrown.
      /// </summary>
      /// <param name="channelReference">Instance to copy data from.</param>
      public ChannelReference(ChannelReference channelReference)
         : base(channelReference)
      {
         // Cloning a string returns the same instance; strings are immutable, so sharing it does
         // no harm. A null IdRef throws a NullReferenceException here.
         this.idRef = channelReference.IdRef.Clone() as string;

         // The channel information is optional, so it is cloned only when present and otherwise
         // stays null.
         if (channelReference.ChannelInformation != null)
         {
            this.channelInformation = channelReference.ChannelInformation.Clone() as IChannelInformation;
         }
      }
      
      /// <summary>
      /// This method returns a clone of this instance.
      /// <para>The types are REUSED</para>
      /// </summary>
      /// <returns>Object as cloned.</returns>
      public override object Clone()
      {
         return new ChannelReference(this);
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

         xmlWriter.WriteStartElement("fdt", "ChannelReference", "x-schema:FDTDataTypesSchema.xml");
         WriteBaseAttributes(xmlWriter, true);

         // A null idref makes WriteAttributeString write an empty attribute.
         xmlWriter.WriteAttributeString("idref", this.idRef);

         if (this.channelInformation != null)
         {
            this.channelInformation.WriteInstanceToXml(xmlWriter);
         }

         xmlWriter.WriteEndElement();
      }
   }
}
