using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Syritia.Devices
{
    /// <summary>
    /// Base class for a collection of device profile values.
    /// </summary>
    /// <typeparam name="T">
    /// Type of the device profile value.
    /// </typeparam>
    public abstract class DeviceProfileValueCollection<T> : Collection<T>, IDeviceProfileValue
    {
        /// <summary>
        /// While false, OnChanging always returns true and OnChanged does nothing, so changes pass
        /// without anyone being asked.
        /// </summary>
        private bool fireEvents;
        public event EventHandler<System.ComponentModel.CancelEventArgs> ValueChanging;
        public event EventHandler<EventArgs> ValueChanged;

        protected DeviceProfileValueCollection()
        {
            fireEvents = true;
        }

        protected DeviceProfileValueCollection(IEnumerable<T> collection)
            : this()
        {
            AddRange(collection);
        }

        /// <summary>
        /// Raises at most one ValueChanging and one ValueChanged for the whole batch. The per-item
        /// events from base.Add are suppressed by clearing fireEvents. If ValueChanging is
        /// cancelled, no item is added.
        /// </summary>
        public void AddRange(IEnumerable<T> collection)
        {
            if (collection == null)
                throw new ArgumentNullException("collection");

            try
            {
                if (OnChanging())
                {
                    fireEvents = false;

                    foreach (T item in collection)
                        base.Add(item);
                }
            }
            finally
            {
                // Restored even when enumerating the input throws, so later edits still raise
                // events.
                fireEvents = true;
            }

            OnChanged();
        }

        /// <summary>
        /// The next four overrides share one rule: when a ValueChanging handler cancels, the edit
        /// is dropped without an error and ValueChanged is not raised.
        /// </summary>
        protected override void ClearItems()
        {
            if (OnChanging())
            {
                base.ClearItems();
                OnChanged();
            }
        }

        protected override void InsertItem(int index, T item)
        {
            if (OnChanging())
            {
                base.InsertItem(index, item);
                OnChanged();
            }
        }

        protected override void RemoveItem(int index)
        {
            if (OnChanging())
            {
                base.RemoveItem(index);
                OnChanged();
            }
        }

        protected override void SetItem(int index, T item)
        {
            if (OnChanging())
            {
                base.SetItem(index, item);
                OnChanged();
            }
        }

        /// <summary>
        /// Check if the value may be changed.
        /// </summary>
        /// <returns>
        /// True if the value should be changed, false otherwise.
        /// </returns>
        protected bool OnChanging()
        {
            // With no handler attached, the change is always allowed.
            bool result = true;
            if (fireEvents && ValueChanging != null)
            {
                System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs(false);
                ValueChanging(this, e);
                result = !e.Cancel;
            }
            return result;
        }

        /// <summary>
        /// Notify the change of the value.
        /// </summary>
        protected void OnChanged()
        {
            if (fireEvents && ValueChanged != null)
                ValueChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Combine two collections into one.
        /// </summary>
        /// <param name="value">
        /// Collection to merge with the current one.
        /// </param>
        /// <returns>
        /// The merged collection.
        /// </returns>
        public abstract object CombineWith(object value);
    }
}
