using System;
using System.Diagnostics;
using System.Resources;

using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary> 
    /// Class <c>StandardFunctions</c>.
    /// </summary>
    /// <remarks>
    ///  Place holder in order to achieve a container structure.
    /// </remarks>
    [Serializable]
    public class StandardFunctions : AbstractBaseFunctions
    {
        #region PrivateFields
        /// <summary>
        /// Set only by the constructors. It may be null from the value constructor, and the copy
        /// constructor then keeps it null.
        /// </summary>
        private IApplicationId applicationId;
        #endregion

        #region PublicProperties
        public IApplicationId ApplicationId
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ApplicationId.Get",
                    TraceEventType.Verbose);
                return this.applicationId;
            }            
        }        
        #endregion

        #region Constructor
        /// <summary> Default pico constructor.</summary>        
        public StandardFunctions(ResourceManager resourceManager, string nodeId, string name, string help, IApplicationId applicationId)
            : base(resourceManager, nodeId, name, help)
        {
            TraceWrapper.WriteMessageToLogDebug
                (traceSource, resourceManager,
                "StandardFunctions.StandardFunctions", name,
                "Placeholder.Help", help,
                "Placeholder.NodeId", nodeId, TraceEventType.Verbose);
            this.applicationId = applicationId;
        }

        /// <summary> 
        /// Copy constructor.
        /// </summary>
        public StandardFunctions(StandardFunctions standardFunctions)
            : base(standardFunctions)
        {
            this.applicationId = standardFunctions.ApplicationId == null
                ? null
                : standardFunctions.ApplicationId.Clone() as ApplicationId;
        }
        #endregion

        #region Methods
        #region ICloneable stuff        
        /// <summary>
        /// Method <c>Clone</c>.
        /// </summary> 
        /// <remarks>
        /// <para> Implements the ICloneable interface. Creates a duplicate <see cref="Syritia.Internal.Fdt.Container.XmlWrapper.StandardFunctions"/> object which is
        /// returned as an object. If it should be qualified correct object type, the caller has to make a explicit cast.</para>
        /// </remarks> 
        /// <returns> Returns a duplicate as an <c>Object</c>. </returns> 
        public override object Clone()
        {
            return new StandardFunctions(this); 
        }
        #endregion

        #region Implementation of IFunctions
        public override void AddEntry(IAbstractBaseElement entry)
        {
            TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager,
                "StandardFunctions.AddEntry", TraceEventType.Verbose);
            // Only entries whose runtime type is exactly DtmFunction or DtmFunctions are added.
            // Subclasses and all other types are dropped without notice, and a null entry throws
            // NullReferenceException.
            if (entry.GetType().Equals(typeof(DtmFunction))
                || entry.GetType().Equals(typeof(DtmFunctions)))
            {
                this.functionEntries.Add(entry);
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// The catalog's standard function list is neither written as a child element nor sent as
        /// a function-call document.
        /// </summary>
        public override void WriteInstanceToXml(System.Xml.XmlWriter xmlWriter)
        {
            throw new NotSupportedException();
        }

        public override string ReturnInstanceAsXml(IOperationPhase operationPhase)
        {
            throw new NotSupportedException();
        }
    }
}
