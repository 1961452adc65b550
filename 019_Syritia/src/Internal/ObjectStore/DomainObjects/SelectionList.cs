/*
 * Holds a read-only snapshot of domain objects, filled once in the constructor from a navigator
 * expression or from a given collection. Each item is its own key, and the list name is the
 * expression. Every change operation, AddNew, Move and Rename throws NotSupportedException. Lookup
 * by name compares the given text with each item's absolute path, and no list-changed events are
 * raised.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

namespace Syritia.Internal.ObjectStore.DomainObjects
{
    [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
    public sealed class SelectionList<T> : DomainObjectList<T, T> where T : class, IDomainObject
    {
        public override AutomationObject Context
        {
            get { return context; }
        }

        public override RelationTypes Relation
        {
            get { return RelationTypes.Undefined; }
        }

        protected override IListAssistant Assistant
        {
            get { return null; }
        }

        public SelectionList(AutomationObject context, string expression)
            : base(expression)
        {
            // Items are added through BaseInsertItem because InsertObject throws. A navigator
            // result whose Current is not a T is inserted as null.
            this.context = context;
            foreach (Navigator n in new Navigator(context).Select(expression))
            {
                BaseInsertItem(Count, n.Current as T);
            }
        }

        public SelectionList(AutomationObject context, string expression, IEnumerable<T> collection)
            :base(expression)
        {
            // The context is not checked for null here, while a null collection throws.
            if (collection == null)
                throw new ArgumentNullException("collection");

            this.context = context;

            foreach (T item in collection)
            {
                BaseInsertItem(Count, item);
            }
        }

        public override void Move(T obj, IDomainObjectList targetList, int index)
        {
            throw new NotSupportedException();
        }

        public override void Move(T obj, IDomainObject target, PropertyInfo property)
        {
            throw new NotSupportedException();
        }

        protected override void SetObject(string name, T value)
        {
            throw new NotSupportedException();
        }

        public override T AddNew()
        {
            throw new NotSupportedException();
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        public override bool SupportsChangeNotification
        {
            get { return false; }
        }

        public override bool RaisesItemChangedEvents
        {
            get { return false; }
        }

        public override void Rename(T obj, string value)
        {
            throw new NotSupportedException("Rename");
        }

        /// <summary>
        /// ApplySort still records the property, so IsSorted becomes true while the order stays
        /// unchanged.
        /// </summary>
        protected override void OnApplySort()
        { }

        protected override void OnApplyFilter()
        {
            // The base ApplyFilter stores the new filter before calling this hook.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Events are dropped, so ResetBindings and the base sort and filter notifications have no
        /// effect on this list.
        /// </summary>
        protected override void OnListChanged(ListChangedEventArgs e)
        { }

        protected override void SetObject(int index, T item)
        {
            throw new NotSupportedException("Method not supported.");
        }

        protected override void RemoveObject(int index)
        {
            throw new NotSupportedException("Method not supported.");
        }

        protected override void ClearObjects()
        {
            throw new NotSupportedException("The method is not supported.");
        }

        protected override T InsertObject(int index, T obj)
        {
            throw new NotSupportedException("The method is not supported.");
        }

        protected override T GetKeyForItem(T item)
        {
            // Items act as their own keys, so the key dictionary is an equality lookup on the
            // objects themselves.
            return item;
        }

        protected override bool ContainsObject(string name)
        {
            // A linear scan by absolute path that does not use the key dictionary; the first item
            // whose path equals name wins.
            foreach (T item in this)
            {
                if (DomainObjectsHelper.GetAbsolutePath(item) == name)
                    return true;
            }
            return false;
        }

        protected override T GetObject(string name)
        {
            foreach (T item in this)
            {
                if (DomainObjectsHelper.GetAbsolutePath(item) == name)
                    return item;
            }
            // Returns null when no item's path matches, rather than throwing.
            return default(T);
        }

        private readonly AutomationObject context;
	}
}
