/*
 * Represents one lexicon kept in its own data container and tracked by a LexiconManager. It
 * carries a version, a change flag that marks the solution as changed on the first edit, and a
 * read-only flag computed once at construction.
 */
using Syritia.Internal.ObjectStore.Data;
using Syritia.ObjectStore.Model;
using System;

namespace Syritia.Internal.ObjectStore.Model
{
    public class Lexicon: ILexicon
    {
        private IDac container;
        private LexiconManager manager;
        private Version version;
        private bool readOnly;
        private bool changed;

        public Version Version
        {
            get
            {
                return version;
            }

            set
            {
                version = value;
            }
        }

        public string Name
        {
            get
            {
                // The name comes from the container, which Close sets to null.
                return container.Name;
            }
        }

        public IDac Container
        {
            get
            {
                return container;
            }
        }

        public bool ReadOnly
        {
            get
            {
                return readOnly;
            }
        }

        internal Lexicon(LexiconManager manager, IDac container)
            : this(manager, container, new Version(0,0,0))
        {
        }

        internal Lexicon(LexiconManager manager, IDac container, Version version)
        {
            this.manager = manager;
            this.container = container;
            this.version = version;
            // Read-only when the container's archive is not the very same instance as the
            // solution's archive, or when the container or the solution is read-only. The rule is
            // evaluated only here, so later changes to those are not picked up.
            this.readOnly = object.ReferenceEquals(container.Archive, manager.Solution.Archive) == false 
                || container.IsReadOnly
                || manager.Solution.ReadOnly;
        }

        public bool IsChanged()
        {
            return changed;
        }

        public void SetChanged()
        {
            // Only the first change marks the solution as changed; the flag resets in OnStored.
            if (changed == false)
            {
                this.manager.ObjectStore.Solution.State = SolutionStates.Changed;
                changed = true;
            }
        }

        protected virtual void OnStored()
        {
            this.changed = false;
        }

        public void Close()
        {
            // The container field is cleared before it is unregistered, and the manager is then
            // told to drop this lexicon from its list.
            if (this.container != null)
            {
                var tmp = container;
                container = null;
                manager.ObjectStore.UnregisterUnusedDac(tmp);
            }

            manager.OnLexiconClosed(this);
        }
        
        internal void Stored()
        {
            OnStored();
        }
    }
}
