/*
 * Rebuilds an object graph from a loader's calls. CreateRoot must come first, because it stores
 * the root that every later CreateObject call passes to the ObjectManager. Both methods make their
 * result the current object. The string overload of CreateObject parses a stored text value into a
 * reference or localized wrapper bound to that current object, so it must run after the object
 * that owns the value has been created. Localized texts are loaded into the manager's global
 * string pool and read back from it by code.
 */
namespace Syritia.Internal.ObjectStore.Model
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using Syritia.Internal.ObjectStore.Data;
    using Syritia.Internal.ObjectStore.Common;

    internal sealed class Builder : IBuilder
    {
        /// <summary>
        /// Set by CreateRoot and passed to every later CreateObject call. It is null until
        /// CreateRoot runs.
        /// </summary>
        private AutomationRoot root;
        private ObjectManager om;
        private GlobalStringPool pool;
        /// <summary>
        /// The object most recently produced by CreateRoot or CreateObject. Value wrappers built
        /// from strings are attached to it.
        /// </summary>
        private AutomationObject currentObject;

        public Builder(ObjectStore objectStore)
        {
            if (objectStore == null)
            {
                throw new ArgumentNullException("objectStore");
            }

            this.om = objectStore.ObjectManager;
            this.pool = om.GlobalStringPool;
        }

        public IPersistentObject CurrentObject
        {
            get
            {
                return this.currentObject;
            }
        }

        public IPersistentObject CreateObject(
            IPersistentObject container,
            Type type,
            int instanceId,
            string name,
            int index,
            short switches,
            int parentID)
        {
            // A container that isn't an AutomationComposite reaches the manager as null through
            // the as-cast.
            currentObject = this.om.CreateObject(
                root, container as AutomationComposite, type, instanceId, name, index, switches, parentID);

            return currentObject;
        }

        public void SetCultureString(IDac container, int id, string value, CultureInfo ci)
        {
            this.pool.LoadString(container, id, value, ci);
        }

        public IPersistentObject CreateRoot(
            Type type,
            int instanceId,
            string name,
            int index,
            short switches,
            IDac container)
        {
            root = om.CreateRoot(type, instanceId, name, index, switches, container);
            currentObject = root;
            return root;
        }

        public object CreateObject(Type type, string value)
        {
            // Type is matched by exact identity against the interface types, so a derived or
            // concrete type falls through to the ArgumentException.
            if (type == typeof(ICultureString))
            {
                return new GlobalString(this.currentObject, CultureString.Parse(value));
            }
            else if (type == typeof(IInt32Id))
            {
                return new ObjectReference(this.currentObject, Int32Id.Parse(value));
            }
            else if (type == typeof(IStringId))
            {
                return new ObjectReference(this.currentObject, StringId.Parse(value));
            }
            else if (type == typeof(IIdCollection))
            {
                return new ObjectReferenceList(this.currentObject, IdCollection.Parse(value));
            }
            else if (type == typeof(ICultureStringCollection))
            {
                return new GlobalStringCollection(
                    this.currentObject, CultureStringCollection.Parse(value));
            }
            else if (type == typeof(ICultureImage))
            {
                return new GlobalImage(this.currentObject, CultureImage.Parse(value));
            }

            throw new ArgumentException(@"Invalid type.", "type");
        }

        public IEnumerable<StringEntry> GetLocalizedStrings(IDac container, CultureInfo culture)
        {
            // Loops over a snapshot of the codes taken when enumeration starts, so later changes
            // to the pool's code set don't affect the loop. Codes for which GetString returns null
            // are skipped.
            foreach (int code in new List<int>(this.pool.Codes))
            {
                StringEntry entry = this.pool.GetString(code, container, culture);

                if (entry != null)
                {
                    yield return entry;
                }
            }
        }
    }
}
