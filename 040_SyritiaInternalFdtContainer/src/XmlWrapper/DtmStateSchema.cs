using System;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Interchange format for FDT and DTM - UML class: DtmState 
    /// </summary>
    [Serializable]
    public class DtmStateSchema : AbstractBaseElement
    {
        #region data members

        /// <summary>
        /// DtmStateSchema Fields
        /// </summary>
        [NonSerialized]
        private Syritia.Fdt.Container.DtmStateMachine currentState;

        #endregion

        #region properties
        /// <summary>
        /// Gets the Current state of the DTM
        /// </summary>
        public Syritia.Fdt.Container.DtmStateMachine CurrentState
        {
            get
            {
                // Each read writes a verbose trace entry.
                Syritia.Fdt.Container.TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.SystemLabel.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.currentState;
            }
        }
        #endregion

        #region CTRs
        /// <summary>
        /// Initializes a new instance of the <see cref="DtmStateSchema"/> class.
        /// </summary>
        /// <param name="resourceManager">resourceManager.</param>
        /// <param name="nodeId">nodeId.</param>
        /// <param name="currentState">currentState.</param>
        public DtmStateSchema(ResourceManager resourceManager, string nodeId, Syritia.Fdt.Container.DtmStateMachine currentState)
            : base(resourceManager, nodeId)
        {
            // Only ArgumentNullException is caught here. The resource manager is not passed to the
            // log call.
            try                
                    {
                this.currentState = currentState;
                }
                catch (ArgumentNullException argumentNullException)
            {
                Syritia.Fdt.Container.TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, null, "ArgumentNullException",
                    argumentNullException.Message, System.Diagnostics.TraceEventType.Error);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DtmStateSchema"/> class.
        /// </summary>
        /// <param name="resourceManager">resourceManager.</param>
        /// <param name="xmlReader">xmlReader</param>
        public DtmStateSchema(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            try
                    {
                System.Xml.XmlReader subReader = null;
                // This scans forward to the first DtmStateTransition element only. Nodes read here
                // are consumed from the caller's reader.
                while (xmlReader.Read())
            {
                    // Only detect start elements.
                    if ((xmlReader.NodeType == XmlNodeType.Element) && (xmlReader.Name == "DtmStateTransition"))
                    {
                        subReader = xmlReader.ReadSubtree();
                        break;
                    }
                }

                // If no DtmStateTransition is found, currentState keeps the enum's default value.
                if (subReader != null)
                {
                    while (subReader.Read())
                    {
                        // Only detect start elements.
                        if ((subReader.NodeType == XmlNodeType.Element) && (subReader.Name == "CurrentState"))
                        {
                            // Only the first CurrentState element is used.
                            switch (subReader.GetAttribute("fdt:dtmStateMachine"))
                            {
                                case "communicationSet":
                                    this.currentState = Syritia.Fdt.Container.DtmStateMachine.communicationSet;
                                    break;
                                case "goingOnline":
                                    this.currentState = Syritia.Fdt.Container.DtmStateMachine.goingOnline;
                                    break;
                                case "goingOffline":
                                    this.currentState = Syritia.Fdt.Container.DtmStateMachine.goingOffline;
                                    break;
                                case "online":
                                    this.currentState = Syritia.Fdt.Container.DtmStateMachine.online;
                                    break;

                                default:
                                    // An unrecognised or missing state value throws
                                    // ArgumentOutOfRangeException, which is not caught here and
                                    // escapes the constructor.
                                    throw new ArgumentOutOfRangeException("fdt:dtmStateMachine");
                            }
                            break;
                        }
                    }

                    subReader.Close();
                }


            }
            catch (ArgumentNullException argumentNullException)
            {
                Syritia.Fdt.Container.TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, null, "ArgumentNullException",
                    argumentNullException.Message, System.Diagnostics.TraceEventType.Error);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DtmStateSchema"/> class.
        /// </summary>
        /// <param name="dtmState">DtmNodes</param>
        public DtmStateSchema(DtmStateSchema dtmState)
            : base(dtmState)
        {
            // The enum value is copied directly.
            this.currentState = dtmState.currentState;
        }
        #endregion
        #region override methods

        /// <summary>
        /// Create clone of DtmState instance
        /// </summary>
        /// <returns> Returns clone of DtmState instance</returns>
        public override object Clone()
        {
            return new DtmStateSchema(this);
        }

        /// <summary>
        /// This class is readonly from XML, therefore nothing is written.
        /// </summary>        
        /// <param name="xmlWriter">XML Writer instance.</param>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
        }
        #endregion
    }
}
