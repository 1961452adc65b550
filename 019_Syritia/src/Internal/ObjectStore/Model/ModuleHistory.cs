/*
 * Records the changed objects of one module, keyed by AutomationObject, together with whether the
 * module is new. Version is read from the module's ModuleType and falls back to an empty Version
 * when the module or its type is missing. FilteredClone copies only entries whose key is still
 * valid. The ChangedObject values are shared between the original and the copy, not cloned.
 */
using System;
using System.Collections.Generic;
using Syritia.ObjectStore.Model;
using Syritia.Internal.ObjectStore;

namespace Syritia.Internal.ObjectStore.Model
{
    public sealed class ModuleHistory :
	System.Collections.Generic.Dictionary<AutomationObject, ChangedObject>
    {
        private bool isNew;
        private AutomationModule module;

        public AutomationModule Module
        {
            get
            {
                return module;
            }
        }

        public Version Version
        {
            get
            {
                return (module ==        null || 
                        module.ModuleType == null) ? 
                        new Version() : 
                        module.ModuleType.Version;
            }
        }

        public bool IsNew
        {
            get
            {
                return isNew;
            }
        }

        public ModuleHistory (AutomationModule module, bool isNew)
        {
            this.module = module;
            this.isNew = isNew;
        }
      
        public ModuleHistory FilteredClone()
        {
            ModuleHistory hist = new ModuleHistory(module, isNew);
            foreach (System.Collections.Generic.KeyValuePair<AutomationObject, ChangedObject> kvp in this)
            {
                if (kvp.Key.IsValid)
                {
                    hist.Add (kvp.Key, kvp.Value);
                }
            }
            return hist;
        }
    }
}
