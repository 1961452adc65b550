/*
 * Keeps every localizable text of the solution under an integer code, with one StringPool per
 * culture holding that code's translation. It also records which data containers (IDac) use each
 * code and under which container-local id. LoadString and OnIdCreated fill innerDict (code to
 * container ids) and dacTable (container to id-to-code map). SetString, SetTranslation and Remove
 * edit the pools, mark the solution dirty and raise ListChanged, and lookups by culture fall back
 * to the default culture and then to any pool. The nested BindableGlobalStringPool shows the codes
 * as a filterable, sortable binding list of CultureString rows and rebuilds its own code list
 * whenever the outer pool reports a change.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

using Syritia.Internal.ObjectStore.Common;
using Syritia.Internal.ObjectStore.Data;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;
using Syritia.Components;

namespace Syritia.Internal.ObjectStore.Model
{
	#region [class GlobalStringPool]

	/// <summary>
	/// innerDict and dacTable hold the same code/container/id links from the two sides; Remove and
	/// OnCloseDac update both when they drop a link, and OnIdCreated updates both when it adds one.
	/// </summary>
	internal sealed class GlobalStringPool
	{
		#region [class BindableGlobalStringPool]

		/// <summary>
		/// Binding-list view over the pool whose rows are built on demand as new CultureString
		/// objects. In these rows the Id holds the pool code. List indices used by the binding
		/// interfaces index into codes, not into innerDict.
		/// </summary>
		public class BindableGlobalStringPool : IGlobalStringPool,
			IBindingListView, ITypedList, ICancelAddNew
		{
			/// <summary>
			/// Because this is a nested type, it reads the outer pool's private members innerDict,
			/// dacTable and nextCode directly.
			/// </summary>
			GlobalStringPool thePool;
			/// <summary>
			/// Name of the container used as the filter. filterDac is the IDac with that name found
			/// in the pool's dacTable, and a null filterDac means no filter, which also makes the
			/// view read-only.
			/// </summary>
			string filter;
			IDac filterDac;
			/// <summary>
			/// Visible codes in display order: innerDict key order, or sorted by sortProperty, and
			/// limited to codes that Match accepts.
			/// </summary>
			List<int> codes = new List<int>();
			List<PropertyDescriptor> searchProperties = new List<PropertyDescriptor>();
			PropertyDescriptor sortProperty;
			ListSortDirection sortDirection;

			/// <summary>
			/// Private subscriber list. The public ListChanged accessor hooks the outer pool only
			/// while this list has handlers.
			/// </summary>
			event ListChangedEventHandler listChanged;


			internal BindableGlobalStringPool(GlobalStringPool pool)
			{
				this.thePool = pool;
				// Filling codes here lets Count and the indexer work before any pool event
				// arrives.
				UpdateCodes();
			}


			public CultureInfo DefaultCulture
			{
				get { return thePool.DefaultCulture; }
			}

			public CultureInfo[] Cultures
			{
				get { return thePool.Cultures; }
			}

			public string[] DataContainers
			{
				get { return thePool.DataContainers; }
			}


			/// <summary>
			/// Checks that each pair's text appears in that culture's pool. The texts do not have
			/// to share one code.
			/// </summary>
			public bool Contains(KeyValuePair<CultureInfo, string>[] localString)
			{
				return Contains(localString, 0);
			}

			/// <summary>
			/// The pairs go through SetString(CultureString), which reuses a code whose texts match
			/// in every listed culture or allocates a new code.
			/// </summary>
			public void Load(KeyValuePair<CultureInfo, string>[] value)
			{
				if (value == null) throw new ArgumentNullException("value");
				CultureString cultureString = new CultureString();
				foreach (KeyValuePair<CultureInfo, string> pair in value)
				{
					cultureString.Add(pair.Key, pair.Value);
				}
				thePool.SetString(cultureString);
			}

			/// <summary>
			/// Returns one array per visible code, in view order, and each array lists only the
			/// cultures whose pool holds that code.
			/// </summary>
			public KeyValuePair<CultureInfo, string>[][] Items
			{
				get
				{
					List<KeyValuePair<CultureInfo, string>[]> arrays = new List<KeyValuePair<CultureInfo, string>[]>(codes.Count);
					foreach (int code in codes)
					{
						List<KeyValuePair<CultureInfo, string>> cultureStrings = new List<KeyValuePair<CultureInfo, string>>();
						foreach (CultureStringEntry cultureString in thePool.GetStrings(code))
						{
							cultureStrings.Add(new KeyValuePair<CultureInfo, string>(CultureInfo.GetCultureInfo(cultureString.LCID), cultureString.Value));
						}
						arrays.Add(cultureStrings.ToArray());
					}
					return arrays.ToArray();
				}
			}


			/// <summary>
			/// obj must be an AutomationObject because it is cast directly. An empty array comes
			/// back when the property holds no GlobalString or its code is not positive.
			/// </summary>
			public KeyValuePair<CultureInfo, string>[] GetLocalizableString(IDomainObject obj, string propertyName)
			{
				if (obj == null) throw new ArgumentNullException("obj");
				if (String.IsNullOrEmpty(propertyName)) throw new ArgumentNullException("propertyName");

				PropertyInfo property = DomainObjectsHelper.GetProperty(obj, propertyName);
				if (propertyName == null) throw new ArgumentException("Domain object has no property with the specified name.", "propertyName");
				if (!DomainObjectsHelper.IsLocalizable(property)) throw new ArgumentException("Property is not localizable.", "propertyName");

				GlobalString globalString = GetGlobalString((AutomationObject)obj, propertyName);

				List<KeyValuePair<CultureInfo, string>> cultureStrings = new List<KeyValuePair<CultureInfo, string>>();
				if (globalString != null && globalString.Code > 0)
				{
					foreach (CultureStringEntry cultureString in thePool.GetStrings(globalString.Code))
					{
						cultureStrings.Add(new KeyValuePair<CultureInfo, string>(CultureInfo.GetCultureInfo(cultureString.LCID), cultureString.Value));
					}
				}
				return cultureStrings.ToArray();
			}

			/// <summary>
			/// DeclaredOnly limits each lookup to one type, so the loop walks from the runtime type
			/// up through its base types looking for a non-public field named underscore plus the
			/// property name; for example, property Title is read from field _Title. If no type
			/// declares such a field, the value comes from AutomationObject.GetVirtualProperty.
			/// </summary>
			private static GlobalString GetGlobalString(AutomationObject obj, string propertyName)
			{
				string fieldName = "_" + propertyName;
				Type t = obj.GetType();
				while (t != null)
				{
					FieldInfo fieldInfo = t.GetField(fieldName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
					if (fieldInfo != null)
					{
						return (GlobalString)fieldInfo.GetValue(obj);
					}
					t = t.BaseType;
				}
				return AutomationObject.GetVirtualProperty<GlobalString>(obj, propertyName);
			}


			public void AddIndex(PropertyDescriptor property)
			{
				this.searchProperties.Add(property);
			}

			/// <summary>
			/// postFix counts up from 1 until the formatted ModelResources.NewCultureString text is
			/// absent from the current UI culture's pool, so if the texts for 1 and 2 exist, 3 is
			/// used. SetString then raises ItemAdded on the outer pool, and the view appends the
			/// code through pool_ListChanged. GetPool throws if the current UI culture has no pool.
			/// </summary>
			public object AddNew()
			{
				if (AllowNew)
				{
					StringPool pool = thePool.GetPool(CultureInfo.CurrentUICulture);
					int postFix = 1;
					string newValue;
					while (pool.Contains(newValue = String.Format(CultureInfo.CurrentCulture, ModelResources.NewCultureString, postFix))) postFix++;
					int code = thePool.SetString(newValue);
					return new CultureString(code, thePool.GetStrings(code));
				}
				else
				{
					return null;
				}
			}

			public bool AllowEdit
			{
				get { return !IsReadOnly; }
			}

			public bool AllowNew
			{
				get { return !IsReadOnly; }
			}

			public bool AllowRemove
			{
				get { return !IsReadOnly; }
			}

			/// <summary>
			/// Reorders codes in place, then raises Reset because every index may have moved.
			/// </summary>
			public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
			{
				sortProperty = property;
				sortDirection = direction;
				Sort();
				OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
			}

			/// <summary>
			/// A culture column compares key to that culture's text with fallback, so a code with
			/// no text in that culture can match on its default-culture text. For any other
			/// descriptor, an int key is looked up as a code. Returns the view index, or -1.
			/// </summary>
			public int Find(PropertyDescriptor property, object key)
			{
				CultureStringPropertyDescriptor sp = property as CultureStringPropertyDescriptor;
				if (sp != null)
				{
					string localizedText = key as string;
					int index = 0;
					foreach (int code in codes)
					{
						if (thePool.GetString(sp.Culture, code) == localizedText) return index;
						index++;
					}
				}
				else if (key is int)
				{
					return codes.IndexOf((int)key);
				}
				return -1;
			}

			public bool IsSorted
			{
				get { return sortProperty != null; }
			}

			public void RemoveIndex(PropertyDescriptor property)
			{
				this.searchProperties.Remove(property);
			}

			/// <summary>
			/// Rebuilding from innerDict restores key order, because sorting was done on codes
			/// itself.
			/// </summary>
			public void RemoveSort()
			{
				if (sortProperty != null)
				{
					sortProperty = null;
					UpdateCodes();
					OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
				}
			}

			public ListSortDirection SortDirection
			{
				get { return sortDirection; }
			}

			public PropertyDescriptor SortProperty
			{
				get { return sortProperty; }
			}

			public bool SupportsChangeNotification
			{
				get { return true; }
			}

			public bool SupportsSearching
			{
				get { return true; }
			}

			public bool SupportsSorting
			{
				get { return true; }
			}

			/// <summary>
			/// Loops over a copy because each removal raises ItemDeleted, and pool_ListChanged then
			/// shrinks codes during the loop. Only visible codes are removed, and the outer Remove
			/// throws when the solution is closed.
			/// </summary>
			public void Clear()
			{
				if (!AllowRemove) throw new InvalidOperationException("Clearing not allowed.");
				foreach (int code in new List<int>(codes))
				{
					thePool.Remove(code);
				}
			}

			/// <summary>
			/// Only a CultureString with Id 0 is accepted. The index is read after the pool's
			/// ItemAdded event has updated codes, which only happens while this view has
			/// ListChanged subscribers; otherwise -1 comes back. SetString may also return an
			/// existing code whose texts all match.
			/// </summary>
			public int Add(object value)
			{
				if (!AllowNew) throw new InvalidOperationException("Add new items not allowed.");
				CultureString cultureString = value as CultureString;
				if (cultureString == null) throw new ArgumentException("Invalid value.", "value");
				if (cultureString.Id != 0) throw new ArgumentException("Value not new.", "value");
				int code = thePool.SetString(cultureString);
				return codes.IndexOf(code);
			}

			/// <summary>
			/// Compares with Equals against freshly built rows, so the result depends on how
			/// CultureString defines equality.
			/// </summary>
			public bool Contains(object value)
			{
				foreach (object obj in (IEnumerable)this)
				{
					if (obj.Equals(value)) return true;
				}
				return false;
			}

			public int IndexOf(object value)
			{
				int index = 0;
				foreach (object obj in (IEnumerable)this)
				{
					if (obj.Equals(value)) return index;
					index++;
				}
				return -1;
			}

			/// <summary>
			/// index is ignored; the new row's position follows innerDict order or the current
			/// sort.
			/// </summary>
			public void Insert(int index, object value)
			{
				if (!AllowNew) throw new InvalidOperationException("Insert new items not allowed.");
				thePool.SetString((CultureString)value);
			}

			public bool IsFixedSize
			{
				get { return false; }
			}

			/// <summary>
			/// With no filter the view is read-only, so adding, editing and removing all need a
			/// filter that names a container whose IDac is not read-only.
			/// </summary>
			public bool IsReadOnly
			{
				get { return filterDac == null || filterDac.IsReadOnly; }
			}

			public void Remove(object value)
			{
				// The row's Id is treated as the pool code, which matches the rows built by the
				// indexer and the enumerator.
				thePool.Remove(((CultureString)value).Id);
			}

			public void RemoveAt(int index)
			{
				thePool.Remove(codes[index]);
			}

			public object this[int index]
			{
				get
				{
					return new CultureString(codes[index], thePool.GetStrings(codes[index]));
				}
				// The setter ignores index. An Id that is a live code overwrites that code's
				// translations; otherwise SetString uses a matching code or a new one.
				set
				{
					thePool.SetString((CultureString)value);
				}
			}

			public int Count
			{
				get { return codes.Count; }
			}

			public void CopyTo(Array array, int index)
			{
				if (array == null) throw new ArgumentNullException("array");
				int i = 0;
				foreach (object obj in (IEnumerable)this)
				{
					if ((i >= index) && (i < array.Length)) array.SetValue(obj, i);
					i++;
				}
			}

			public bool IsSynchronized
			{
				get { return false; }
			}

			public object SyncRoot
			{
				get { return null; }
			}

			public IEnumerator GetEnumerator()
			{
				foreach (int code in codes)
				{
					yield return new CultureString(code, thePool.GetStrings(code));
				}
			}


			/// <summary>
			/// Columns are the bindable properties of CultureString plus one
			/// CultureStringPropertyDescriptor per loaded culture, in culturePools order. The outer
			/// pool raises PropertyDescriptorAdded or PropertyDescriptorDeleted when that set of
			/// cultures changes.
			/// </summary>
			public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
			{
				List<PropertyDescriptor> properties = new List<PropertyDescriptor>();
				foreach (System.ComponentModel.PropertyDescriptor pd in System.ComponentModel.TypeDescriptor.GetProperties(typeof(CultureString)))
				{
					if (Helper.IsBindableProperty(pd)) properties.Add(pd);
				}
				foreach (CultureInfo cultureInfo in thePool.Cultures)
				{
					CultureStringPropertyDescriptor pd = new CultureStringPropertyDescriptor(thePool, cultureInfo);
					properties.Add(pd);
				}
				return new PropertyDescriptorCollection(properties.ToArray());
			}

			public string GetListName(PropertyDescriptor[] listAccessors)
			{
				return thePool.GetType().Name;
			}


			/// <summary>
			/// Undoes AddNew by removing the row. The decrement lets the next new code reuse the
			/// one just issued, so the cancelled item must carry the most recently issued code.
			/// </summary>
			public void CancelNew(int itemIndex)
			{
				if (AllowNew)
				{
					RemoveAt(itemIndex);
					// roll back the next available code.
					thePool.nextCode--;
				}
			}

			public void EndNew(int itemIndex)
			{
			}


			#region [IBindingListView]

			public void ApplySort(ListSortDescriptionCollection sorts)
			{
				throw new NotSupportedException();
			}

			/// <summary>
			/// Only the exact Name of a container in dacTable is accepted. A match sets filterDac,
			/// rebuilds and re-sorts codes, and raises Reset. Unknown names and null throw.
			/// </summary>
			public string Filter
			{
				get { return filter; }
				set
				{
					if (value == null) throw new ArgumentNullException("value");
					foreach (IDac dac in thePool.dacTable.Keys)
					{
						if (dac.Name == value)
						{
							filter = value;
							filterDac = dac;
							UpdateCodes();
							if (IsSorted) Sort();
							OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
							return;
						}
					}
					throw new ArgumentException("Invalid filter expression.", "value");
				}
			}

			public void RemoveFilter()
			{
				if (filterDac != null)
				{
					filter = null; filterDac = null;
					UpdateCodes();
					if (IsSorted) Sort();
					OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
				}
			}

			public ListSortDescriptionCollection SortDescriptions
			{
				get { throw new NotSupportedException(); }
			}

			public bool SupportsAdvancedSorting
			{
				get { return false; }
			}

			public bool SupportsFiltering
			{
				get { return true; }
			}

			#endregion [IBindingListView]


			/// <summary>
			/// The first handler subscribes pool_ListChanged to the outer pool and the last one to
			/// leave unsubscribes it. While no handler is attached, pool edits do not update codes.
			/// </summary>
			public event ListChangedEventHandler ListChanged
			{
				add
				{
					if (listChanged == null) thePool.ListChanged += new ListChangedEventHandler(pool_ListChanged);
					listChanged += value;
				}
				remove
				{
					listChanged -= value;
					if (listChanged == null) thePool.ListChanged -= new ListChangedEventHandler(pool_ListChanged);
				}
			}


			/// <summary>
			/// Rebuilds from innerDict key order, which drops any sort; callers re-apply Sort when
			/// IsSorted.
			/// </summary>
			private void UpdateCodes()
			{
				codes.Clear();
				foreach (int code in thePool.innerDict.Keys)
				{
					if (Match(code)) codes.Add(code);
				}
			}

			private void Sort()
			{
				codes.Sort(Comparator);
			}

			/// <summary>
			/// A culture column compares that culture's raw texts case-sensitively and without
			/// fallback, so a code with no text in that culture compares as null and sorts first
			/// when ascending, for example null, 'Apple', 'Banana'. Any other sort property orders
			/// by code number.
			/// </summary>
			private int Comparator(int codeA, int codeB)
			{
				CultureStringPropertyDescriptor sp = sortProperty as CultureStringPropertyDescriptor;
				if (sp != null)
				{
					string txtA = thePool.GetString(sp.Culture, codeA, false);
					string txtB = thePool.GetString(sp.Culture, codeB, false);
					if (sortDirection == ListSortDirection.Ascending)
					{
						return String.Compare(txtA, txtB, false, sp.Culture);
					}
					else
					{
						return String.Compare(txtB, txtA, false, sp.Culture);
					}
				}
				if (sortDirection == ListSortDirection.Ascending)
				{
					return codeA - codeB;
				}
				else
				{
					return codeB - codeA;
				}
			}

			/// <summary>
			/// A code whose container map is null passes every filter, so texts created by
			/// SetString before any container has an id stay visible under any filter. Otherwise
			/// the code must be linked to filterDac.
			/// </summary>
			private bool Match(int code)
			{
				if (filterDac != null)
				{
					Dictionary<IDac, int> dacs = thePool.innerDict[code];
					return dacs == null || dacs.ContainsKey(filterDac);
				}
				return true;
			}

			/// <summary>
			/// Outer-pool event indices are positions in innerDict key order and have to be turned
			/// into positions in codes.
			/// </summary>
			private void pool_ListChanged(object sender, ListChangedEventArgs e)
			{
				if (e.ListChangedType == ListChangedType.ItemAdded)
				{
					// GetCode maps the outer index back to a code. The code is appended, re-sorted
					// if needed, and reported at its final position.
					int code = thePool.GetCode(e.NewIndex);
					if (Match(code))
					{
						codes.Add(code);
						if (IsSorted) Sort();
						OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, codes.IndexOf(code)));
					}
				}
				else if (e.ListChangedType == ListChangedType.ItemDeleted)
				{
					// After a removal the outer index no longer maps to a code, so the first code
					// that innerDict no longer holds is removed. The method returns right after
					// RemoveAt, so the changed list is not enumerated further.
					int	i = 0;
					foreach (int code in this.codes)
					{
						if (!thePool.innerDict.ContainsKey(code))
						{
							this.codes.RemoveAt(i);
							OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, i));
							return;
						}
						i++;
					}
				}
				else if (e.ListChangedType == ListChangedType.ItemChanged)
				{
					int code = thePool.GetCode(e.NewIndex);
					int index = codes.IndexOf(code);
					if (index >= 0) OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
				}
				else if (e.ListChangedType == ListChangedType.ItemMoved)
				{
					// no action.
				}
				else if (e.ListChangedType == ListChangedType.Reset)
				{
					// After a reset the filter container may have been closed or registered again,
					// so filterDac is looked up by name again. If no container has that name, the
					// filter is dropped and the view becomes unfiltered and read-only.
					this.filterDac = null;
                    if (!String.IsNullOrEmpty(filter))
                    {
                        foreach (IDac dac in thePool.dacTable.Keys)
                        {
                            if (dac.Name == filter)
                            {
                                this.filterDac = dac;
                                break;
                            }
                        }
                        if (this.filterDac == null)
                            this.filter = null;
                    }
					UpdateCodes();
					if (IsSorted) Sort();
					OnListChanged(e);
				}
				else
				{
					// Other event types, such as the culture column changes, are passed on
					// unchanged.
					OnListChanged(e);
				}
			}

			private void OnListChanged(ListChangedEventArgs e)
			{
				if (listChanged != null) listChanged(this, e);
			}

			/// <summary>
			/// For the pair at index, tries each text in that culture's pool that equals the pair's
			/// text and recurses to the next pair. For example, [(en,'Yes'),(de,'Ja')] is true when
			/// 'Yes' is in the en pool and 'Ja' is in the de pool, whatever their codes. GetPool
			/// throws when a culture has no pool.
			/// </summary>
			private bool Contains(KeyValuePair<CultureInfo, string>[] localString, int index)
			{
				StringPool pool = thePool.GetPool(localString[index].Key);
				string text = localString[index].Value;
				foreach (string cand in pool.Strings)
				{
					if (cand == text)
					{
						if ((index + 1 == localString.Length) || Contains(localString, index + 1)) return true;
					}
				}
				return false;
			}
		}

		#endregion [class BindableGlobalStringPool]

		/// <summary>
		/// Maps each code to its container-to-local-id map. The map is null for codes created by
		/// SetString before any container gave them an id. Key order defines the indices in this
		/// pool's ListChanged events.
		/// </summary>
		private Dictionary<int, Dictionary<IDac, int>> innerDict = new Dictionary<int, Dictionary<IDac, int>>();
		/// <summary>
		/// Container links of removed codes, kept after Remove. Tasks counts these together with
		/// the live codes.
		/// </summary>
		private Dictionary<int, Dictionary<IDac, int>> removedDict = new Dictionary<int, Dictionary<IDac, int>>();
		/// <summary>
		/// One StringPool per loaded culture, searched linearly by LCID. Its order is the column
		/// order of the bindable view and the last fallback order in GetString.
		/// </summary>
		private List<StringPool> culturePools = new List<StringPool>();
		/// <summary>
		/// Maps each container to a map from its local string id to the code. GetCode and
		/// LoadString use it to resolve ids.
		/// </summary>
		private Dictionary<IDac, Dictionary<int, int>> dacTable = new Dictionary<IDac, Dictionary<int, int>>();
		/// <summary>
		/// Incremented for every new code. CancelNew steps it back by one and Clear resets it to 1.
		/// </summary>
		private int nextCode = 1;
		private ObjectManager objectManager;
		private bool changed;
		private CultureInfo defaultCulture = CultureInfo.CurrentUICulture;
		/// <summary>
		/// Cached pool of defaultCulture. EnsureDefaultPoolInitialized creates it on first use, and
		/// it is reset when the default culture changes or Clear runs.
		/// </summary>
		private StringPool _defaultPool = null;


		internal GlobalStringPool(ObjectManager objectManager)
		{
			this.objectManager = objectManager;
		}


		internal IGlobalStringPool AsBindable()
		{
			return new BindableGlobalStringPool(this);
		}

		public CultureInfo DefaultCulture
		{
			get { return defaultCulture; }
			// Only a culture that already has a pool can become the default. Clearing _defaultPool
			// makes the next access fetch the new culture's pool.
			internal set
			{
				if (value == null) throw new ArgumentNullException("value");
				if (!Contains(value)) throw new ArgumentException("Invalid default culture.", "value");
				defaultCulture = value;
				_defaultPool = null;
			}
		}

		public ICollection<int> Codes
		{
			get
			{
				return innerDict.Keys;
			}
		}

		public string[] DataContainers
		{
			get
			{
				List<string> result = new List<string>();
				foreach (IDac dac in dacTable.Keys)
				{
					result.Add(dac.Name);
				}
				return result.ToArray();
			}
		}

		public ObjectStore ObjectStore
		{
			get { return objectManager.ObjectStore; }
		}

		public CultureInfo[] Cultures
		{
			get
			{
				List<CultureInfo> result = new List<CultureInfo>(culturePools.Count);
				foreach (var p in culturePools)
				{
					result.Add(CultureInfo.GetCultureInfo(p.LCID));
				}
				return result.ToArray();
			}
		}

		internal int Tasks { get { return innerDict.Count + removedDict.Count; } }

		public bool Changed { get { return changed; } }

		private StringPool defaultPool
		{
			get
			{
				EnsureDefaultPoolInitialized();
				return _defaultPool;
			}
		}

		#region [Load]

		#region [LoadString]

		/// <summary>
		/// Registers one text read from a container: id is the container's own string id, and
		/// culture is the language of value. A missing culture pool is created only if the culture
		/// is the container's own or the container has a culture engine for it; otherwise the call
		/// throws.
		/// </summary>
		public void LoadString(IDac container, int id, string value, CultureInfo culture)
		{
			if (container == null) throw new ArgumentNullException("container");
			if (value == null) throw new ArgumentNullException("value");

			StringPool pool;
			if (!TryGetPool(culture.LCID, out pool))
			{
				if (container.Culture.Equals(culture) || container.ExistsCultureEngine(culture))
				{
					pool = new StringPool(culture.LCID);
					culturePools.Add(pool);
					OnListChanged(new ListChangedEventArgs(ListChangedType.PropertyDescriptorAdded, culturePools.Count - 1));
				}
				else
				{
					throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Specified culture '{0}' not available.", culture), "culture");
				}
			}

			int code;
			Dictionary<int, int> localDac;
			// The id is already known for this container. Either a missing translation is filled
			// in, or a default-culture text loaded from a container in another culture replaces a
			// different existing text (OverwriteDefault). Any other case changes nothing.
			if (dacTable.TryGetValue(container, out localDac) && localDac.ContainsKey(id))
			{
				code = localDac[id];
				if (!pool.Contains(code))
				{
					pool.Add(value, code);
					return;
				}
				if (OverwriteDefault(container, culture) && (pool[code] != value))
				{
					pool[code] = value;
					return;
				}
			}
			else
			{
				// A text not yet in this culture's pool gets a fresh code. When RequiresDefault
				// holds, the text is also copied into the default pool under the same code.
				if (!pool.Contains(value))
				{
					code = nextCode;
					pool.Add(value, code);
					Dictionary<IDac, int> dacs = new Dictionary<IDac, int>();
					dacs.Add(container, id);
					innerDict.Add(code, dacs);
					if (RequiresDefault(container, culture) && !defaultPool.Contains(code))
					{
						defaultPool.Add(value, code);
					}
					nextCode++;
				}
				else
				{
					// An existing text reuses its code when innerDict has no entry for that code
					// or the code's map lacks this container. Otherwise (the container already
					// links that code, or the map is null) the same text gets a second code, so
					// two ids in one container that both hold 'OK' end up with separate codes.
					code = pool[value];
					Dictionary<IDac, int> dacs;
					if (!innerDict.TryGetValue(code, out dacs))
					{
						dacs = new Dictionary<IDac, int>();
						innerDict[code] = dacs;
						dacs.Add(container, id);
					}
					else if ((dacs != null) && !dacs.ContainsKey(container))
					{
						dacs.Add(container, id);
					}
					else
					{
						code = nextCode;
						pool.Add(value, code);
						dacs = new Dictionary<IDac, int>();
						dacs.Add(container, id);
						innerDict[code] = dacs;
						nextCode++;
					}
				}

				// localDac is still null here only when the container had no table, because
				// TryGetValue above set it to null.
				if (localDac == null)
				{
					localDac = new Dictionary<int,int>();
					dacTable.Add(container, localDac);
				}
				// Only texts in the container's own culture are indexed by id. Other texts stay in
				// the pools and innerDict but cannot be found from this id.
				if (container.Culture.Equals(culture))
				{
					localDac.Add(id, code);
				}
				else
				{
					Tracing.TraceWarning("The localizable text {0}-{1} has been ignored.", culture, value);
				}
			}
		}

		/// <summary>
		/// True when default-culture text comes from a container whose own culture is not the
		/// default. For example, with default en and a de container loading en text, that text may
		/// replace one copied from de by RequiresDefault.
		/// </summary>
		private bool OverwriteDefault(IDac container, CultureInfo culture)
		{
			return (culture.LCID == defaultCulture.LCID) && (container.Culture.LCID != defaultCulture.LCID);
		}

		/// <summary>
		/// True when a container in a non-default culture loads text in its own culture, for
		/// example a de container when the default is en. LoadString then copies the text into the
		/// default pool so the code has a default-culture text.
		/// </summary>
		private bool RequiresDefault(IDac container, CultureInfo culture)
		{
			return (defaultCulture.LCID != container.Culture.LCID) && (culture.LCID == container.Culture.LCID);
		}

		#endregion [LoadString]

		#region [GetString]

		public string GetString(CultureInfo culture, int code)
		{
			return GetString(culture, code, true);
		}

		/// <summary>
		/// Lookup order is the requested culture, then (when fallBack is set) the default culture,
		/// then the first pool in culturePools order that holds the code. A culture with no pool
		/// goes straight to the fallback, and code 0 always gives null.
		/// </summary>
		public string GetString(CultureInfo culture, int code, bool fallBack)
		{
			string result = null;
			if (code != 0)
			{
				StringPool pool;
				if (TryGetPool(culture.LCID, out pool))
				{
					result = pool[code];
				}
				if ((result == null) && fallBack)
				{
					if (TryGetPool(defaultCulture.LCID, out pool))
					{
						result = pool[code];
					}
					if (result == null)
					{
						// fall back...
						foreach (StringPool cand in culturePools)
						{
							result = cand[code];
							if (result != null) break;
						}
					}
				}
			}
			return result;
		}

		public string GetString(int code)
		{
			return code == 0 ? null : GetString(CultureInfo.CurrentUICulture, code);
		}

		/// <summary>
		/// Here the CultureString Id is this container's id for the code, or 0 when the container
		/// has none. An unknown code gives null.
		/// </summary>
		public CultureString GetString(int code, IDac container)
		{
			if (container == null) throw new ArgumentNullException("container");
			Dictionary<IDac, int> dacs;
			if (innerDict.TryGetValue(code, out dacs))
			{
				int id = 0;
				if (dacs != null) dacs.TryGetValue(container, out id);
				return new CultureString(id, GetStrings(code));
			}
			return null;
		}

		/// <summary>
		/// Returns null when the culture's text is missing or empty (there is no fallback) or when
		/// the container has a map but no id for the code. A code with a null map gets a fresh id
		/// from the container, linked through OnIdCreated, so this read can change state.
		/// </summary>
		public StringEntry GetString(int code, IDac container, CultureInfo culture)
		{
			if (container == null) throw new ArgumentNullException("container");
			Dictionary<IDac, int> dacs;
			if (innerDict.TryGetValue(code, out dacs))
			{
				string value = GetString(culture, code, false);
				if (String.IsNullOrEmpty(value)) return null;
				if (dacs != null)
				{
					int id;
					if (dacs.TryGetValue(container, out id) ) return new StringEntry(id, value);
				}
				else
				{
					int id = container.GenerateStringId();
					OnIdCreated(code, container, id);
					return new StringEntry(id, value);
				}
			}
			return null;
		}

		/// <summary>
		/// Collects the code's text from each culture pool that holds it, in culturePools order.
		/// Code 0 gives an empty list.
		/// </summary>
		public IList<CultureStringEntry> GetStrings(int code)
		{
			List<CultureStringEntry> result = new List<CultureStringEntry>();
			if (code != 0)
			{
				foreach (StringPool pool in culturePools)
				{
					if (pool.Contains(code))
					{
						result.Add(new CultureStringEntry(pool.LCID, pool[code]));
					}
				}
			}
			return result;
		}

		#endregion [GetString]

		#region [SetString]

		public int SetString(string value)
		{
			return SetString(CultureInfo.CurrentUICulture, 0, value);
		}
		public int SetString(int code, string value)
		{
			return SetString(CultureInfo.CurrentUICulture, code, value);
		}
		public int SetString(CultureInfo culture, string value)
		{
			return SetString(culture, 0, value);
		}
		/// <summary>
		/// Null or empty text returns 0 with no change. If the text already exists in this culture,
		/// its code is returned and code is ignored; for example, SetString(de, 7, 'Ja') returns 3
		/// when 'Ja' already has code 3.
		/// </summary>
		public int SetString(CultureInfo culture, int code, string value)
		{
			if (String.IsNullOrEmpty(value)) return 0;
			StringPool pool = GetPool(culture);
			int result;
			if (pool.TryGetCode(value, out result))
			{
				return result;
			}
			else
			{
				// Code 0, or any code when writing the default culture, allocates a new code.
				// Outside the default culture the text is copied to the default pool as well,
				// which throws if the default culture has no pool.
				if ((code == 0) || ((code > 0) && culture.Equals(defaultCulture)))
				{
					// we need an entirely new entry
					int newCode = nextCode;
					innerDict.Add(newCode, null);
					nextCode++;
					pool.Add(value, newCode);
					if (!culture.Equals(defaultCulture))
					{
						GetPool(defaultCulture).Add(value, newCode);
						Tracing.TraceWarning("Auto generated default string {0}='{1}'.", defaultCulture, value);
					}
					SetChanged();
					OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, IndexOf(newCode)));
					return newCode;
				}
				else if (!pool.Contains(code))
				{
					pool.Add(value, code);
					SetChanged();
					OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, IndexOf(code)));
					return code;
				}
				else
				{
					Tracing.TraceWarning(
						"Translation already exists: {0}='{1}', {2}='{3}'. Value '{4}' not set.",
						defaultCulture, GetPool(defaultCulture)[code], culture, pool[code], value);
					return code;
				}
			}
		}

		/// <summary>
		/// A value whose Id is a live code overwrites that code's text in each listed culture that
		/// has a pool; cultures without a pool are skipped. The call throws if any container linked
		/// to the code is read-only.
		/// </summary>
		public int SetString(CultureString value)
		{
			if (value == null) throw new ArgumentNullException("value");

			if ((value.Id != 0) && innerDict.ContainsKey(value.Id))
			{
				int code = value.Id;
				if (!CanChange(code)) throw new InvalidOperationException(String.Format(CultureInfo.CurrentCulture, ModelResources.CanNotChangeCultureString, value));
				foreach (CultureStringEntry cultureString in value.CultureStrings)
				{
					StringPool pool;
					if (TryGetPool(cultureString.LCID, out pool))
					{
						pool[code] = cultureString.Value;
					}
				}
				SetChanged();
				OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, IndexOf(code)));
			}
			else
			{
				// The first listed culture with a pool supplies candidate codes holding the same
				// text. A candidate is reused only if every listed culture has a pool and the same
				// text for it. For example, {en:'Yes', de:'Ja'} reuses code 4 when en[4] is 'Yes'
				// and de[4] is 'Ja'; if de has no pool, nothing matches. Null CultureStrings gives
				// 0.
				if (value.CultureStrings != null)
				{
					// initialize array
					int[] newCodes = null;
					foreach (CultureStringEntry cultureString in value.CultureStrings)
					{
						StringPool cultureCodes;
						if (TryGetPool(cultureString.LCID, out cultureCodes))
						{
							newCodes = cultureCodes.GetKeys(cultureString.Value);
							break;
						}
					}
					if ((newCodes != null) && (newCodes.Length != 0))
					{
						foreach (int code in newCodes)
						{
							bool match = true;
							foreach (CultureStringEntry cultureString in value.CultureStrings)
							{
								StringPool pool;
								if (TryGetPool(cultureString.LCID, out pool))
								{
									if (pool[code] != cultureString.Value)
									{
										match = false;
										break;
									}
								}
								else
								{
									match = false;
									break;
								}
							}
							if (match) return code;
						}
					}
					// no match found.
					{
						// The new code gets a null container map, and texts are written only into
						// existing pools, so if none of the listed cultures has a pool the code
						// holds no text.
						int newCode = nextCode;
						innerDict.Add(newCode, null);
						nextCode++;
						foreach (CultureStringEntry cultureString in value.CultureStrings)
						{
							StringPool pool;
							if (TryGetPool(cultureString.LCID, out pool))
							{
								pool[newCode] = cultureString.Value;
							}
						}
						SetChanged();
						OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, IndexOf(newCode)));
						return newCode;
					}
				}
			}
			return 0;
		}

		/// <summary>
		/// Overwrites or adds one culture's text for a live code. The culture must have a pool, and
		/// no container linked to the code may be read-only.
		/// </summary>
		public void SetTranslation(CultureInfo culture, int code, string value)
		{
			if (culture == null) throw new ArgumentNullException("culture");
			if (!innerDict.ContainsKey(code)) throw new ArgumentException("Invalid value.", "code");
			if (!CanChange(code)) throw new InvalidOperationException(String.Format(CultureInfo.CurrentCulture, ModelResources.CanNotChangeCultureString, value));

			GetPool(culture)[code] = value;

			SetChanged();
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, IndexOf(code)));
		}

		#endregion [SetString]

		/// <summary>
		/// Returns 0 when code is 0 or unknown, has a null map, or has no id in the root's
		/// container.
		/// </summary>
		public int GetPersistentId(AutomationRoot root, int code)
		{
			int id = 0;
			Dictionary<IDac, int> dacs;
			if ((code != 0) && innerDict.TryGetValue(code, out dacs) && (dacs != null))
			{
				dacs.TryGetValue(root.Container, out id);
			}
			return id;
		}

		internal void OnIdCreated(GlobalString gs, int id)
		{
			OnIdCreated(gs.Code, gs.Parent.Root.Container, id);
		}

		/// <summary>
		/// Records a container id for a positive code in both maps, creating the map when it is
		/// null. Dictionary.Add throws if this container already has an id for the code, whereas an
		/// id that dacTable already holds is only traced and keeps its older code.
		/// </summary>
		internal void OnIdCreated(int code, IDac container, int id)
		{
			if (code > 0)
			{
				Dictionary<IDac, int> dacs;
				if (!innerDict.TryGetValue(code, out dacs) || (dacs == null))
				{
					dacs = new Dictionary<IDac, int>();
					innerDict[code] = dacs;
				}
				dacs.Add(container, id);
				Dictionary<int, int> localDac;
				if (!dacTable.TryGetValue(container, out localDac))
				{
					localDac = new Dictionary<int, int>();
					dacTable.Add(container, localDac);
				}
				if (!localDac.ContainsKey(id))
				{
					localDac.Add(id, code);
				}
				else
				{
					Tracing.TraceError("Localizable text identifier '{0}' already exists (code = {1}).", id, localDac[id]);
				}
			}
		}

		/// <summary>
		/// Reverse of GetPersistentId. Returns 0 for id 0, for an unknown container or for an
		/// unknown id.
		/// </summary>
		public int GetCode(AutomationRoot root, int id)
		{
			Dictionary<int, int> localDac;
			if ((id != 0) && dacTable.TryGetValue(root.Container, out localDac) && (localDac != null) && localDac.ContainsKey(id))
			{
				return localDac[id];
			}
			return 0;
		}

		#endregion [Load]

		public bool Contains(CultureInfo culture)
		{
			foreach (StringPool pool in culturePools)
			{
				if (pool.LCID == culture.LCID) return true;
			}
			return false;
		}

		#region [Removal]

		/// <summary>
		/// Requires an open solution, and an unknown code does nothing. The event index is read
		/// before the code leaves innerDict, because it is the code's position in key order and
		/// cannot be computed afterwards.
		/// </summary>
		public void Remove(int code)
		{
			if (!objectManager.ObjectStore.Solution.IsOpen) throw new InvalidOperationException("Solution closed.");
			Dictionary<IDac, int> dacs;
			if (innerDict.TryGetValue(code, out dacs))
			{
				if (dacs != null)
				{
					foreach (KeyValuePair<IDac, int> pair in dacs)
					{
						IDac dac = pair.Key; int id = pair.Value;
						if (dacTable.ContainsKey(dac))
						{
							Dictionary<int, int> forDac = dacTable[dac];
							if (forDac.ContainsKey(id))
							{
								forDac.Remove(id);
							}
						}
					}
				}
				removedDict[code] = dacs; // this ensures that de dacs are added on store if this entry is not deleted on store.
				int index = IndexOf(code);
				innerDict.Remove(code);
				foreach (StringPool pool in culturePools)
				{
					pool.Remove(code);
				}
				SetChanged();
				OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
			}
		}

		#endregion [Removal]

		#region [Cultures]

		/// <summary>
		/// Makes sure the culture has a pool, then asks each container whose own culture differs to
		/// load its strings for that culture. A container in the solution's own archive without
		/// that culture gets an engine and marks the solution dirty, but its strings are not loaded
		/// in this call.
		/// </summary>
		public void LoadCulture(CultureInfo culture)
		{
			int lcid = culture.LCID;
			StringPool targetPool;
			if (!TryGetPool(lcid, out targetPool))
			{
				targetPool = new StringPool(lcid);
				culturePools.Add(targetPool);
				OnListChanged(new ListChangedEventArgs(ListChangedType.PropertyDescriptorAdded, culturePools.Count - 1));
			}
			foreach (IDac dac in objectManager.ObjectStore.Containers)
			{
				if (!dac.Culture.Equals(culture))
				{
					if (dac.ExistsCultureEngine(culture))
					{
						dac.GetCultureDac(culture).LoadStringPool();
					}
					else 
					{
						if (dac.Archive == this.ObjectStore.Solution.Archive)
						{
							dac.GetCultureDac(culture); // create engine if it does not yet exist.
							ObjectStore.Solution.IsDirty = true;
						}
						else
						{
							// For an external container without the culture, the method warns and
							// moves on to the next container.
							Catalog catalog = ObjectStore.Solution.Catalogs[dac.Name];
							if (catalog != null)
							{ 
								ObjectStore.WriteWarning(ModelResources.MissingCatalogCultureSpecificDac, catalog, culture);
								continue;
							}
							Project project = ObjectStore.Solution.Projects[dac.Name];
							if (project != null)
							{
								ObjectStore.WriteWarning(ModelResources.MissingProjectCultureSpecificDac, project, culture);
								continue;
							}
							Lexicon lexicon = ObjectStore.Solution.Lexicons[dac.Name];
							if (lexicon != null)
							{
								ObjectStore.WriteWarning(ModelResources.MissingLexiconCultureSpecificDac, lexicon, culture);
								continue;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Drops only the culture's pool: codes and container links stay, and the view loses that
		/// column through PropertyDescriptorDeleted.
		/// </summary>
		internal void Remove(CultureInfo culture)
		{
			StringPool pool;
			if (TryGetPool(culture.LCID, out pool))
			{
				int index = culturePools.IndexOf(pool);
				culturePools.RemoveAt(index);
				OnListChanged(new ListChangedEventArgs(ListChangedType.PropertyDescriptorDeleted, index));
			}
		}

		#endregion [Cultures]

		/// <summary>
		/// Each code of the closing container loses that container, and a code left with no
		/// container is removed from innerDict and every pool. Instead of one event per item, a
		/// single Reset follows, and the changed flag is not set.
		/// </summary>
		internal void OnCloseDac(IDac container)
		{
			if (container != null)
			{
				if (dacTable.ContainsKey(container))
				{
					foreach (int code in dacTable[container].Values)
					{
						Dictionary<IDac, int> dacs;
						if (innerDict.TryGetValue(code, out dacs))
						{
							dacs.Remove(container);
							if (dacs.Count == 0)
							{
								innerDict.Remove(code);
								foreach (StringPool pool in culturePools)
								{
									pool.Remove(code);
								}
							}
						}
					}
					dacTable.Remove(container);
					OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
				}
			}
		}

		internal void OnDacRegistered(IDac container)
		{
			// Creating the default pool first makes the Cultures list passed to the container
			// include the default culture.
			EnsureDefaultPoolInitialized();

			container.LoadStringPool(Cultures);

			OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
		}

		/// <summary>
		/// Reports each loaded culture, and warns for each code whose container map is null or
		/// empty, showing its text in the current UI culture with fallback.
		/// </summary>
		internal void Validate(ValidationReport report)
		{
			ArrayList lcids = new ArrayList();
			foreach (StringPool pool in culturePools)
			{
				lcids.Add(pool.LCID);
				report.ReportInformation(this, "Containing pool for culture {0}.", CultureInfo.GetCultureInfo(pool.LCID).Name);
			}
			foreach (KeyValuePair<int, Dictionary<IDac, int>> pair in innerDict)
			{
				int code = pair.Key;
				Dictionary<IDac, int> dacs = pair.Value;
				if ((dacs == null) || (dacs.Count == 0))
				{
					report.ReportWarning(
						this, "The text '{0}' is not assigned to a Data-Container.", GetString(code));
				}
			}
		}


		#region [Clear]

		/// <summary>
		/// Empties every map and pool and returns the default culture to the current UI culture. No
		/// pools remain until a culture is loaded or the default pool is next requested.
		/// </summary>
		public void Clear()
		{
			nextCode = 1;
			foreach (StringPool pool in culturePools)
			{
				pool.Clear();
			}
			culturePools.Clear();
			changed = false;
			dacTable.Clear();
			innerDict.Clear();
			removedDict.Clear();
			defaultCulture = CultureInfo.CurrentUICulture;
			_defaultPool = null;
			OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
		}

		#endregion [Clear]

		/// <summary>
		/// Gives the container an id for each code it has none for, so afterwards every live code
		/// is linked to it. Progress counts up from 1, once per code. The loop walks a copy of the
		/// keys because OnIdCreated writes into innerDict.
		/// </summary>
		public void Store(IDac container, IProgress progress)
		{
			int progressCounter = 0;
			foreach (int code in new List<int>(innerDict.Keys))
			{
				progress.Progress(++progressCounter);
				CultureString cultureString = GetString(code, container);
				if (cultureString.Id == 0)
				{
					cultureString.Id = container.GenerateStringId();
					OnIdCreated(code, container, cultureString.Id);
				}
			}
		}

		internal void ClearChanged()
		{
			changed = false;
		}

		/// <summary>
		/// Unlike TryGetPool, this throws for a culture with no pool.
		/// </summary>
		private StringPool GetPool(CultureInfo culture)
		{
			StringPool result;
			if (!TryGetPool(culture.LCID, out result))
			{
				throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Specified culture '{0}' not available.", culture), "culture");
			}
			return result;
		}

		public event ListChangedEventHandler ListChanged;

		/// <summary>
		/// Events other than Reset also mark the working lexicon changed in a lexicon solution.
		/// Bulk Reset events from Clear, container close and registration do not.
		/// </summary>
		private void OnListChanged(ListChangedEventArgs e)
		{
			Helper.RaiseEvent(ListChanged, this, e);

			if (e.ListChangedType != ListChangedType.Reset)
			{
				Solution solution = objectManager.ObjectStore.Solution;
				if (solution.SolutionType == SolutionType.Lexicon)
				{
					solution.WorkingLexicon.SetChanged();
				}
			}
		}

		/// <summary>
		/// Only the first change after ClearChanged sets the solution dirty. Later changes skip it
		/// until ClearChanged runs again.
		/// </summary>
		private void SetChanged()
		{
			if (!changed)
			{
				changed = true;
				Solution solution = objectManager.ObjectStore.Solution;
				if (solution.IsOpen) { solution.IsDirty = true; }
			}
		}

		#region [Enumeration]

		/// <summary>
		/// Returns the code's position in innerDict enumeration, the index space of this pool's
		/// item events, or -1 when the code is absent.
		/// </summary>
		private int IndexOf(int code)
		{
			int index = 0;
			foreach (int cand in innerDict.Keys)
			{
				if (cand == code) return index;
				index++;
			}
			return -1;
		}

		/// <summary>
		/// Inverse of IndexOf: with keys enumerated as 1, 4, 7, index 2 gives 7. An index past the
		/// end gives -1.
		/// </summary>
		private int GetCode(int index)
		{
			int result = 0;
			foreach (int code in innerDict.Keys)
			{
				if (result == index) return code;
				result++;
			}
			return -1;
		}

		#endregion [Enumeration]

		private bool TryGetPool(int lcid, out StringPool pool)
		{
			foreach (StringPool cand in this.culturePools)
			{
				if (lcid == cand.LCID) { pool = cand; return true; }
			}
			pool = null;
			return false;
		}

		/// <summary>
		/// False if the ObjectStore reports any linked container as read-only. A code with a null
		/// map can always be changed, and an unknown code throws from the indexer.
		/// </summary>
		private bool CanChange(int code)
		{
			Dictionary<IDac, int> dacs = innerDict[code];
			if (dacs != null)
			{
				foreach (IDac dac in dacs.Keys)
				{
					if (ObjectStore.IsReadOnly(dac)) return false;
				}
			}
			return true;
		}

		private void EnsureDefaultPoolInitialized()
		{
			// Reuses a loaded pool for the default culture when there is one. Otherwise the pool
			// is created and the new column is announced.
			if (_defaultPool == null)
			{
				if (!TryGetPool(defaultCulture.LCID, out _defaultPool))
				{
					_defaultPool = new StringPool(defaultCulture.LCID);
					culturePools.Add(_defaultPool);
					OnListChanged(new ListChangedEventArgs(ListChangedType.PropertyDescriptorAdded, culturePools.Count - 1));
				}
			}
		}
	}

	#endregion [class GlobalStringPool]
}
