/*
 * Keeps, for each module head, the exemplars that instantiate it. Each exemplar is held either as
 * a live AutomationModule or as a path relative to the data domain that has not been resolved yet.
 * InnerHashtable maps a module head to an ExemplarCollection. An exemplar's module is found by
 * walking its Subject chain up to the first module head. Add(exemplar) also registers every
 * exemplar head that modRoot.Select returns, placed under the new exemplar's absolute path, either
 * as a live object or as a pending path. Resolve later turns a pending path into a live entry, and
 * Remove drops a module once its collection is empty.
 */
using System;
using System.Collections;
using Syritia.ObjectStore.Model;
using Syritia.Internal.ObjectStore;
using Syritia.Internal.ObjectStore.Common;

namespace Syritia.Internal.ObjectStore.Model
{
	internal sealed class ModuleDictionary : DictionaryBase, ICloneable
	{
		#region ExemplarCollection
		/// <summary>
		/// The exemplars of one module, split into live objects (exemplars) and pending relative
		/// paths (exemplarPaths). Both dictionaries are used as sets: only null is ever stored as a
		/// value.
		/// </summary>
		private class ExemplarCollection : ICloneable, ICollection, IEnumerable
		{
			public int Count
			{
				get
				{
					// This counts pending and live entries together, so it is an upper bound on
					// what CopyTo writes. Callers size arrays with it and then trim.
					return exemplars.Count + exemplarPaths.Count;
				}
			}

			AutomationModule module;

			System.Collections.Generic.Dictionary<AutomationModule, object> exemplars = new System.Collections.Generic.Dictionary<AutomationModule, object>();

			System.Collections.Generic.Dictionary<ObjectPath, object> exemplarPaths = new System.Collections.Generic.Dictionary<ObjectPath, object>();
			AutomationRoot root;

			public ExemplarCollection(AutomationModule module, AutomationRoot dataDomain)
			{
				this.module = module;
				this.root = dataDomain;
			}

			/// <summary>
			/// Checks the live set first, then converts the object to its path relative to root and
			/// looks for it among the pending paths. An exemplar therefore counts as contained
			/// before it is resolved. A null relative path means it is not contained.
			/// </summary>
			public bool Contains (AutomationModule obj)
			{
				if (exemplars.ContainsKey(obj))
					return true;
				string[] tmpPath = root.GetRelativePath(obj);
				if (tmpPath != null)
				{
					return exemplarPaths.ContainsKey(new ObjectPath(tmpPath));
				}
				return false;
			}

			/// <summary>
			/// Absolute paths are rebased on root's absolute path, so every key in exemplarPaths is
			/// relative. Contains, Remove and Resolve build their lookup keys from
			/// root.GetRelativePath, and those keys must match. Adding a path twice throws, as
			/// Dictionary.Add does.
			/// </summary>
			public void Add (ObjectPath exemplarPath)
			{
				if (exemplarPath.IsAbsolute)
				{
					ObjectPath path = new ObjectPath(root.GetAbsolutePath());
					exemplarPath = path.MakeRelative(exemplarPath);
				}
				this.exemplarPaths.Add(exemplarPath, null);
			}

			public void Add (AutomationModule exemplar)
			{
				this.exemplars.Add(exemplar, null);
			}

			/// <summary>
			/// Tries the live set first, then the pending path. Removing an entry that is absent
			/// changes nothing.
			/// </summary>
			public void Remove (AutomationModule exemplar)
			{
				if (exemplars.ContainsKey (exemplar))
				{
					exemplars.Remove (exemplar);
					return;
				}
				string[] tmpPath = root.GetRelativePath(exemplar);
				if (tmpPath != null)
				{
					ObjectPath p = new ObjectPath(tmpPath);
					if (this.exemplarPaths.ContainsKey (p))
						this.exemplarPaths.Remove (p);
				}
			}

			/// <summary>
			/// Moves a matching pending path into the live set. If no pending path matches, the
			/// collection is left as it was.
			/// </summary>
			public void Resolve (AutomationModule exemplar)
			{
				ObjectPath p = new ObjectPath(root.GetRelativePath(exemplar));
				if (exemplarPaths.ContainsKey (p))
				{
					exemplarPaths.Remove (p);
					exemplars.Add (exemplar, null);
				}
			}


			#region Clone etc.

