/*
 * Represents one link from a consumer to a supplier through a property of the consumer that is
 * given as a PropertyInfo. Name, display name and image all come from the supplier. Remove changes
 * the consumer's property and then raises PropertyChanged for "Supplier". Two instances are equal
 * when they hold the same supplier, consumer and property.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using Syritia.ObjectStore.DomainObjects;

namespace Syritia.Internal.ObjectStore.DomainObjects
{
	/// <summary>
	/// Stands for one association: the supplier as the consumer's association property holds it.
	/// Removing it takes the supplier out of that property.
	/// </summary>
	public sealed class AssociationRoleObject : IAssociationRoleObject
	{
		private readonly IDomainObject supplier;
		private readonly IDomainObject consumer;
		private readonly PropertyInfo associationInfo;
		/// <summary>
		/// The attribute is stored as given and may be null, unlike the other three arguments.
		/// </summary>
		private readonly AssociationAttribute association;

		public event PropertyChangedEventHandler PropertyChanged;

		public AssociationRoleObject(IDomainObject supplier, IDomainObject consumer, PropertyInfo associationInfo, AssociationAttribute association)
		{
			if (supplier == null)
				throw new ArgumentNullException("supplier");
			if (consumer == null)
				throw new ArgumentNullException("consumer");
			if (associationInfo == null)
				throw new ArgumentNullException("associationInfo");

			this.supplier = supplier;
			this.consumer = consumer;
			this.associationInfo = associationInfo;
			this.association = association;
		}

		public IDomainObject Supplier
		{
			get { return supplier; }
		}

		public IDomainObject Consumer
		{
			get { return consumer; }
		}

		public PropertyInfo AssociationInfo
		{
			get { return associationInfo; }
		}

		public AssociationAttribute Association
		{
			get { return association; }
		}

		public string Name
		{
			get { return supplier.Name; }
		}

		public string DisplayName
		{
			get { return GetDisplayName(CultureInfo.CurrentUICulture); }
		}

		public object Image
		{
			get
			{
				// There is an image only when the supplier is an IDomainModule.
				IDomainModule module = supplier as IDomainModule;
				return module == null ? null : module.Image;
			}
		}

		public string GetDisplayName(CultureInfo culture)
		{
			return supplier.ToString(culture);
		}

		public void Remove()
		{
			object value = associationInfo.GetValue(consumer, null);
			// A list-valued property loses the supplier. A single-valued property is set to null
			// only when it holds this supplier and has a setter. In every case the event is still
			// raised.
			IList list = value as IList;
			if (list != null)
				list.Remove(supplier);
			else if (value == supplier && associationInfo.CanWrite)
				associationInfo.SetValue(consumer, null, null);

			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs("Supplier"));
		}

		public override bool Equals(object obj)
		{
			AssociationRoleObject other = obj as AssociationRoleObject;
			return other != null && other.supplier == supplier && other.consumer == consumer && other.associationInfo == associationInfo;
		}

		public override int GetHashCode()
		{
			// The property is left out of the hash; equal instances still share supplier and
			// consumer, so their hashes match.
			return supplier.GetHashCode() ^ consumer.GetHashCode();
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
