/*
 * Models one process channel's signal description: its tag and id, data and signal type, an
 * optional application id, and optional sub-objects (enumerators, unit, alarms, ranges, substitute
 * value, dead band). Instances come from plain arguments, from the attributes of the current XML
 * element, or from another instance through the clone constructor. Child elements arrive one at a
 * time through ReadBaseElements, and output goes through WriteBaseAttributes and
 * WriteBaseElements. The signal-facing members work out names, paths and DTM links from the owning
 * process channel proxy and from the project tree that TreeMethods.GetSubTreeToChild walks.
 * IIOSignal.DataType and UsedBitWidth return fields that, in this class, only
 * ConvertFdtChannelDataToIecType assigns, so that method must run before they carry meaning.
 */
#region Using directives

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
   using System;
   using System.Collections.Generic;
   using System.Diagnostics;
   using System.Resources;
   using System.Xml;

   using Syritia.Fdt.Container;
   using Syritia.Fdt.Container.XmlWrapper;
   using Syritia.SignalConnection;

using IRanges = Syritia.Fdt.Container.XmlWrapper.IRanges;

#endregion

   /// <summary>
   /// Abstract base for channel records; each subclass must supply Address. For every optional
   /// sub-object, null means absent, and the writer then leaves out its element.
   /// </summary>
   [Serializable]
   public abstract class FdtChannelData : AbstractBaseElement, IFdtChannelData, ICloneable, IDtmSignal, IFieldbusSignal, IIOSignal
   {
      /// <summary>
      /// Owning process channel, kept only when the supplied proxy is the concrete
      /// ProcessChannelProxy. Name, FullName, DeviceName and the DTM lookups read through it
      /// without a null test; ChannelPath and GetChannelPath test it first.
      /// </summary>
      readonly ProcessChannelProxy parent;

      /// <summary>
      /// Readonly reference that holds every SemanticInformation child. ReadBaseElements appends to
      /// it, and the clone constructor fills a fresh list with copied items.
      /// </summary>
      internal readonly IList<ISemanticInformation> semanticInformations;

      /// <summary>
      /// This field and the optional sub-object fields below hold one instance each.
      /// ReadBaseElements replaces the stored value when a matching element is read, and the
      /// property setters accept null.
      /// </summary>
      internal IBitEnumeratorEntries bitEnumeratorEntries;

      internal IEnumeratorEntries enumeratorEntries;

      internal IUnit unit;

      internal IAlarms alarms;

      internal IRanges ranges;

      internal ISubstituteValue substituteValue;

      internal IDeadBand deadBand;

      /// <summary>
      /// Nullable, because the applicationId attribute is optional: the reader leaves it null when
      /// the attribute is absent, and the writer emits the attribute only when it has a value.
      /// </summary>
      internal ApplicationID? applicationID;

      internal DataType dataType;

      internal SignalType signalType;

      internal string tag;

      internal string id;

      internal string descriptor;

      internal string frameApplicationTag;

      /// <summary>
      /// Has no setter; SetSignalProviderSystemNameOnce is the only place that assigns it, and only
      /// while it is still null or empty.
      /// </summary>
      internal string signalProviderSystemName;

      internal bool protectedByChannelAssignment;

      /// <summary>
      /// Returned by IIOSignal.DataType; holds the enum default until
      /// ConvertFdtChannelDataToIecType runs.
      /// </summary>
      internal IecType iecType;

      /// <summary>
      /// Zero when the bit length exactly fills the chosen type or the type has no partial form;
      /// otherwise it holds the bit length itself, e.g. 12 for a 12-bit Int mapped to Int.
      /// </summary>
      internal int usedBitWidth;

      /// <summary>
      /// Checks the proxy, then tag, then id, in that order. A null in any of them raises an
      /// ArgumentNullException that the catch block logs and does not rethrow, so construction
      /// still completes. Every field after the failing check keeps its default; for example, a
      /// null tag leaves id, the semantic list and all optional values unset.
      /// </summary>
      protected FdtChannelData(
         ResourceManager resourceManager,
         string nodeId,
         IProcessChannelProxy processChannelProxy,
         string tag,
         string id,
         bool protectedByChannelAssignment,
         DataType dataType,
         SignalType signalType,
         string descriptor,
         string frameApplicationTag,
         ApplicationID? applicationID,
         IList<ISemanticInformation> sematicInformations,
         IBitEnumeratorEntries bitEnumeratorEntries,
         IEnumeratorEntries enumeratorEntries,
         IUnit unit,
         IAlarms alarms,
         IRanges ranges,
         ISubstituteValue substituteValue,
         IDeadBand deadBand)
         : base(resourceManager, nodeId)
      {
         TraceWrapper.WriteMessageToLogDebug(
            traceSource,
            this.resourceManager,
            "AbstractBaseFdtChannel.AbstractBaseFdtChannel",
            TraceEventType.Verbose);

         try
         {
            // parent becomes null when the proxy is not a ProcessChannelProxy, because the check
            // below only rejects a null argument.
            this.parent = processChannelProxy as ProcessChannelProxy;
            if (processChannelProxy == null)
            {
               throw new ArgumentNullException("processChannelProxy");
            }

            this.tag = tag;
            if (this.tag == null)
            {
               throw new ArgumentNullException("tag");
            }

            this.id = id;
            if (this.id == null)
            {
               throw new ArgumentNullException("id");
            }

            // A supplied list is stored by reference, so later changes made through
            // SemanticInformations are visible to whoever passed it in. A null list is replaced
            // with an empty one of capacity 3.
            this.semanticInformations = sematicInformations;
            if (this.semanticInformations == null)
            {
               this.semanticInformations = new List<ISemanticInformation>(3);
            }

            // The remaining values are stored as given, and null is accepted for each of them.
            this.protectedByChannelAssignment = protectedByChannelAssignment;
            this.descriptor = descriptor;
            this.frameApplicationTag = frameApplicationTag;
            this.dataType = dataType;
            this.signalType = signalType;
            this.applicationID = applicationID;

            this.bitEnumeratorEntries = bitEnumeratorEntries;
            this.enumeratorEntries = enumeratorEntries;
            this.unit = unit;
            this.alarms = alarms;
            this.ranges = ranges;
            this.substituteValue = substituteValue;
            this.deadBand = deadBand;
         }
         catch (ArgumentNullException argumentNullException)
         {
            // The exception is only logged here; the caller gets an instance without being told
            // that validation failed.
            TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException", argumentNullException.Message, TraceEventType.Error);
         }
      }

      /// <summary>
      /// Short form that passes null for the descriptor, the frame application tag, the application
      /// id, the semantic list and every sub-object. The semantic list then becomes an empty list
      /// in the main constructor.
      /// </summary>
      protected FdtChannelData(
         ResourceManager resourceManager,
         string nodeId,
         IProcessChannelProxy processChannelProxy,
         string tag,
         string id,
         bool protectedByChannelAssignment,
         DataType dataType,
         SignalType signalType)
         : this(resourceManager, nodeId, processChannelProxy, tag, id, protectedByChannelAssignment, dataType, signalType, null, null, null, null, null, null, null, null, null, null, null)
      {
      }

      /// <summary>
      /// Reads only the attributes of the current element. Tag, id, descriptor, dataType and
      /// signalType are read in the data types schema namespace, applicationId in the application
      /// id namespace, and protectedByChannelAssignment and frameApplicationTag without a
      /// namespace. Child elements are left to ReadBaseElements.
      /// </summary>
      protected FdtChannelData(
         ResourceManager resourceManager,
         XmlReader xmlReader,
         IProcessChannelProxy processChannelProxy)
         : base(resourceManager, xmlReader)
      {
         try
         {
            this.parent = processChannelProxy as ProcessChannelProxy;
            if (processChannelProxy == null)
            {
               throw new ArgumentNullException("processChannelProxy");
            }

            // Starts empty because SemanticInformation children are added later, one per element,
            // by ReadBaseElements.
            this.semanticInformations = new List<ISemanticInformation>(3);

            // GetAttribute with a namespace returns null when the attribute is absent. That leads
            // to the throw below, and every attribute after tag is then left unread.
            this.tag = xmlReader.GetAttribute("tag", "x-schema:FDTDataTypesSchema.xml");
            if (this.tag == null)
            {
               throw new ArgumentNullException("tag");
            }

            this.id = xmlReader.GetAttribute("id", "x-schema:FDTDataTypesSchema.xml");
            if (this.id == null)
            {
               throw new ArgumentNullException("id");
            }

            // Optional; a missing descriptor stays null and is left out on write.
            this.descriptor = xmlReader.GetAttribute("descriptor", "x-schema:FDTDataTypesSchema.xml");

            string temp = xmlReader.GetAttribute("protectedByChannelAssignment");
            // An empty or missing protectedByChannelAssignment is treated as absent and leaves the
            // flag false; the remaining attributes are still read.
            if (!string.IsNullOrEmpty(temp))
            {
               // XmlConvert.ToBoolean takes the XML Schema forms true, false, 1 and 0. Any other
               // text raises a FormatException, which this constructor does not catch.
               this.protectedByChannelAssignment = XmlConvert.ToBoolean(temp);
            }

            // The final true marks dataType as required when it is passed to XmlSupport. The
            // returned object is then unboxed into the field.
            object attribut = XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "dataType", "x-schema:FDTDataTypesSchema.xml", typeof(DataType), true);
            this.dataType = (DataType)attribut;

            attribut = XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "signalType", "x-schema:FDTDataTypesSchema.xml", typeof(SignalType), true);
            this.signalType = (SignalType)attribut;

            this.frameApplicationTag = xmlReader.GetAttribute("frameApplicationTag");

            // Passed as not required, so a missing applicationId returns null and the field stays
            // null.
            attribut = XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "applicationId", "x-schema:FDTApplicationIdSchema.xml", typeof(ApplicationID), false);
            if (attribut != null)
            {
               this.applicationID = (ApplicationID)attribut;
            }
         }
         catch (ArgumentNullException argumentNullException)
         {
            TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, argumentNullException.Message, TraceEventType.Error);
         }
      }

      /// <summary>
      /// Alternative reader that reads protectedByChannelAssignment, dataType, signalType and
      /// frameApplicationTag. It never reads tag, id, descriptor or applicationId, so those stay
      /// null on objects built this way. It also catches InvalidCastException in addition to
      /// ArgumentNullException.
      /// </summary>
      protected FdtChannelData(
         ResourceManager resourceManager,
         XmlReader xmlReader,
         IProcessChannelProxy processChannelProxy,
         bool isOldEthercatChannalSchema)
         : base(resourceManager, xmlReader)
      {
         try
         {
            object attribut = null;
            string temp = null;

            this.parent = processChannelProxy as ProcessChannelProxy;
            if (processChannelProxy == null)
            {
               throw new ArgumentNullException("processChannelProxy");
            }

            this.semanticInformations = new List<ISemanticInformation>(3);

            // Same rule as the other reader: an empty or missing value leaves the flag false.
            temp = xmlReader.GetAttribute("protectedByChannelAssignment");
            if (!string.IsNullOrEmpty(temp))
            {
               this.protectedByChannelAssignment = XmlConvert.ToBoolean(temp);
            }

            attribut = XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "dataType", "x-schema:FDTDataTypesSchema.xml", typeof(DataType), true);
            // A null result is turned into an ArgumentNullException. Once that is logged,
            // signalType and frameApplicationTag are not read.
            if (attribut == null)
            {
               throw new ArgumentNullException("dataType");
            }

            this.dataType = (DataType)attribut;

            attribut = XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "signalType", "x-schema:FDTDataTypesSchema.xml", typeof(SignalType), true);
            if (attribut == null)
            {
               throw new ArgumentNullException("signalType");
            }

            this.signalType = (SignalType)attribut;

            temp = xmlReader.GetAttribute("frameApplicationTag");
            // An empty attribute counts as missing. The user receives an information message and
            // the field stays null, so the writer later leaves the attribute out.
            if (string.IsNullOrEmpty(temp))
            {
               TraceWrapper.WriteMessageToUser("There is a member missing: 'frameApplicationTag'", TraceEventType.Information, null);
            }
            else
            {
               this.frameApplicationTag = temp;
            }
         }
         catch (ArgumentNullException argumentNullException)
         {
            TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, argumentNullException.Message, TraceEventType.Error);
         }
         catch (InvalidCastException invalidCastException)
         {
            TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, invalidCastException.Message, TraceEventType.Error);
         }
      }

      /// <summary>
      /// Clone constructor
      /// </summary>
      protected FdtChannelData(FdtChannelData fdtChannelData)
         : base(fdtChannelData)
      {
         // The list is sized to the source count. iecType, usedBitWidth and
         // signalProviderSystemName are not copied, so a clone starts with their defaults until
         // ConvertFdtChannelDataToIecType and SetSignalProviderSystemNameOnce are called on it.
         this.semanticInformations = new List<ISemanticInformation>(fdtChannelData.semanticInformations.Count);

         // The parent proxy is shared, not cloned: the copy and the source refer to the same
         // owning channel.
         this.parent = fdtChannelData.ProcessChannelProxy as ProcessChannelProxy;
         this.tag = GetClonedString(fdtChannelData.Tag);

         this.id = GetClonedString(fdtChannelData.Id);

         this.descriptor = GetClonedString(fdtChannelData.Descriptor);
         this.frameApplicationTag = GetClonedString(fdtChannelData.FrameApplicationTag);
         this.protectedByChannelAssignment = fdtChannelData.ProtectedByChannelAssignment;
         this.dataType = fdtChannelData.DataType;
         this.signalType = fdtChannelData.SignalType;
         this.applicationID = fdtChannelData.ApplicationID;

         // Each item is copied through its own Clone. Because of the as cast, a Clone result that
         // is not an ISemanticInformation is added as a null entry.
         foreach (ISemanticInformation semanticInformation in fdtChannelData.SemanticInformations)
         {
            this.semanticInformations.Add(semanticInformation.Clone() as ISemanticInformation);
         }

         // Each optional sub-object is cloned only when present, so an absent one stays null in
         // the copy instead of being shared.
         if (fdtChannelData.BitEnumeratorEntries != null)
         {
            this.bitEnumeratorEntries = fdtChannelData.BitEnumeratorEntries.Clone() as IBitEnumeratorEntries;
         }

         if (fdtChannelData.EnumeratorEntries != null)
         {
            this.enumeratorEntries = fdtChannelData.EnumeratorEntries.Clone() as IEnumeratorEntries;
         }

         if (fdtChannelData.Unit != null)
         {
            this.unit = fdtChannelData.Unit.Clone() as IUnit;
         }

         if (fdtChannelData.Alarms != null)
         {
            this.alarms = fdtChannelData.Alarms.Clone() as IAlarms;
         }

         if (fdtChannelData.Ranges != null)
         {
            this.ranges = fdtChannelData.Ranges.Clone() as IRanges;
         }

         if (fdtChannelData.DeadBand != null)
         {
            this.deadBand = fdtChannelData.DeadBand.Clone() as IDeadBand;
         }

         if (fdtChannelData.SubstituteValue != null)
         {
            this.substituteValue = fdtChannelData.SubstituteValue.Clone() as ISubstituteValue;
         }
      }

      #region Public members

      #region IFdtChannelData Members

      /// <summary>
      /// Returns the live list rather than a copy. Items that callers add or remove are what
      /// WriteBaseElements later writes.
      /// </summary>
      public IList<ISemanticInformation> SemanticInformations
      {
         get
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.SemanticInformations.Get", TraceEventType.Verbose);

            return this.semanticInformations;
         }
      }
      /// <summary>
      /// Like the other sub-object setters, this one takes any value including null. A null removes
      /// the matching element from the next write.
      /// </summary>
      public IBitEnumeratorEntries BitEnumeratorEntries
      {
         get
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BitEnumeratorEntries.Get", TraceEventType.Verbose);

            return this.bitEnumeratorEntries;
         }

         set
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BitEnumeratorEntries.Set", TraceEventType.Verbose);

            this.bitEnumeratorEntries = value;
         }
      }

      public IEnumeratorEntries EnumeratorEntries
      {
         get
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.EnumeratorEntries.Get", TraceEventType.Verbose);

            return this.enumeratorEntries;
         }

         set
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.EnumeratorEntries.Set", TraceEventType.Verbose);

            this.enumeratorEntries = value;
         }
      }

      public IUnit Unit
      {
         get
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Unit.Get", TraceEventType.Verbose);

            return this.unit;
         }

         set
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Unit.Set", TraceEventType.Verbose);

            this.unit = value;
         }
      }

      public IAlarms Alarms
      {
         get
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Alarms.Get", TraceEventType.Verbose);

            return this.alarms;
         }

         set
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Alarms.Set", TraceEventType.Verbose);

            this.alarms = value;
         }
      }

      public IRanges Ranges
      {
         get
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Ranges.Get", TraceEventType.Verbose);

            return this.ranges;
         }

         set
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Ranges.Set", TraceEventType.Verbose);

            this.ranges = value;
         }
      }

      public ISubstituteValue SubstituteValue
      {
         get
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.SubstituteValue.Get", TraceEventType.Verbose);

            return this.substituteValue;
         }

         set
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.SubstituteValue.Set", TraceEventType.Verbose);

            this.substituteValue = value;
         }
      }

      public IDeadBand DeadBand
      {
         get
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DeadBand.Get", TraceEventType.Verbose);

            return this.deadBand;
         }

         set
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DeadBand.Set", TraceEventType.Verbose);

            this.deadBand = value;
         }
      }

      public ApplicationID? ApplicationID
      {
         get
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ApplicationID.Get", TraceEventType.Verbose);

            return this.applicationID;
         }

         set
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ApplicationID.Set", TraceEventType.Verbose);

            this.applicationID = value;
         }
      }

      /// <summary>
      /// Setting this does not update iecType or usedBitWidth; ConvertFdtChannelDataToIecType has
      /// to be called again for the IEC mapping to follow.
      /// </summary>
      public DataType DataType
      {
         get
         {
            return this.dataType;
         }

         set
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.DataType.Set", TraceEventType.Verbose);

            this.dataType = value;
         }
      }

      public SignalType SignalType
      {
         get
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.SignalType.Get", TraceEventType.Verbose);

            return this.signalType;
         }

         set
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.SignalType.Set", TraceEventType.Verbose);

            this.signalType = value;
         }
      }

      /// <summary>
      /// The setter has no null check, unlike the constructors, and WriteBaseAttributes writes tag
      /// without testing it.
      /// </summary>
      public string Tag
      {
         get
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Tag.Get", TraceEventType.Verbose);

            return this.tag;
         }

         set
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Tag.Set", TraceEventType.Verbose);

            this.tag = value;
         }
      }

      public string Id
      {
         get
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Id.Get", TraceEventType.Verbose);

            return this.id;
         }

         set
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Id.Set", TraceEventType.Verbose);

            this.id = value;
         }
      }

      public string Descriptor
      {
         get
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Descriptor.Get", TraceEventType.Verbose);

            return this.descriptor;
         }

         set
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Descriptor.Set", TraceEventType.Verbose);

            this.descriptor = value;
         }
      }
      public string FrameApplicationTag
      {
         get
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.FrameApplicationTag.Get", TraceEventType.Verbose);

            return this.frameApplicationTag;
         }

         set
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.FrameApplicationTag.Set", TraceEventType.Verbose);

            this.frameApplicationTag = value;
         }
      }
      public bool ProtectedByChannelAssignment
      {
         get
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ProtectedByChannelAssignment.Get", TraceEventType.Verbose);

            return this.protectedByChannelAssignment;
         }

         set
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ProtectedByChannelAssignment.Set", TraceEventType.Verbose);

            this.protectedByChannelAssignment = value;
         }
      }

      /// <summary>
      /// Returns the same stored proxy as ProcessChannelProxy and ProcessChannel, but typed as the
      /// interface.
      /// </summary>
      public IProcessChannelProxy Parent
      {
         get
         {
            return this.parent;
         }
      }

      #endregion

      #region IIOSignal Members

      /// <summary>
      /// Explicit implementation, so the public DataType property keeps returning the FDT DataType.
      /// Only callers using the IIOSignal view see the IEC type.
      /// </summary>
      IecType IIOSignal.DataType
      {
         get
         {
            return this.iecType;
         }
      }

      /// <summary>
      /// Worked out on every read from the current signalType through ConvertToIoType.
      /// </summary>
      public IOType IOType
      {
         get
         {
            return ConvertToIoType(this.signalType, this.resourceManager);
         }
      }

      /// <summary>
      /// Built from the parent's FdtChannelData, not from this instance's fields. Example: Id "Ch1"
      /// with Tag "Temp" gives "Ch1 (Temp)"; an empty or null Tag gives just "Ch1".
      /// </summary>
      public virtual string Name
      {
         get
         {
            string name = "";

            if (string.IsNullOrEmpty(this.parent.FdtChannelData.Tag))
            {
               name = this.parent.FdtChannelData.Id;
            }
            else
            {
               name = string.Format("{0} ({1})", this.parent.FdtChannelData.Id, this.parent.FdtChannelData.Tag);
            }

            return name;
         }
      }
      /// <summary>
      /// Passes the parent's SystemTag through unchanged.
      /// </summary>
      public string FullName
      {
         get
         {
            return this.parent.SystemTag;
         }
      }
      /// <summary>
      /// Walks the project tree down to this channel and names the first DTM on that path; if the
      /// returned list is empty, indexing entry 0 fails.
      /// </summary>
      public string CommunicationDtmName
      {
         get
         {
            IList<IDtmProxy> iodms = TreeMethods.GetSubTreeToChild(this.parent.Parent.SyritiaFdtContainer.Project, this.parent, false, this.resourceManager);
            IDtmProxy commDtm = iodms[0];
            return commDtm.OriginalName;
         }
      }
      /// <summary>
      /// Returns the owning proxy as an object for callers that only hold the signal interface.
      /// </summary>
      public object ProcessChannel
      {
         get
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ProcessChannel.Get", TraceEventType.Verbose);

            return this.parent;
         }
      }
      /// <summary>
      /// The as cast yields null when the parent's owner is not an IDtmProxy.
      /// </summary>
      public object ParentDtm
      {
         get
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ParentDtm.Get", TraceEventType.Verbose);

            return this.parent.Parent as IDtmProxy;
         }
      }
      /// <summary>
      /// Same lookup as CommunicationDtmName, but it returns the proxy itself instead of its name.
      /// </summary>
      public object CommunicationDtm
      {
         get
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.CommunicationDtm.Get", TraceEventType.Verbose);

            IList<IDtmProxy> iodms = TreeMethods.GetSubTreeToChild(this.parent.Parent.SyritiaFdtContainer.Project, this.parent, false, this.resourceManager);
            return iodms[0];
         }
      }
      /// <summary>
      /// Returns an empty string when the parent, its container or its own ChannelPath is missing.
      /// For a parent owned by a Device DTM, the result is just that channel's path. Otherwise each
      /// DTM on the tree path from index 1 contributes the path of the channel it hangs under,
      /// followed by "/", and the parent's own path comes last. Example: tree [comm, gateway,
      /// device], parent channels "A" and "B", own path "C" gives "A/B/C".
      /// </summary>
      public string ChannelPath
      {
         get
         {
            System.Text.StringBuilder path = new System.Text.StringBuilder();

            if ((this.parent != null) && (this.parent.syritiaFdtContainer != null) && (!string.IsNullOrEmpty(this.parent.ChannelPath)))
            {
               // A direct cast, so an owner that is not a DtmProxy throws InvalidCastException
               // here.
               if (((DtmProxy)this.parent.Parent).DtmType == DtmType.Device)
               {
                  path.Append(this.parent.ChannelPath);
               }
               else
               {
                  IList<IDtmProxy> iodms = null;
                  // When the container has no project, iodms stays null and nothing is appended,
                  // so the path comes out empty.
                  if (this.parent.syritiaFdtContainer.Project != null)
                  {
                     iodms = TreeMethods.GetSubTreeToChild(this.parent.syritiaFdtContainer.Project, this.parent, false, this.resourceManager);
                  }

                  //First DTM is the Communicationplugin and second is the Device
                  if (iodms != null)
                  {
                     // Starts at 1 so that entry 0 adds no path segment.
                     for (int i = 1; i < iodms.Count; ++i)
                     {
                        IDtmProxy dtm = iodms[i];

                        path.Append(((IFdtChannelProxy)dtm.Parent).ChannelPath);
                        path.Append("/");
                     }

                     path.Append(this.parent.ChannelPath);
                  }
               }

            }

            return path.ToString();
         }
      }
      /// <summary>
      /// Same path rule as ChannelPath, but it takes the container from the caller instead of from
      /// the parent proxy. If the argument is not an ISyritiaFdtContainer, temp is null.
      /// </summary>
      public string GetChannelPath(object syritiaFdtContainer)
      {
         ISyritiaFdtContainer temp = syritiaFdtContainer as ISyritiaFdtContainer;
         System.Text.StringBuilder path = new System.Text.StringBuilder();

         // Unlike ChannelPath, this method does not test the container, its Project or the
         // returned list before using them in the non-Device branch.
         if ((this.parent != null) && (!string.IsNullOrEmpty(this.parent.ChannelPath)))
         {
            if (((DtmProxy)this.parent.Parent).DtmType == DtmType.Device)
            {
               path.Append(this.parent.ChannelPath);
            }
            else
            {
               IList<IDtmProxy> iodms = TreeMethods.GetSubTreeToChild(temp.Project, this.parent, false, this.resourceManager);

               //First DTM is the Communicationplugin and second is the Device
               for (int i = 1; i < iodms.Count; ++i)
               {
                  IDtmProxy dtm = iodms[i];

                  path.Append(((IFdtChannelProxy)dtm.Parent).ChannelPath);
                  path.Append("/");
               }

               path.Append(this.parent.ChannelPath);
            }
         }

         return path.ToString();
      }
      string IIOSignal.Description
      {
         get
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Description.Get", TraceEventType.Verbose);

            return this.descriptor;
         }
      }
      public string DeviceName
      {
         get
         {
            return this.parent.Parent.Name;
         }
      }
      public string SignalProviderSystemName
      {
         get
         {
            return this.signalProviderSystemName;
         }
      }
      public int UsedBitWidth
      {
         get
         {
            return this.usedBitWidth;
         }
      }
      public bool IsSafeSignal
      {
         get
         {
            return false;
         }
      }
      #endregion

      #region IIOChannel Members

      public IProcessChannelProxy ProcessChannelProxy
      {
         get
         {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ProcessChannelProxy.Get", TraceEventType.Verbose);

            return this.parent;
         }
      }

      #endregion

      #endregion

      #region Helper methods

      /// <summary>
      /// Keeps the first non-empty name and ignores later calls as well as null or empty arguments.
      /// Example: passing "A" and then "B" leaves "A".
      /// </summary>
      public void SetSignalProviderSystemNameOnce(string signalProviderSystemName)
      {
         if (string.IsNullOrEmpty(this.signalProviderSystemName) && !string.IsNullOrEmpty(signalProviderSystemName))
         {
            this.signalProviderSystemName = signalProviderSystemName;
         }

         return;
      }
      /// <summary>
      /// Static mapping used by IOType: Input and Output map to their IOType counterparts, and
      /// every other SignalType value maps to Undefined.
      /// </summary>
      internal static IOType ConvertToIoType(SignalType signalType, ResourceManager resourceManager)
      {
         TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "FdtInterbusChannel.ConvertToIoType", TraceEventType.Verbose);

         IOType ioType;

         switch (signalType)
         {
            case SignalType.Input:
               ioType = IOType.Input;
               break;

            case SignalType.Output:
               ioType = IOType.Output;
               break;

            default:
               ioType = IOType.Undefined;
               break;
         }

         return ioType;
      }
      /// <summary>
      /// Resets usedBitWidth first, so only the partial-width branches below leave it non-zero.
      /// Widths are rounded up to the next of 8, 16, 32 or 64 bits. Example: Int with 20 bits gives
      /// Dint and usedBitWidth 20, while Int with 32 bits gives Dint and usedBitWidth 0.
      /// </summary>
      internal virtual void ConvertFdtChannelDataToIecType(DataType dataType, uint bitLength)
      {
         this.usedBitWidth = 0;

         switch (dataType)
         {
            case DataType.Ascii:
               this.iecType = IecType.StringType;
               break;

            // Binary accepts only the exact widths 1, 8 and 16; any other length gives Undefined
            // with usedBitWidth 0.
            case DataType.Binary:
               switch (bitLength)
               {
                  case 1:
                     this.iecType = IecType.Bool;
                     break;

                  case 8:
                     this.iecType = IecType.Byte;
                     break;

                  case 16:
                     this.iecType = IecType.Word;
                     break;

                  default:
                     this.iecType = IecType.Undefined;
                     break;
               }

               break;

            case DataType.BitEnumerator:
               this.iecType = IecType.Undefined;
               break;

            // Lengths below 8, including 0, give Byte with usedBitWidth set to that length, e.g. 5
            // gives Byte and 5. Lengths above 64 give Undefined.
            case DataType.BitString:
               if (bitLength < 8)
               {
                  this.iecType = IecType.Byte;
                  this.usedBitWidth = (int)bitLength;
               }
               else if (bitLength == 8)
               {
                  this.iecType = IecType.Byte;
               }
               else if ((bitLength > 8) && (bitLength < 16))
               {
                  this.iecType = IecType.Word;
                  this.usedBitWidth = (int)bitLength;
               }
               else if (bitLength == 16)
               {
                  this.iecType = IecType.Word;
               }
               else if ((bitLength > 16) && (bitLength < 32))
               {
                  this.iecType = IecType.DWord;
                  this.usedBitWidth = (int)bitLength;
               }
               else if (bitLength == 32)
               {
                  this.iecType = IecType.DWord;
               }
               else if ((bitLength > 32) && (bitLength < 64))
               {
                  this.iecType = IecType.LWord;
                  this.usedBitWidth = (int)bitLength;
               }
               else if (bitLength == 64)
               {
                  this.iecType = IecType.LWord;
               }
               else
               {
                  this.iecType = IecType.Undefined;
               }

               break;

            case DataType.Date:
               this.iecType = IecType.Date;
               break;

            case DataType.DateAndTime:
               this.iecType = IecType.DateAndTime;
               break;

            case DataType.Double:
               this.iecType = IecType.LReal;
               break;

            case DataType.DtmSpecific:
               this.iecType = IecType.Undefined;
               break;

            case DataType.Duration:
               this.iecType = IecType.Time;
               break;

            case DataType.Enumerator:
               this.iecType = IecType.Undefined;
               break;

            case DataType.Float:
               this.iecType = IecType.Real;
               break;

            // HexString maps only exact widths to unsigned types, never records a partial width,
            // and gives Undefined for any other length, e.g. 12.
            case DataType.HexString:
               if (bitLength == 8)
               {
                  this.iecType = IecType.Usint;
               }
               else if (bitLength == 16)
               {
                  this.iecType = IecType.Uint;
               }
               else if (bitLength == 32)
               {
                  this.iecType = IecType.Udint;
               }
               else if (bitLength == 64)
               {
                  this.iecType = IecType.Ulint;
               }
               else
               {
                  this.iecType = IecType.Undefined;
               }

               break;

            case DataType.Index:
               this.iecType = IecType.Undefined;
               break;

            // Same rounding as BitString, but into the signed family Sint, Int, Dint and Lint; 40
            // bits gives Lint with usedBitWidth 40.
            case DataType.Int:
               if (bitLength < 8)
               {
                  this.iecType = IecType.Sint;
                  this.usedBitWidth = (int)bitLength;
               }
               else if (bitLength == 8)
               {
                  this.iecType = IecType.Sint;
               }
               else if ((bitLength > 8) && (bitLength < 16))
               {
                  this.iecType = IecType.Int;
                  this.usedBitWidth = (int)bitLength;
               }
               else if (bitLength == 16)
               {
                  this.iecType = IecType.Int;
               }
               else if ((bitLength > 16) && (bitLength < 32))
               {
                  this.iecType = IecType.Dint;
                  this.usedBitWidth = (int)bitLength;
               }
               else if (bitLength == 32)
               {
                  this.iecType = IecType.Dint;
               }
               else if ((bitLength > 32) && (bitLength < 64))
               {
                  this.iecType = IecType.Lint;
                  this.usedBitWidth = (int)bitLength;
               }
               else if (bitLength == 64)
               {
                  this.iecType = IecType.Lint;
               }
               else
               {
                  this.iecType = IecType.Undefined;
               }

               break;

            case DataType.PackedAscii:
               this.iecType = IecType.Undefined;
               break;

            case DataType.Password:
               this.iecType = IecType.StringType;
               break;

            case DataType.Structured:
               this.iecType = IecType.Undefined;
               break;

            case DataType.Time:
               this.iecType = IecType.Time;
               break;

            // Unsigned follows the same rounding into Usint, Uint, Udint and Ulint; 24 bits gives
            // Udint with usedBitWidth 24.
            case DataType.Unsigned:
               if (bitLength < 8)
               {
                  this.iecType = IecType.Usint;
                  this.usedBitWidth = (int)bitLength;
               }
               else if (bitLength == 8)
               {
                  this.iecType = IecType.Usint;
               }
               else if ((bitLength > 8) && (bitLength < 16))
               {
                  this.iecType = IecType.Uint;
                  this.usedBitWidth = (int)bitLength;
               }
               else if (bitLength == 16)
               {
                  this.iecType = IecType.Uint;
               }
               else if ((bitLength > 16) && (bitLength < 32))
               {
                  this.iecType = IecType.Udint;
                  this.usedBitWidth = (int)bitLength;
               }
               else if (bitLength == 32)
               {
                  this.iecType = IecType.Udint;
               }
               else if ((bitLength > 32) && (bitLength < 64))
               {
                  this.iecType = IecType.Ulint;
                  this.usedBitWidth = (int)bitLength;
               }
               else if (bitLength == 64)
               {
                  this.iecType = IecType.Ulint;
               }
               else
               {
                  this.iecType = IecType.Uint;
               }

               break;

            case DataType.Bit:
               this.iecType = IecType.Bool;
               break;

            case DataType.Byte:
               this.iecType = IecType.Byte;
               break;

            default:
               this.iecType = IecType.Undefined;
               break;
         }

         return;
      }
      #endregion

      #region Abstract members

      /// <summary>
      /// Each concrete channel kind supplies its own signal address.
      /// </summary>
      public abstract SignalAddress Address { get; }

      #endregion

      #region IAbstract members

      /// <summary>
      /// Runs the base handling first, then dispatches on the prefixed element name. A name that
      /// only matches under another prefix, or one not listed here, is ignored. Each
      /// SemanticInformation element appends an entry, while a repeated element of any other kind
      /// replaces the earlier object, so the last one read wins.
      /// </summary>
      internal override void ReadBaseElements(XmlReader xmlReader)
      {
         base.ReadBaseElements(xmlReader);

         string elementName = xmlReader.Name;

         switch (elementName)
         {
            case "fdt:SemanticInformation":
               this.semanticInformations.Add(new SemanticInformation(this.resourceManager, xmlReader));
               break;

            case "fdt:BitEnumeratorEntries":
               this.bitEnumeratorEntries = new BitEnumeratorEntries(this.resourceManager, xmlReader);
               break;

            case "fdt:EnumeratorEntries":
               this.enumeratorEntries = new EnumeratorEntries(this.resourceManager, xmlReader);
               break;

            case "fdt:Unit":
               this.unit = new Unit(this.resourceManager, xmlReader);
               break;

            case "fdt:Alarms":
               this.alarms = new Alarms(this.resourceManager, xmlReader);
               break;

            case "fdt:Ranges":
               this.ranges = new Ranges(this.resourceManager, xmlReader);
               break;

            case "fdt:SubstituteValue":
               this.substituteValue = new SubstituteValue(this.resourceManager, xmlReader);
               break;

            case "fdt:DeadBand":
               this.deadBand = new DeadBand(this.resourceManager, xmlReader);
               break;
         }
      }

      /// <summary>
      /// Tag, id, protectedByChannelAssignment, dataType and signalType are always written.
      /// Descriptor, frameApplicationTag and applicationId are written only when set. Enum values
      /// are written by their ToString names, and the flag is written by XmlConvert as true or
      /// false.
      /// </summary>
      internal override void WriteBaseAttributes(XmlWriter xmlWriter)
      {
         xmlWriter.WriteAttributeString("fdt", "tag", "x-schema:FDTDataTypesSchema.xml", this.tag);
         xmlWriter.WriteAttributeString("fdt", "id", "x-schema:FDTDataTypesSchema.xml", this.id);

         if (this.descriptor != null)
         {
            xmlWriter.WriteAttributeString("fdt", "descriptor", "x-schema:FDTDataTypesSchema.xml", this.descriptor);
         }

         xmlWriter.WriteAttributeString("protectedByChannelAssignment", XmlConvert.ToString(this.protectedByChannelAssignment));
         xmlWriter.WriteAttributeString("fdt", "dataType", "x-schema:FDTDataTypesSchema.xml", this.dataType.ToString());
         xmlWriter.WriteAttributeString("fdt", "signalType", "x-schema:FDTDataTypesSchema.xml", this.signalType.ToString());

         if (this.frameApplicationTag != null)
         {
            xmlWriter.WriteAttributeString("frameApplicationTag", this.frameApplicationTag);
         }

         // The comparison tests HasValue on the nullable, so an unset application id writes no
         // attribute.
         if (this.applicationID != null)
         {
            xmlWriter.WriteAttributeString("appId", "applicationId", "x-schema:FDTApplicationIdSchema.xml", this.applicationID.ToString());
         }
      }

      /// <summary>
      /// Writes the children in a fixed order: semantic information entries, bit enumerator
      /// entries, enumerator entries, unit, alarms, ranges, dead band, then substitute value. Null
      /// sub-objects are skipped.
      /// </summary>
      internal override void WriteBaseElements(XmlWriter xmlWriter)
      {
         foreach (ISemanticInformation semanticInformation in this.semanticInformations)
         {
            semanticInformation.WriteInstanceToXml(xmlWriter);
         }

         if (this.bitEnumeratorEntries != null)
         {
            this.bitEnumeratorEntries.WriteInstanceToXml(xmlWriter);
         }

         if (this.enumeratorEntries != null)
         {
            this.enumeratorEntries.WriteInstanceToXml(xmlWriter);
         }

         if (this.unit != null)
         {
            this.unit.WriteInstanceToXml(xmlWriter);
         }

         if (this.alarms != null)
         {
            this.alarms.WriteInstanceToXml(xmlWriter);
         }

         if (this.ranges != null)
         {
            this.ranges.WriteInstanceToXml(xmlWriter);
         }

         if (this.deadBand != null)
         {
            this.deadBand.WriteInstanceToXml(xmlWriter);
         }

         if (this.substituteValue != null)
         {
            this.substituteValue.WriteInstanceToXml(xmlWriter);
         }
      }

      #endregion
   }
}
