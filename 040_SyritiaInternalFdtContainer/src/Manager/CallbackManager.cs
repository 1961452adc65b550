using System;
using System.Collections.Generic;
using System.Diagnostics;
using Syritia.Fdt.Container;

namespace Syritia.Internal.Fdt.Container.Manager {
	/// <summary>
	/// Class for callback handling
	/// </summary>
	public class CallbackManager
	{
		private static readonly TraceSource traceSource;

		static CallbackManager() {
            traceSource = new TraceSource("Syritia.Fdt.Container.Manager.CallbackManager", SourceLevels.Error); 
        }
        
        /// <summary>
        /// The key is the system tag, ";" and the method name, so each proxy has at most one
        /// pending entry per method.
        /// </summary>
        private readonly IDictionary<string, IDtmProxy> hashtable;

		/// <summary>
		/// Creates the class instance
		/// </summary>
		public CallbackManager() {
			hashtable = new Dictionary<string, IDtmProxy>(5);
        }

		/// <summary>
		/// Adds the callback entry to Handler.
		/// </summary>
		/// <param name="dtmProxy">DTM Proxy - represents unique instance of DTM </param>
		/// <param name="callbackMethod">DTM Callback Method with Param</param>
		public void AddCallbackEntry(DtmProxy dtmProxy, CallbackMethod callbackMethod) {

			// A duplicate key is ignored, so the first proxy registered for that tag and method is
			// the one kept.
			string systemTagWithCallbackCommand = dtmProxy.SystemTag + ";" + callbackMethod;

			if (!hashtable.ContainsKey(systemTagWithCallbackCommand))
				hashtable.Add(systemTagWithCallbackCommand, dtmProxy);
		}

		/// <summary>
		/// Executes callback command and removes saved entry in Handler.
		/// </summary>
		/// <param name="systemTag">The system tag.</param>
		/// <param name="callbackMethod">The callback command.</param>
		/// <returns>True if a saved command was executed.</returns>
		public bool ExecuteCallbackEntry(string systemTag, CallbackMethod callbackMethod) {

            IDtmProxy dtmProxy;

            bool retVal = false;

            string systemTagWithCallbackCommand = systemTag + ";" + callbackMethod;

            // The entry is removed in finally even if the command throws, so each registration
            // runs at most once.
            if (hashtable.TryGetValue(systemTagWithCallbackCommand, out dtmProxy))
			{
				// A proxy that is not a DtmProxy becomes null here and is removed without running,
				// and the result is false.
				dtmProxy = hashtable[systemTagWithCallbackCommand] as DtmProxy;
				try
				{
					if(dtmProxy != null)
						retVal = ExecuteCommand(dtmProxy, callbackMethod);
				}
				finally
				{
					hashtable.Remove(systemTagWithCallbackCommand);
				}
			}
			return retVal;
		}

		/// <summary>
		/// Executes the command.
		/// </summary>
		/// <param name="dtmProxy">The DTM proxy.</param>
		/// <param name="callbackMethod">The callback method.</param>
		/// <returns>True when the command was executed.</returns>
		private static bool ExecuteCommand(IDtmProxy dtmProxy, CallbackMethod callbackMethod) {
			switch(callbackMethod) {
				case CallbackMethod.Destroy:
				    ((DtmProxy)dtmProxy).DestroyInstance();
					break;

				// Only Destroy is handled. Any other method throws after it was registered, and
				// the entry is still removed.
				default:
					throw new ArgumentOutOfRangeException();
			}
			return true;
		}
	}
}
