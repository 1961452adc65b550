/*
 * Holds an ordered list of references from a parent AutomationObject to other AutomationObjects.
 * Entries start out either as live objects or as stored identifiers, and are swapped for live
 * objects when the list is resolved. Most mutators and lookups call ResolveReference first, which
 * turns every entry into a live object and drops those it cannot find. Once the resolved list
 * reaches 100 entries, a dictionary from object to position backs the Contains and IndexOf
 * lookups, and each add, insert and remove keeps it in step. Change notifications go through a
 * static handler table keyed by list instance, and the static helpers pair list edits with
 * AttachConsumer and DetachConsumer calls on the referenced objects.
 */
namespace Syritia.Internal.ObjectStore.Model
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Globalization;
	using System.Security.Permissions;
	using Syritia.Internal.ObjectStore.Common;
	using Syritia.Internal.ObjectStore.Data;
	using Syritia.ObjectStore.Model;
	using Syritia.ObjectStore;
	using System.Data.SqlServerCe;
	using System.Data;
	using System.Runtime.Serialization;
  using System.Text;

  [Serializable]
	public sealed class ObjectReferenceList : ObjRefBase, IList<AutomationObject>, System.Collections.IList, IIdCollection
	{
    /*
     dynamic list -> dictionary             
     */

    private List<object> innerList;
    /// <summary>
    /// Maps each live object to its position in innerList. It is non-null only after CopyDictionary
    /// has run on a resolved list of at least threshold entries, and it is dropped again when a
    /// removal takes the count below threshold.
    /// </summary>
    private Dictionary<AutomationObject, int> innerDict; 
    /// <summary>
    /// Set to false while innerList may still hold IId entries. ResolveReference and DoResolve use
    /// it to decide whether work remains, and CopyDictionary uses it to decide whether a dictionary
    /// may be built.
    /// </summary>
    private bool resolved;
    /// <summary>
    /// Handlers are stored outside the instance, keyed by the list itself. Equals on this class
    /// falls back to reference identity, so each instance gets its own entry, which stays in the
    /// table until its last handler is removed.
    /// </summary>
    private static Dictionary<ObjectReferenceList, System.ComponentModel.ListChangedEventHandler> listChangedEventHandler = new Dictionary<ObjectReferenceList, System.ComponentModel.ListChangedEventHandler>();
    /// <summary>
    /// Size at which lookups switch from a linear List search to the dictionary. For example,
    /// adding the 100th item builds the dictionary, and removing one item from 100 drops it.
    /// </summary>
    private const int threshold = 100;

    public event ListChangedEventHandler ListChanged
    {
      add
      {
        ListChangedEventHandler el;
        // The first subscriber creates the table entry, and later subscribers are combined into
        // the existing delegate.
        if(!listChangedEventHandler.TryGetValue(this, out el))
        {
          el = value;
        }
        else
        {
          el += value;
        }
        listChangedEventHandler[this] = el;
      }
      remove
      {
        ListChangedEventHandler del;
        if(listChangedEventHandler.TryGetValue(this, out del))
        {
          del -= value;
          // Removing the last handler empties the delegate, so the list's entry is taken out of
          // the table.
          if(del == null)
          {
            listChangedEventHandler.Remove(this);
            if (listChangedEventHandler.Count == 0)
            {
              listChangedEventHandler.Remove(this);
            }
          }
          else
          {
            listChangedEventHandler[this] = del;
          }
        }
      }
    }
    #region Constructors

    public ObjectReferenceList(AutomationObject parent)
      : base(parent)
    {
      // An empty list has nothing to resolve, so it starts resolved.
      this.resolved = true;
      this.innerList = new List<object>();
    }

    public ObjectReferenceList(AutomationObject parent, IdCollection value)
      : base(parent)
    {
      // The identifiers are stored as they are, and resolved stays at its default of false, so the
      // first call that resolves the list turns them into objects. A null collection gives an
      // empty list that resolves trivially.
      if (value != null)
            {
        this.innerList = new List<object>(value.Count);
        foreach (IId id in value)
        {
          this.innerList.Add(id);
        }
        OnUnresolved();
      }
      else
            {
        this.innerList = new List<object>();
      }
    }

    public ObjectReferenceList(ObjectReferenceList original, AutomationObject parent)
      : base(parent)
    {
      if (original == null)
        throw new ArgumentNullException("original");

      // The original is resolved first, so the copy receives live objects rather than identifiers,
      // except for entries that could not be found, which are dropped.
      original.ResolveReference();
      this.innerList = new List<object>(original.innerList);
      this.resolved = original.resolved;
    }

    #endregion

    #region Serialization

    private ObjectReferenceList(SerializationInfo info, StreamingContext context)
      : base(info)
    {
      if (info == null)
        throw new ArgumentNullException("info");

      // GetObjectData writes only live objects, so the restored list is marked resolved and can
      // build its dictionary at once.
      this.innerList = info.GetValue("innerList", typeof(List<object>)) as List<object>;
      this.resolved = true;
            CopyDictionary();
        }

    [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      if (info == null)
        throw new ArgumentNullException("info");

      base.GetObjectData(info, context);

      // The list must be resolved here, because only live objects can be tested against the root
      // below.
      if (!this.resolved)
        ResolveReference();

      // The streaming context has to carry a SerializationContext. Any other context object makes
      // this cast throw.
      IObject root = ((SerializationContext)context.Context).RootObject;

      if (root == null)
        throw new SerializationException("Invalid serialization context.");

      List<object> clones = new List<object>();

      foreach (object refObject in this.innerList)
      {
        AutomationObject aRef = refObject as AutomationObject;

        // References to objects outside the root being serialized are left out, so they disappear
        // from the deserialized list.
        if (aRef != null && root.IsDescendant(aRef))
          clones.Add(aRef);
      }

      info.AddValue("innerList", clones);
    }
    #endregion

    #region Clone

    /// <summary>
    /// Makes current a copy of original's entries and returns it, creating a list for parent when
    /// current is null. When original is null, a current list with subscribers is emptied and kept,
    /// and any other current is replaced by a null return. Callers must assign the result back.
    /// </summary>
    public static ObjectReferenceList Clone(ObjectReferenceList original, AutomationObject parent, ObjectReferenceList current)
    {
      if (original != null)
      {
        if (current == null)
          current = new ObjectReferenceList(parent);

        // Clear raises its own Reset with index -1. After the refill, a second Reset with index 0
        // is raised below.
        current.Clear();
        // The raw entries are copied, including any unresolved identifiers, and the original's
        // resolved flag travels with them.
        current.innerList.AddRange(original.innerList);
        current.resolved = original.resolved;                
                current.CopyDictionary();

                if (listChangedEventHandler.ContainsKey(current))
                {
                    Helper.RaiseEvent(listChangedEventHandler[current], current,
                        new ListChangedEventArgs(ListChangedType.Reset, 0));
        }
      }
            else if (current != null && listChangedEventHandler.ContainsKey(current))
      {
        current.Clear();

                if (listChangedEventHandler.ContainsKey(current))
                {
                    Helper.RaiseEvent(listChangedEventHandler[current], current, 
                        new ListChangedEventArgs(ListChangedType.Reset, 0));
                }
            }
      else
      {
        current = null;
      }

      return current;
    }
    #endregion

    #region List

    public AutomationObject this[int index]
    {
      get
      {
        // Only this one entry is resolved on read. The resolved flag is left unchanged, and an
        // identifier that cannot be found yields null and stays in place.
        AutomationObject result = innerList[index] as AutomationObject;

        if (result == null)
                {
          IId id = innerList[index] as IId;

                    if (id != null)
                    {
            result = ResolveReference(id);

            if(result != null)
            {
              innerList[index] = result;
                    }

            return result;
                    }
                }

        return result;
                }
      set
            {
        if (value == null)
          throw new ArgumentNullException("value");

        // The whole list is resolved before replacing, so the dictionary, when present, can be
        // edited by key.
        ResolveReference();
        AutomationObject old = innerList[index] as AutomationObject;
        innerList[index] = value;

        // The old object's key is removed and the new object is keyed at the same index. When the
        // value already sits elsewhere in the list, Dictionary.Add throws.
        if (innerDict != null)
        {
          innerDict.Remove(old);
          innerDict.Add(value, index);
        }
        OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
            }
        }
    public void Add(AutomationObject item)
    {
      ResolveReference();
      // AddItem throws ArgumentException when the item is already present, so duplicates never
      // enter the list.
      Validate(item);
      AddItem(item);
      // The new item is last, so its index is Count - 1.
      OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, this.innerList.Count-1));
      UpdateCatalogRegistration(item);
    }

    public void Associate(AutomationObject supplier)
    {
      if (supplier == null)
        throw new ArgumentNullException("supplier");
      // The parent is attached as a consumer only when the supplier shares the parent's root. The
      // supplier is added either way.
      if(supplier.Root == this.Parent.Root)
      {
        supplier.AttachConsumer(this.Parent);
      }
      this.Add(supplier);
    }
    public void Associate(int index, AutomationObject supplier)
    {
      if (supplier == null)
        throw new ArgumentNullException("supplier");
      if (supplier.Root == this.Parent.Root)
      {
        supplier.AttachConsumer(this.Parent);        
      }
      this.Insert(index, supplier);
    }
    public void AddRange(AutomationObject[] array)
    {
      if (array == null)
        throw new ArgumentNullException("array");

      // Null elements are skipped rather than rejected. Each element goes through Add, so a
      // duplicate throws partway through the array.
      foreach (AutomationObject item in array)
      {
        if(item != null)
          Add(item);
      }
    }

    public void Insert(int index, AutomationObject item)
    {
      ResolveReference();
      Validate(item);
      AddItem(index, item);
      OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
      UpdateCatalogRegistration(item);
    }

    /// <summary>
    /// RemoveItem resolves the list through IndexOf and returns -1 when the item is missing, in
    /// which case no event is raised.
    /// </summary>
    public bool Remove(AutomationObject item)
    {
      int index = RemoveItem(item);

      if (index >= 0)
      {
        OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
        return true;
      }
      else
        return false;
    }

    public void Disassociate(AutomationObject item)
    {
      if(item == null)
        throw new ArgumentNullException("item");
      // The parent is detached as a consumer only when the item was actually in the list.
      int index = RemoveItem(item);
      if (index >= 0)
      {
        item.DetachConsumer(this.Parent);
        OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
      }
    }

    public bool Contains(AutomationObject item)
    {
      ResolveReference();

      // With the dictionary present this is a hash lookup. Otherwise List.Contains scans the whole
      // list.
      if (innerDict != null)
        return innerDict.ContainsKey(item);
      else
        return innerList.Contains(item);
    }


    public int IndexOf(AutomationObject item)
    {
      ResolveReference();

      if (innerDict != null)
      {
        int index;

        if (innerDict.TryGetValue(item, out index))
          return index;
        else
          return -1;
      }
      else
        return innerList.IndexOf(item);
    }

    /// <summary>
    /// The local flag ends up false when any entry stays unresolved. Unlike ResolveReference, this
    /// method leaves unresolved identifiers in place instead of removing them.
    /// </summary>
    public override bool DoResolve()
    {
      bool resolved = true;

      for (int i = 0; i < this.innerList.Count; i++)
      {
        object identifier = this.innerList[i];
        AutomationObject obj = identifier as AutomationObject;

        // An Int32Id is looked up by root and number, a StringId by its string. Entries that are
        // already objects pass through unchanged.
        if (identifier is Int32Id)
        {
          Int32Id id = (Int32Id)identifier;
          obj = GetObject(id.Root, id.Id);
        }
        else if(identifier is StringId)
        {
          StringId id = (StringId)identifier;
          obj = GetObject(id.Id);
        }

        if (obj != null)
        {
          innerList[i] = obj;
        }
        else
        {
          resolved = false;
        }
      }

      this.resolved = resolved;
      return this.resolved;
    }

    /// <summary>
    /// The list is not resolved first, so only entries that are already live objects appear, and
    /// unresolved identifiers are skipped.
    /// </summary>
    public AutomationObject[] ToArray()
    {
      List<AutomationObject> tmp = new List<AutomationObject>();

      foreach (object ident in this.innerList)
      {
        AutomationObject obj = ident as AutomationObject;
        if (obj != null)
          tmp.Add(obj);
      }
      return tmp.ToArray();
    }
    /// <summary>
    /// Creates the list when it is null and adds obj only when it is absent, attaching parent as a
    /// consumer at the same time. The possibly new list is returned so the caller can store it.
    /// </summary>
    public static ObjectReferenceList Add(AutomationObject parent, ObjectReferenceList refList, AutomationObject obj)
    {
      if(obj == null)
        throw new ArgumentNullException("obj");

      if(refList == null)
      {
        refList = new ObjectReferenceList(parent);
      }

      if(!refList.Contains(obj))
      {
        refList.Add(obj);
        obj.AttachConsumer(parent);
      }

      return refList;
    }


    /// <summary>
    /// Removing an item that is absent, or passing a null list, does nothing and returns refList
    /// unchanged.
    /// </summary>
    public static ObjectReferenceList Remove(AutomationObject source, ObjectReferenceList refList, AutomationObject obj)
    {
      if(obj != null && refList != null && refList.Contains(obj))
      {
        refList.Remove(obj);
        obj.DetachConsumer(source);
      }

      return refList;
    }

    /// <summary>
    /// When a source object is removed, every target is released from that source. Targets that are
    /// removeRoot itself or lie inside it are skipped, since they are removed along with the
    /// source. A null removeRoot releases every target.
    /// </summary>
    public static void OnSourceRemoved(ObjectReferenceList refList, AutomationComposite removeRoot)
    {
      if(refList != null)
      {
        foreach(AutomationObject target in refList)
        {
          if(target != null)
          {
            if (removeRoot == null || (removeRoot != target && !removeRoot.IsDescendant(target)))
              target.DetachConsumer(refList.Parent);
          }
        }
      }
    }

    /// <summary>
    /// Rebuilds the reference list for a copied object. Each original target is mapped to its
    /// counterpart under copyRoot, and targets with no counterpart are dropped. A null original
    /// list yields null.
    /// </summary>
    public static ObjectReferenceList OnResolveReference(AutomationObject copyRoot, AutomationObject copy, AutomationObject originalRoot, ObjectReferenceList originalRefList)
    {
      if (copyRoot == null)
        throw new ArgumentNullException("copyRoot");
      if (copy == null)
        throw new ArgumentNullException("copy");
      if (originalRoot == null)
        throw new ArgumentNullException("originalRoot");

      if(originalRefList != null)
      {
        ObjectReferenceList copyRefList = new ObjectReferenceList(copy);

        foreach(AutomationObject original in originalRefList)
        {
          if(original != null)
          {
            AutomationObject result = GetEquivalent(originalRoot, original, copyRoot);

            if(result != null)
            {
              result.AttachConsumer(copy);
              copyRefList.Add(result);
            }
          }
        }

        return copyRefList;
      }

      return null;
    }

    #endregion

    #region Read & Write

    public static ObjectReferenceList Read(AutomationObject parent, IFieldReader reader, string name)
    {
      if (reader == null)
        throw new ArgumentNullException("reader");

      // The parent argument is not used. The reader produces the whole list.
      return reader.ReadValue<ObjectReferenceList>(name);
    }

    public static void Write(IFieldWriter writer, string name, ObjectReferenceList value)
    {
      if (writer == null)
        throw new ArgumentNullException("writer");

      // A null list writes nothing, so the field is simply missing from the output.
      if (value != null)
        writer.Write(name, value);
    }

    #endregion

    #region ==, != and GetHashCode

    public static bool operator ==(ObjectReferenceList left, ObjectReferenceList right)
    {
      // Identical references, including two nulls, are equal. After that, exactly one null side
      // means the lists differ.
      if ((object)left == (object)right)
        return true;
      else if ((object)left == null || (object)right == null)
        return false;

      if (left.Count != right.Count)
        return false;

      for (int i = 0; i < left.Count; i++)
      {
        // The comparison uses the indexer, so it resolves entries one at a time. Two lists are
        // equal when they hold the same objects in the same order by AutomationObject's !=
        // operator.
        if (left[i] != right[i])
          return false;
      }

      return true;
    }

    public static bool operator !=(ObjectReferenceList left, ObjectReferenceList right)
    {
      return (left == right) == false;
    }

    /// <summary>
    /// This matches Equals, which compares by identity, so the hash code is the base one.
    /// </summary>
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    #endregion

    #region Equals

    /// <summary>
    /// obj has static type object, so the list's own == overload does not apply here. This is plain
    /// reference equality, not the element-by-element comparison.
    /// </summary>
    public override bool Equals(object obj)
    {
      return this == obj;
    }

    #endregion

    #region IList<AutomationObject> Members

    public int Count
    {
      get
      {
        // The count is taken without resolving, so it can include identifiers that a later resolve
        // will remove.
        return this.innerList.Count;
      }
    }

    public IEnumerator<AutomationObject> GetEnumerator()
    {
      // Resolving first removes unfound identifiers, so the enumeration yields only live objects.
      ResolveReference();

      foreach (object innerItem in this.innerList)
      {
        AutomationObject obj = innerItem as AutomationObject;

        if (obj != null)
          yield return obj;
      }
    }

    System.Collections.IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    public void RemoveAt(int index)
    {
      ResolveReference();
      RemoveItem(index);
      OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
    }

    /// <summary>
    /// obj is found with a linear search of the raw list, whether or not the dictionary is present.
    /// </summary>
    public void Move(AutomationObject obj, int index)
    {
      if (obj == null)
        throw new ArgumentNullException("obj");

      int currentIndex = this.innerList.IndexOf(obj);

      if (currentIndex != index)
      {
        RemoveItem(currentIndex);

        // Removing an earlier item shifts the target position down by one. For example, moving A
        // in [A,B,C,D] to 3 removes it to leave [B,C,D], inserts it at 2 to give [B,C,A,D], and
        // reports new index 2 and old index 0.
        if (currentIndex < index)
          index--;

        AddItem(index, obj);

        OnListChanged(new ListChangedEventArgs(ListChangedType.ItemMoved, index, currentIndex));
      }
    }

    public void Clear()
    {
      this.innerList.Clear();
      // An empty list stays below threshold, so the dictionary is discarded, and the next AddItem
      // rebuilds it only once the count reaches threshold.
      this.innerDict = null;
      OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
    }

    public bool IsReadOnly
    {
      get
      {
        return false;
      }
    }

    public void CopyTo(AutomationObject[] array, int arrayIndex)
    {
      if (array == null)
        throw new ArgumentNullException("array");

      ResolveReference();

      foreach (object ident in this.innerList)
      {
        AutomationObject obj = ident as AutomationObject;

        // Entries are packed starting at arrayIndex, and the caller's array must have room for all
        // of them.
        if (obj != null)
          array[arrayIndex++] = obj;
      }
    }

    /// <summary>
    /// Writes each entry as type code, length, and text, each followed by ';', and trims the final
    /// separators. For example, an id with type code 7 and text "ab" gives "7;2;ab". Live objects
    /// are wrapped in ObjectReference so they are written the same way.
    /// </summary>
    public override string ToString()
    {
      StringBuilder builder = new StringBuilder();

      foreach(object item in this.innerList)
      {
        IId id = item as IId;

        if(id == null)
        {
          id = new ObjectReference(this.Parent, item as AutomationObject);
        }

        builder.Append(id.TypeCode.ToString(System.Globalization.CultureInfo.InvariantCulture));
        string idValue = id.ToString();
        builder.Append(";");
        builder.Append(idValue.Length);
        builder.Append(";");
        builder.Append(idValue);
        builder.Append(";");
      }

      return builder.ToString().TrimEnd(new char[] { ';' });
    }

    /// <summary>
    /// After ResolveReference, the only entries left that are not live objects are ones that were
    /// neither objects nor identifiers.
    /// </summary>
    internal bool HasInvalidReferences()
    {
      this.ResolveReference();

      foreach (object item in this.innerList)
      {
        if (item as AutomationObject == null)
        {
          return true;
        }
      }

      return false;
    }

    internal void Repair()
    {
      this.ResolveReference();

      // The index advances only when an entry is kept, because RemoveAt shifts the next entry into
      // slot i.
      for (int i = 0; i < this.innerList.Count; )
      {
        AutomationObject aRef = innerList[i] as AutomationObject;

        if (aRef != null)
          i++;
        else
          innerList.RemoveAt(i);
      }
    }

    private void OnListChanged(ListChangedEventArgs e)
    {
      if (listChangedEventHandler.ContainsKey(this))
      {
        Helper.RaiseEvent(listChangedEventHandler[this], this, e);
      }
    }
    #endregion

    #region Internal

    /// <summary>
    /// Each identifier is resolved in place, and one that cannot be found is removed and traced.
    /// i-- makes the next pass look at the entry that slid into the vacated slot. For example, with
    /// [a,b,c] and b unfound, b is removed and c is checked at index 1.
    /// </summary>
    private void ResolveReference()
    {
      if (!this.resolved)
      {
        for (int i = 0; i < this.innerList.Count; i++)
        {
          IId identifier = this.innerList[i] as IId;

          if (identifier != null)
          {
            AutomationObject obj = ResolveReference(identifier);

            if (obj != null)
            {
              innerList[i] = obj;
            }
            else
            {
              innerList.RemoveAt(i);
              i--;
              Tracing.TraceInformation("Unresolved reference '{0}' removed.", identifier.ToString());
            }
          }
        }

        this.resolved = true;
        // The dictionary is built only here, after every entry is a live object, because
        // CopyDictionary casts each entry to AutomationObject.
        CopyDictionary();
      }
    }

    private void AddItem(AutomationObject obj)
    {
      if (Contains(obj))
        throw new ArgumentException("Already in list.", "obj");

      this.innerList.Add(obj);

      // With no dictionary yet, CopyDictionary builds one only when the new count reaches
      // threshold. Otherwise the new item's key is set to the last index.
      if (innerDict == null)
        CopyDictionary();
      else
        innerDict.Add(obj, innerList.Count - 1);
    }

    private void AddItem(int index, AutomationObject obj)
    {
      if (Contains(obj))
        throw new ArgumentException("Already in list.", "obj");

      this.innerList.Insert(index, obj);

      // An insert shifts every later index by one, so an existing dictionary is fully renumbered.
      if (innerDict == null)      
        CopyDictionary();
      else
        UpdateDictionary();

    }

    private int RemoveItem(AutomationObject obj)
    {
      int index = IndexOf(obj);

      if (index < 0)
        return index;

      innerList.RemoveAt(index);

      // When the dictionary stays, the removed key goes, and the positions from index onward are
      // renumbered because they shifted down by one.
      if (innerDict != null)
      {
        if (innerList.Count < threshold)
          innerDict = null;
        else
        {
          innerDict.Remove(obj);
          UpdateDictionary(index);
        }
      }

      return index;
    }

    private void RemoveItem(int index)
    {
      // An entry that is still an identifier has no dictionary key, so the dictionary is left as
      // it is in that case.
      AutomationObject obj = innerList[index] as AutomationObject;
      innerList.RemoveAt(index);

      if (innerDict != null && obj != null)
      {
        if (innerList.Count < threshold)
          innerDict = null;
        else
        {
          innerDict.Remove(obj);
          UpdateDictionary(index);
        }
      }
    }

    private void CopyDictionary()
    {
      // Nothing is built for unresolved lists or for lists below threshold, so Contains and
      // IndexOf fall back to linear search.
      if (this.resolved && innerList.Count >= threshold)
      {
        this.innerDict = new Dictionary<AutomationObject, int>(innerList.Count);

        int index = 0;
        foreach (AutomationObject obj in innerList)
        {
          innerDict.Add(obj, index++);
        }
      }
    }

    private void UpdateDictionary()
    {
      if (this.resolved)
      {
        int index = 0;
        foreach (AutomationObject obj in innerList)
        {
          innerDict[obj] = index++;
        }
      }
    }

    /// <summary>
    /// Only positions from index to the end are rewritten, since earlier entries kept their places.
    /// </summary>
    private void UpdateDictionary(int index)
    {
      for (int i = index; i < innerList.Count; i++)
      {
        AutomationObject obj = innerList[i] as AutomationObject;

        if (obj != null)
          innerDict[obj] = i;
      }
    }
    #endregion

    #region IIdCollection Members


    /// <summary>
    /// The list is not resolved here. Stored identifiers are yielded as they are, and live objects
    /// are wrapped in ObjectReference against the parent.
    /// </summary>
    IEnumerator<IId> IEnumerable<IId>.GetEnumerator()
    {
      foreach (object obj in this.innerList)
      {
        IId id = obj as IId;

        if (id == null)
        {
          id = new ObjectReference(this.Parent, obj as AutomationObject);
        }

        yield return id;
      }
    }

    #endregion

    #region ITypeCodeValue Members

    public short TypeCode
    {
      get { return 63; }
    }

    #endregion

    #region IContextCloneable Members

    /// <summary>
    /// context must be an AutomationObject, which becomes the copy's parent. Any other type makes
    /// the cast throw InvalidCastException.
    /// </summary>
    public object Clone(object context)
    {
      return new ObjectReferenceList(this, (AutomationObject)context);
    }

    #endregion

    #region IList implementation

    int IList.Add(object value)
    {
      // A value of the wrong type throws InvalidCastException from the cast. On success, the
      // appended item's index is Count - 1.
      AutomationObject obj = (AutomationObject)value;
      this.Add(obj);
      return innerList.Count - 1;
    }

    bool IList.Contains(object value)
    {
      // The as cast turns values of other types into null, which is then looked up like any other
      // key.
      return this.Contains(value as AutomationObject);
    }

    int IList.IndexOf(object value)
    {
      return this.IndexOf(value as AutomationObject);
    }

    void IList.Insert(int index, object value)
    {
      this.Insert(index, (AutomationObject)value);
    }

    bool IList.IsFixedSize
    {
      // A List is never fixed size, so this reports false.
      get { return ((IList)this.innerList).IsFixedSize; }
    }

    void IList.Remove(object value)
    {
      this.Remove((AutomationObject)value);
    }

    object IList.this[int index]
    {
      get
      {
        return this[index];
      }
      set
      {
        this[index] = (AutomationObject)value;
      }
    }

    #endregion


    #region ICollection implementation

    void ICollection.CopyTo(Array array, int index)
    {
      if (array == null)
        throw new ArgumentNullException("array");

      ResolveReference();

      // Copies by position: list item i goes to array slot index + i. The list length bounds the
      // loop.
      for (int i = 0; i < this.innerList.Count; i++)
        array.SetValue(this.innerList[i], index + i);
    }

    bool ICollection.IsSynchronized
    {
      get { return ((ICollection)this.innerList).IsSynchronized; }
    }

    object ICollection.SyncRoot
    {
      get { return ((ICollection)this.innerList).SyncRoot; }
    }

    #endregion ICollection implementation
  }
}
