/*
 * Base for function elements that carry a help text and a name alongside the node data handled by
 * AbstractBaseElement. Both strings are fixed at construction, must be non-null, and are exposed
 * through read-only properties that log each read at verbose level. Subclasses render themselves
 * through ReturnInstanceAsXml for a given operation phase rather than through the writer-based
 * path.
 */
using System;
using System.Diagnostics;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;


namespace Syritia.Internal.Fdt.Container.XmlWrapper {
    [Serializable]
    public abstract class AbstractBaseFunction : AbstractBaseElement {
        public string Help {
            get {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Help.Get", TraceEventType.Verbose);

                return help;
            }
        }

        public string Name {
            get {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Name.Get", TraceEventType.Verbose);

                return name;
            }
        }

        /// <summary>
        /// A null resourceManager is only traced, not rejected. Help is validated before name, so
        /// when both are null the exception names help.
        /// </summary>
        protected AbstractBaseFunction(ResourceManager resourceManager, string nodeId, string name, string help): base(resourceManager, nodeId) {
            if (resourceManager == null) {
                // The null resourceManager itself is passed to the trace call, since there is no
                // manager to resolve the message with.
                TraceWrapper.WriteMessageToLogDebug(traceSource, null, "ArgumentNullException.ResourceManager", TraceEventType.Verbose);
            }

            if (help == null) {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.Help", TraceEventType.Error);
                throw new ArgumentNullException("help");
            }

            this.help	= help;

            if (name == null) {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.Name", TraceEventType.Error);
                throw new ArgumentNullException("name");
            }

            this.name	= name;
        }

        protected AbstractBaseFunction(AbstractBaseFunction abstractBaseFunction): base(abstractBaseFunction) {
            // Both strings are taken through the source's Help and Name properties, so each read
            // is also traced.
            help	= AbstractBaseElement.GetClonedString(abstractBaseFunction.Help);

            name	= AbstractBaseElement.GetClonedString(abstractBaseFunction.Name);
        }

        [Obsolete]
        public override void AddInstanceAsXmlTo(XmlTextWriter xmlTextWriter) {}

        public abstract string ReturnInstanceAsXml(IOperationPhase operationPhase);

        internal string	help;
        internal string	name;
    }
}