			/// <summary>
			/// Builds new dictionaries, so adding to or removing from the clone leaves the original
			/// unchanged. The module, the root and the keys themselves stay shared.
			/// </summary>
			private ExemplarCollection(ExemplarCollection original)
			{
				this.module = original.module;
				this.root = original.root;
				this.exemplarPaths = new System.Collections.Generic.Dictionary<ObjectPath, object>(original.exemplarPaths);
				this.exemplars = new System.Collections.Generic.Dictionary<AutomationModule, object>(original.exemplars);
			}

			public ExemplarCollection Clone()
			{
				return new ExemplarCollection(this);
			}

			object ICloneable.Clone()
			{
				return new ExemplarCollection(this);
			}
		
			#endregion

			#region ICollection

			public bool IsSynchronized
			{
				get
				{
					return false;
				}
			}

			/// <summary>
			/// Dispatches on the array's element type. Arrays of any other type are left untouched.
			/// </summary>
			public void CopyTo(Array array, int index)
			{
				ObjectPath[] pathArray = array as ObjectPath[];
				if (pathArray != null)
				{
					CopyTo(pathArray, index);
					return;
				}
				AutomationModule[] moduleArray = array as AutomationModule[];
				if (moduleArray != null)
				{
					CopyTo(moduleArray, index);
				}
				return;
			}

			/// <summary>
			/// Writes pending paths first, then the relative paths of live exemplars. A live
			/// exemplar is written only if it is valid and has a relative path; skipped ones leave
			/// unwritten slots at the end. Example: 2 pending paths and 3 live exemplars, one
			/// invalid, in an array of 5. Slots 0–1 get the paths, 2–3 get the live ones, and slot
			/// 4 stays null for TrimPaths to cut.
			/// </summary>
			public void CopyTo(ObjectPath[] array, int index)
			{
				int i = index;
				foreach (ObjectPath p in this.exemplarPaths.Keys)
				{
					if (i < array.Length)
						array [i] = p;
					++i;
				}

				foreach (AutomationModule obj in this.exemplars.Keys)
				{
					if (i < array.Length)
					{
						if (!obj.IsValid)
							continue;
						string[] tmpPath = root.GetRelativePath(obj);
						if (tmpPath != null)
						{
							array [i] = new ObjectPath(tmpPath);
							++i;
						}
					}
				}
			}

			public void CopyTo(AutomationModule[] array, int index)
			{
				// Copying the keys into a queue first means exemplarPaths may change during the
				// Select calls without breaking the iteration. Pending paths produce no array
				// entries here.
				System.Collections.Queue pathqueue = new System.Collections.Queue(exemplarPaths.Keys);
				while(pathqueue.Count>0)
				{
					root.Select(((ObjectPath)pathqueue.Dequeue()).Path);
				}

				int i = index;
				foreach (AutomationModule obj in this.exemplars.Keys)
				{
					if (i < array.Length)
						array [i] = obj;
					++i;
				}
			}

			public object SyncRoot
			{
				get
				{
					return null;
				}
			}

			/// <summary>
			/// Enumerates everything as ObjectPath, with live exemplars converted to relative
			/// paths. Unwritten slots are trimmed off.
			/// </summary>
			public IEnumerator GetEnumerator()
			{
				ObjectPath[] paths = new ObjectPath[Count];
				CopyTo(paths, 0);
				return TrimPaths(paths).GetEnumerator();
			}

			#endregion
		}	
		#endregion

		#region fields
		/// <summary>
		/// The root handed to every ExemplarCollection for converting between objects and relative
		/// paths.
		/// </summary>
		private AutomationRoot dataDomain;
		#endregion

		#region Properties

		/// <summary>
		/// Sums Count over all modules, so pending paths are included.
		/// </summary>
		public int CountOfExemplars
		{
			get
			{
				int	 count = 0;
				foreach (ExemplarCollection ec in InnerHashtable.Values)
				{
					count += ec.Count;
				}
				return count;
			}
		}

		public AutomationRoot Root
		{
			get
			{
				return dataDomain;
			}
		}
		
		public AutomationModule[] Modules
		{
			get
			{
				AutomationModule[] modules = new AutomationModule[InnerHashtable.Count];
				InnerHashtable.Keys.CopyTo(modules, 0);
				return modules;
			}
		}
		#endregion

		#region methods

		/// <summary>
		/// Uses the module head above the exemplar as the key. It returns false when no module head
		/// sits on the exemplar's Subject chain.
		/// </summary>
		public bool ContainsExemplar (AutomationModule exemplar)
		{
			AutomationModule key = GetModuleRoot(exemplar);
			if (key != null)
			{
				ExemplarCollection exemplares = (ExemplarCollection)InnerHashtable[key];
				return exemplares != null && exemplares.Contains (exemplar);
			}

			return false;
		}

