/*
 * Abstract base for function elements that keep an ordered list of child elements next to the
 * name, node id and help passed to the base. Subclasses decide how entries get in through
 * AddEntry. The list itself is created here and exposed only through FunctionEntries. The copy
 * constructor fills a new list with a clone of each source entry, in the same order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using System.Resources;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
	[Serializable()]
	public  abstract class AbstractBaseFunctions : AbstractBaseFunction
	{
		/// <summary>
		/// Created once in each constructor and never replaced. Callers of FunctionEntries get this
		/// same list, not a copy, so they can change its contents.
		/// </summary>
		internal readonly IList<IAbstractBaseElement> functionEntries;

		public abstract void AddEntry(IAbstractBaseElement entry);

		public  IList<IAbstractBaseElement> FunctionEntries
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.FunctionEntries.Get", TraceEventType.Verbose);
				return functionEntries;
			}
		}

		protected AbstractBaseFunctions(ResourceManager resourceManager, string nodeId, string name, string help) : base(resourceManager,nodeId,name,help)
		{
			TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "AbstractBaseFunctions.AbstractBaseFunctions", name, "Placeholder.Help", help, "Placeholder.NodeId", nodeId, TraceEventType.Verbose);

			// A null resource manager is only logged at debug level, and construction goes on.
			if (resourceManager == null)
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, null, "ArgumentNullException.ResourceManager", TraceEventType.Verbose);				
			}

			functionEntries      = new List<IAbstractBaseElement>(5);        
		}


		protected AbstractBaseFunctions(AbstractBaseFunctions abstractBaseFunctions) : base(abstractBaseFunctions)
		{
			// The new list is sized to the source count and filled with clones, so the copy has
			// its own list rather than the source's.
			functionEntries = new List<IAbstractBaseElement>(abstractBaseFunctions.FunctionEntries.Count);
			foreach (IAbstractBaseElement entry  in abstractBaseFunctions.FunctionEntries)
			{
				functionEntries.Add(entry.Clone() as IAbstractBaseElement);
			}               
		}
	}
}
