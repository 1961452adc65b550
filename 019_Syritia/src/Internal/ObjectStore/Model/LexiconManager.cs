/*
 * Keeps the list of open lexicons for a solution, each backed by its own XmlEngine data container
 * registered with the object store. Lexicons are looked up by name with a linear search, and both
 * the open and create paths refuse to load a second lexicon with an existing name. Closing a
 * lexicon calls back into OnLexiconClosed, which removes it from the list.
 */
using Syritia.Archive;
using Syritia.Components;
using Syritia.Internal.ObjectStore.Data;
using Syritia.ObjectStore.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Syritia.Internal.ObjectStore.Model
{
    internal class LexiconManager : RootManager, IEnumerable<Lexicon>
    {
        private List<Lexicon> lexicons = new List<Lexicon>();

        public int Count
        {
            get
            {
                return lexicons.Count;
            }
        }

        internal LexiconManager(Solution solution)
            : base(solution)
        {
        }

        public Lexicon OpenLexicon(IArchive archive, string containerName)
        {
            if (archive == null)
            {
                throw new ArgumentNullException("archive");
            }

            if (containerName == null)
            {
                throw new ArgumentNullException("containerName");
            }

            // An already loaded lexicon is returned as is, so opening the same name twice yields
            // the same instance.
            if (Contains(containerName) == false)
            {
                var engine = new Data.File.XmlEngine(new Builder(ObjectStore));
                try
                {
                    // The engine is registered only after it opens, and the string pool is loaded
                    // for the solution's languages before the lexicon is created and listed.
                    engine.Open(archive, containerName);
                    ObjectStore.RegisterDac(engine);
                    engine.LoadStringPool(this.Solution.Languages);
                    var l = new Lexicon(this, engine);
                    this.lexicons.Add(l);

                    return l;
                }
                catch (Exception ex)
                {
                    // On any failure the engine is handed back to the store to unregister, and the
                    // error is rethrown wrapped, with the original as its inner exception.
                    ObjectStore.UnregisterUnusedDac(engine);
                    throw new GeneralSyritiaException(string.Format(CultureInfo.CurrentCulture,
                        ModelResources.OpenCatalogFailed, containerName, archive.DataSource), ex);
                }
            }
            else
            {
                return this[containerName];
            }
        }

        public Lexicon CreateLexicon(IArchive archive, string lexiconName)
        {
            if (archive == null)
            {
                throw new ArgumentNullException("archive");
            }

            if (lexiconName == null)
            {
                throw new ArgumentNullException("lexiconName");
            }

            // Creating a name that is already loaded throws instead of returning the existing
            // lexicon, unlike OpenLexicon.
            if (Contains(lexiconName))
            {
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture,
                    ModelResources.CatalogAlreadyLoaded, lexiconName));
            }

            // Unlike OpenLexicon, this path has no cleanup if Create or registration throws.
            var engine = new Data.File.XmlEngine(new Builder(ObjectStore));
            engine.Create(archive, lexiconName);
            ObjectStore.RegisterDac(engine);
            var lexicon = new Lexicon(this, engine);
            this.lexicons.Add(lexicon);
            return lexicon;
        }

        public bool Contains(string lexiconName)
        {
            foreach (var lexicon in lexicons)
            {
                if (lexicon.Name == lexiconName)
                {
                    return true;
                }
            }

            return false;
        }

        public bool Contains(Lexicon lexicon)
        {
            return lexicons.Contains(lexicon);
        }

        public void Close(Lexicon lexicon)
        {
            if (lexicon == null)
            {
                throw new ArgumentNullException("lexicon");
            }

            // A lexicon that has no container or is not listed here is left alone.
            if (lexicon.Container != null && Contains(lexicon.Name))
            {
                lexicon.Close();
            }
        }

        public Lexicon this[string name]
        {
            get
            {
                // Returns the first lexicon with the given name, or null when none matches.
                foreach (var lexicon in lexicons)
                {
                    if (lexicon.Name == name)
                    {
                        return lexicon;
                    }
                }

                return null;
            }
        }

        public IEnumerator<Lexicon> GetEnumerator()
        {
            return lexicons.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return lexicons.GetEnumerator();
        }

        internal IDictionary<string, ILexicon> AsDictionary()
        {
            // Dictionary.Add throws on a duplicate key; names stay unique because both the open
            // and create paths check Contains first.
            Dictionary<string, ILexicon> dict = new Dictionary<string, ILexicon>();
            foreach (var lexicon in lexicons)
            {
                dict.Add(lexicon.Name, lexicon);
            }

            return dict;
        }

        internal void OnLexiconClosed(Lexicon lexicon)
        {
            // Called from Lexicon.Close, which clears the container first.
            this.lexicons.Remove(lexicon);
            if (lexicon.Container != null)
            {
                ObjectStore.UnregisterUnusedDac(lexicon.Container);
            }
        }

        internal void Close()
        {
            // Iterates over a copy because each Close removes the lexicon from the list through
            // OnLexiconClosed, and changing a List during its own enumeration throws
            // InvalidOperationException.
            foreach (var lexicon in lexicons.ToArray())
            {
                lexicon.Close();
            }
        }
    }
}