		public bool ContainsModule (AutomationModule module)
		{
			return module != null && InnerHashtable.Contains (module);
		}

		public ModuleDictionary(AutomationRoot dataDomain)
		{
			this.dataDomain = dataDomain;
		}

		/// <summary>
		/// Rejects nulls and non-head modules. It creates the module's collection on first use and
		/// otherwise appends to the existing one.
		/// </summary>
		public void Add (AutomationModule module, ObjectPath exemplarPath)
		{
			if (module == null)
			{
				throw new ArgumentNullException("module");
			}
			if (exemplarPath == null)
			{
				throw new ArgumentNullException ("exemplarPath");
			}
			if (!module.IsModuleHead)
			{
				throw new System.ArgumentException ("module is not the root of a module", "module");
			}

			ExemplarCollection exemplares;

			if (InnerHashtable.Contains (module))
			{
				exemplares = (ExemplarCollection)InnerHashtable[module];
				exemplares.Add (exemplarPath);
				return;
			}
			
			exemplares = new ExemplarCollection (module, dataDomain);
			exemplares.Add (exemplarPath);
			InnerHashtable.Add (module, exemplares);

		}

		/// <summary>
		/// Same as the path overload, but stores a live exemplar. The exemplar must have a Subject
		/// and be an exemplar head.
		/// </summary>
		public void Add (AutomationModule module, AutomationModule exemplar)
		{
			if (module == null)
			{
				throw new ArgumentNullException("module");
			}
			if (!module.IsModuleHead)
			{
				throw new System.ArgumentException ("module is not the root of a module.", "module");
			}
			if (exemplar == null)
			{
				throw new ArgumentNullException("exemplar");
			}
			if (exemplar.Subject == null || !exemplar.IsExemplarHead)
			{
				throw new System.ArgumentException ("Not an exemplar.", "exemplar");
			}

			ExemplarCollection exemplares;

			if (InnerHashtable.Contains (module))
			{
				exemplares = (ExemplarCollection)InnerHashtable[module];
				exemplares.Add (exemplar);
				return;
			}

			exemplares = new ExemplarCollection (module, dataDomain);
			exemplares.Add (exemplar);
			InnerHashtable.Add (module, exemplares);
		}

		/// <summary>
		/// The module is derived from the exemplar's Subject chain instead of being passed in.
		/// </summary>
		public void Add (AutomationModule exemplar)
		{
			if (exemplar == null)
			{
				throw new ArgumentNullException("exemplar");
			}
			if (exemplar.Subject == null || !exemplar.IsExemplarHead)
			{
				throw new System.ArgumentException ("Not an exemplar.", "exemplar");
			}

			AutomationModule modRoot = GetModuleRoot(exemplar);
			ExemplarCollection exemplares = (ExemplarCollection)InnerHashtable[modRoot];
			if (exemplares == null)
			{
				exemplares = new ExemplarCollection (modRoot, dataDomain);
				InnerHashtable.Add (modRoot, exemplares);
			}
			exemplares.Add (exemplar);

			ObjectManager om = dataDomain.ObjectManager;
			
			// Each nested exemplar head's path relative to modRoot is combined with this absolute
			// path. This gives the location of the matching nested exemplar inside the new
			// exemplar.
			ObjectPath absext = new ObjectPath(exemplar.GetAbsolutePath());

			foreach (AutomationModule exemplarKey in modRoot.Select<AutomationModule>(true))			
			{				
				if (!exemplarKey.IsExemplarHead) continue;

				AutomationModule key = GetModuleRoot(exemplarKey);
				ObjectPath relpath = new ObjectPath(modRoot.GetRelativePath (exemplarKey));
				ObjectPath fullpath = absext.Combine(relpath);

				// If the object manager has no object at that location, the combined path is
				// stored as pending so Resolve can turn it into a live entry later. The Contains
				// check stops a second live Add of the same object, which would throw.
				AutomationModule resolved = (AutomationModule)om.GetAvailableObject (fullpath.Path);
				exemplares = (ExemplarCollection)InnerHashtable[key];
				if (exemplares == null)
				{
					exemplares = new ExemplarCollection (key, dataDomain);
					InnerHashtable.Add (key, exemplares);
				}
				if (resolved != null)
				{
					if (!exemplares.Contains (resolved))
					{
						exemplares.Add (resolved);
					}
				}
				else
				{
					exemplares.Add (fullpath);
				}
			}
		}

