using System;
using System.Diagnostics;
using System.Resources;
using System.Xml;

using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// <para> Class <c>StandardFunction</c> </para>
    /// </summary>
    /// <remarks>
    /// <para> An entry in DTM's FunctionCatalog. Function that shall be displayed in the context menu
    /// of a DTM for the device type that is referred. See also FDT 1.2 StandardFunctionsML</para>
    /// </remarks>    
    [Serializable]
    public class StandardFunction : AbstractBaseFunction
    {
        #region PrivateFields
        /// <summary>
        /// The fields are internal, so other classes in this assembly can change the function id
        /// and icon without going through the read-only properties.
        /// </summary>
        internal int functionId;
        internal IFunctionIcon icon;
        internal readonly IApplicationId applicationId;
        #endregion

        #region PublicProperties       
        public IFunctionIcon Icon
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager,"Property.Icon.Get", TraceEventType.Verbose);
                return this.icon;
            }
        }

        public int FunctionId
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager,"Property.FunctionId.Get", TraceEventType.Verbose);
                return this.functionId;
            }
        }

        public IApplicationId ApplicationId
        {
            get
            {
                return this.applicationId;            
            }
        }
        #endregion

        #region Constructors
        public StandardFunction(ResourceManager resourceManager, string nodeId, string name, string help, int functionId, IApplicationId applicationId, IFunctionIcon icon)
            : base(resourceManager, nodeId, name, help)
        {
            this.applicationId = applicationId;
            this.functionId = functionId;
            this.icon = icon;
        }

        /// <summary>
        /// Note the parameter order differs from the other constructor: name and help come before
        /// functionId, and nodeId after it. The icon is built from iconPath and shares this
        /// function's nodeId.
        /// </summary>
        public StandardFunction(ResourceManager resourceManager, string name, string help, int functionId, string nodeId,
            IApplicationId applicationId, string iconPath)
            : this(resourceManager, nodeId, name, help, functionId, applicationId, new FunctionIcon (resourceManager, nodeId, iconPath))
        {            
        }

        /// <summary> 
        /// Copy constructor.
        /// </summary>
        public StandardFunction(StandardFunction standardfunction)
            : base(standardfunction)
        {
            this.functionId = standardfunction.FunctionId;
            this.applicationId = standardfunction.ApplicationId.Clone() as ApplicationId;
            this.icon = standardfunction.Icon.Clone() as FunctionIcon;
        }
        #endregion

        #region Methods

        #region XML stuff
        /// <summary>
        /// Method which converts the member values of the instance into a xml fragment which are   
        /// appended to the referenced <c>XmlTextWriter</c>-document. This implementation writes nothing.
        /// </summary>        
        /// <remarks>
		///  <para>! Obsolete !</para>
        /// </remarks>
        /// <param name="xmlTextWriter">        
        /// OUT. The <c>XmlTextWriter</c>-document which should be appended with
        /// an xml-representation of the class and its instance member values.
        /// </param> 
        [Obsolete()]
        public override void AddInstanceAsXmlTo(XmlTextWriter xmlTextWriter)
        {
        }
        #endregion

        #region ICloneable stuff
        /// <summary>
        /// Method <c>Clone</c>.
        /// </summary> 
        /// <remarks>
        /// <para> Implements the ICloneable interface. Creates a duplicate <see cref="Syritia.Internal.Fdt.Container.XmlWrapper.StandardFunction"/> object which is
        /// returned as an object. If it should be qualified correct object type, the caller has to make a explicit cast.</para>
        /// </remarks> 
        /// <returns> Returns a duplicate as an <c>Object</c>. </returns> 
        public override object Clone()
        {
            return new StandardFunction(this); 
        }
        #endregion
        #endregion

        /// <summary>
        /// A standard function of the catalog is neither written as a child element nor sent as a
        /// function-call document.
        /// </summary>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            throw new NotSupportedException();
        }

        public override string ReturnInstanceAsXml(IOperationPhase operationPhase)
        {
            throw new NotSupportedException();
        }
    }
}