		/// <summary>
		/// Removes obj both as a module key, dropping all its exemplars, and as an exemplar of its
		/// own module head. The module entry disappears when its last exemplar goes, so
		/// ContainsModule turns false.
		/// </summary>
		public void Remove (AutomationModule obj)
		{
			// remove module from Dictionary
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}

			if (InnerHashtable.Contains(obj))
				InnerHashtable.Remove(obj);

			AutomationModule root = GetModuleRoot(obj);
			if (root != null)
			{
				ExemplarCollection exemplares = (ExemplarCollection)InnerHashtable[root];
				if (exemplares !=  null)
				{
					exemplares.Remove (obj);
					if (exemplares.Count == 0)
						InnerHashtable.Remove (root);
				}
			}
		}

		/// <summary>
		/// Same as Remove(obj), but the caller names the module instead of deriving it from the
		/// Subject chain.
		/// </summary>
		public void Remove (AutomationModule module, AutomationModule exemplar)
		{
			if (module == null)
			{
				throw new ArgumentNullException("module");
			}

			if (exemplar == null)
			{
				throw new ArgumentNullException("exemplar");
			}

			ExemplarCollection exemplares = (ExemplarCollection)InnerHashtable[module];
			if (exemplares !=  null)
			{
				exemplares.Remove (exemplar);
				if (exemplares.Count == 0)
					InnerHashtable.Remove (module);
			}
		}

		/// <summary>
		/// Does nothing when the exemplar has no module head or that module has no collection.
		/// </summary>
		public void Resolve (AutomationModule exemplar)
		{
			if (exemplar == null)
			{
				throw new ArgumentNullException("exemplar");
			}

			AutomationModule module = GetModuleRoot(exemplar);

			if (module != null)
			{
				ExemplarCollection exemplares = (ExemplarCollection)InnerHashtable[module];
				if (exemplares != null)
				{
					exemplares.Resolve(exemplar);
				}
			}
		}

		/// <summary>
		/// Returns pending paths plus the relative paths of valid live exemplars. An unknown module
		/// yields an empty array.
		/// </summary>
		public ObjectPath[] GetExemplarPaths (AutomationModule module)
		{
			ExemplarCollection exemplares = (ExemplarCollection)InnerHashtable[module];
			if (exemplares != null)
			{
				ObjectPath[] paths = new ObjectPath[exemplares.Count];
				exemplares.CopyTo (paths, 0);
				return TrimPaths(paths);
			}
			return new ObjectPath[0];
		}

		/// <summary>
		/// Only live exemplars are returned. Pending paths are just passed to root.Select inside
		/// CopyTo.
		/// </summary>
		public AutomationModule[] GetExemplars (AutomationModule module)
		{
			ExemplarCollection exemplares = (ExemplarCollection)InnerHashtable[module];
			if (exemplares != null)
			{
				AutomationModule[] mods = new AutomationModule[exemplares.Count];
				exemplares.CopyTo (mods, 0);
				// Pending paths that did not resolve leave trailing null entries.
				return TrimPaths(mods);
			}
			return new AutomationModule[0];
		}

		/// <summary>
		/// The search starts at exemplar.Subject, not at the exemplar itself. For a chain E → S1 →
		/// M where only M is a module head, it returns M; with no head anywhere on the chain it
		/// returns null.
		/// </summary>
		public static AutomationModule GetModuleRoot (AutomationModule exemplar)
		{
			AutomationModule obj = exemplar.Subject;
			while (obj != null)
			{
				if (obj.IsModuleHead)
					return obj;

				obj = obj.Subject;
			}
			return null;
		}

		/// <summary>
		/// Cuts the array at its first unwritten entry.
		/// </summary>
		private static T[] TrimPaths<T> (T[] paths) where T : class
		{
			// Because CopyTo writes entries contiguously, the first null marks the end of the
			// written part. A full array is returned as is.
			int n = Array.IndexOf(paths, null);
			if (n >= 0)
				Array.Resize(ref paths, n);
			return paths;
		}

		#endregion

		#region Clone etc.

		/// <summary>
		/// Clones each ExemplarCollection so the per-module sets are independent. The module keys
		/// and the data domain stay shared.
		/// </summary>
		private ModuleDictionary(ModuleDictionary original)
		{
			this.dataDomain = original.dataDomain;
			foreach(DictionaryEntry entry in original.InnerHashtable)
			{
				InnerHashtable.Add (entry.Key, ((ExemplarCollection)entry.Value).Clone ());
			}
		}

	
		public ModuleDictionary Clone()
		{
			return new ModuleDictionary(this);
		}
	
		object ICloneable.Clone()
		{
			return new ModuleDictionary(this);
		}

		#endregion
	}
}
