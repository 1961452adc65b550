using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Syritia.Internal.ObjectStore.Common;
using Syritia.Internal.ObjectStore.Data;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;

namespace Syritia.Internal.ObjectStore.Model
{
	/// <summary>
	/// An image of an object, kept in the image pool of the object's root under an id; each culture
	/// may have an image of its own under the same id. Stored as that id, like a
	/// <see cref="GlobalString"/> is stored as its string id.
	/// </summary>
	[Serializable]
	public sealed class GlobalImage : ICultureImage, ITypeCodeValue, IContextCloneable, ISerializable
	{
		private AutomationObject parent;
		private int imageId;

		public GlobalImage(AutomationObject parent)
		{
			this.parent = parent;
		}

		internal GlobalImage(AutomationObject parent, CultureImage value)
		{
			if (value == null)
				throw new ArgumentNullException("value");
			this.parent = parent;
			this.imageId = value.Id;
		}

		/// <summary>
		/// Stores the image for the culture under the id; an id of 0 gives the image a new id.
		/// </summary>
		public GlobalImage(AutomationObject parent, int imageId, CultureInfo culture, ImageItem value)
		{
			this.parent = parent;
			this.imageId = imageId;
			if (value != null)
				AddImage(culture, value);
		}

		private GlobalImage(GlobalImage original, AutomationObject parent)
		{
			this.parent = parent;
			this.imageId = original.imageId;

			// An image of another store is copied into the pool of the new owner.
			IImagePool source = original.ImagePool;
			IImagePool target = ImagePool;
			if (original.imageId != 0 && source != null && target != null && source != target)
				this.imageId = source.CopyImage(original.imageId, target);
		}

		/// <summary>
		/// Needs an AutomationRoot as the streaming context: the image is added to that root's pool.
		/// </summary>
		private GlobalImage(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
				throw new ArgumentNullException("info");

			AutomationRoot root = context.Context as AutomationRoot;
			if (root == null)
				throw new SerializationException("Invalid context.");

			this.parent = info.GetValue("parent", typeof(AutomationObject)) as AutomationObject;
			ImageItem item = info.GetValue("image", typeof(ImageItem)) as ImageItem;
			if (item != null && item.Image != null)
				this.imageId = root.Container.ImagePool.AddImage(item.Name, item.Image);
		}

		public AutomationObject Parent
		{
			get { return parent; }
		}

		public int ImageId
		{
			get { return imageId; }
		}

		int ICultureImage.Id
		{
			get { return imageId; }
		}

		public short TypeCode
		{
			get { return CultureImage.TypeCodeValue; }
		}

		private IImagePool ImagePool
		{
			get
			{
				if (parent == null || parent.Root == null)
					return null;
				IDac container = parent.Root.Container;
				return container == null ? null : container.ImagePool;
			}
		}

		/// <summary>The image for the culture, falling back to the store's own culture.</summary>
		public ImageItem GetImage(CultureInfo culture, bool thumb)
		{
			if (imageId == 0 || ImagePool == null)
				return null;
			return new ImageItem(ImagePool, imageId, culture);
		}

		/// <summary>Stores the image for the culture.</summary>
		public void AddImage(CultureInfo culture, ImageItem value)
		{
			if (value == null)
				throw new ArgumentNullException("value");

			IImagePool pool = ImagePool;
			if (pool == null)
				throw new InvalidOperationException("The object has no image pool.");

			object image = value.Image;
			string name = value.Name;
			if (image == null)
				return;
			if (string.IsNullOrEmpty(name))
				name = parent.Name + (image is System.Drawing.Icon ? ".ico" : ".png");

			if (imageId == 0)
			{
				imageId = pool.AddImage(name, image);
				if (culture != null && pool.Culture != null && !culture.Equals(pool.Culture))
					pool.AddImage(imageId, culture, name, image);
			}
			else if (culture == null || pool.Culture == null || culture.Equals(pool.Culture))
				pool.UpdateImage(imageId, image);
			else
				pool.AddImage(imageId, culture, name, image);
		}

		public GlobalImage Clone(AutomationObject context)
		{
			return new GlobalImage(this, context);
		}

		object IContextCloneable.Clone(object context)
		{
			return new GlobalImage(this, context as AutomationObject);
		}

		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
				throw new ArgumentNullException("info");

			// The image itself is written, because an id only has meaning in the pool it came from.
			info.AddValue("parent", parent);
			ImageItem item = GetImage(CultureInfo.CurrentUICulture, false);
			info.AddValue("image", item == null || item.Image == null ? null : new ImageItem(item.Image, item.Name, item.Culture));
		}

		public override string ToString()
		{
			return imageId.ToString(CultureInfo.InvariantCulture);
		}

		public override bool Equals(object obj)
		{
			GlobalImage other = obj as GlobalImage;
			return other != null && other.imageId == imageId && other.ImagePool == ImagePool;
		}

		public override int GetHashCode()
		{
			return imageId;
		}

		#region Static helpers

		public static ImageItem Get(GlobalImage value)
		{
			return value == null ? null : value.GetImage(CultureInfo.CurrentUICulture, false);
		}

		/// <summary>
		/// Sets an image field of the owner; outside a transaction through a command.
		/// </summary>
		public static void Set(AutomationObject owner, ref GlobalImage field, string propertyName, ImageItem value)
		{
			if (owner == null)
				throw new ArgumentNullException("owner");

			if (owner.ObjectStore.IsTransactionActive)
			{
				owner.CreateMemento();
				field = value == null ? null : new GlobalImage(owner, 0, value.Culture ?? CultureInfo.CurrentUICulture, value);
				owner.OnPropertyChanged(propertyName);
			}
			else
				new SetPropertyValueCommand(owner.ObjectStore, owner, propertyName, value).Execute();
		}

		public static ImageItem GetVirtual(AutomationObject owner, string name)
		{
			return Get(AutomationObject.GetVirtualProperty<GlobalImage>(owner, name));
		}

		/// <summary>
		/// Sets the virtual image property of the owner; outside a transaction through a command
		/// that sets the owner's property of that name.
		/// </summary>
		public static void SetVirtual(AutomationObject owner, string name, ImageItem value)
		{
			if (owner == null)
				throw new ArgumentNullException("owner");

			if (owner.ObjectStore.IsTransactionActive)
				AutomationObject.SetVirtualProperty<GlobalImage>(owner, name,
					value == null ? null : new GlobalImage(owner, 0, value.Culture ?? CultureInfo.CurrentUICulture, value));
			else
				new SetPropertyValueCommand(owner.ObjectStore, owner, name, value).Execute();
		}

		public static ImageItem GetStatic(AutomationObject owner, string name, CultureInfo culture, bool thumb)
		{
			GlobalImage value = AutomationObject.GetStaticProperty<GlobalImage>(owner, name);
			return value == null ? null : value.GetImage(culture, thumb);
		}

		/// <summary>
		/// Sets the image of one culture of the owner's static image property, in a transaction.
		/// </summary>
		public static void SetStatic(AutomationObject owner, string name, CultureInfo culture, ImageItem value)
		{
			if (owner == null)
				throw new ArgumentNullException("owner");

			TransactionDomain domain = owner.ObjectStore.CurrentTransactionDomain;
			bool created = domain.StartTransactionIf(name);
			try
			{
				GlobalImage current = AutomationObject.GetStaticProperty<GlobalImage>(owner, name);
				GlobalImage image = value == null ? null : new GlobalImage(owner, current == null ? 0 : current.imageId, culture, value);
				AutomationObject.SetStaticProperty<GlobalImage>(owner, name, image);
				domain.CommitTransaction(created);
			}
			catch
			{
				domain.RollbackTransaction(created);
				throw;
			}
		}

		public static GlobalImage Clone(GlobalImage original, AutomationObject parent)
		{
			return original == null ? null : new GlobalImage(original, parent);
		}

		public static GlobalImage SetObjectData(SerializationInfo info, StreamingContext context, AutomationObject owner, string name)
		{
			if (info == null)
				throw new ArgumentNullException("info");

			GlobalImage value = info.GetValue(name, typeof(GlobalImage)) as GlobalImage;
			if (value != null)
				value.parent = owner;
			return value;
		}

		public static GlobalImage Read(IFieldReader reader, AutomationObject owner, string name)
		{
			if (reader == null)
				throw new ArgumentNullException("reader");

			GlobalImage value = reader.ReadValue<GlobalImage>(name);
			if (value != null)
				value.parent = owner;
			return value;
		}

		public static void Write(IFieldWriter writer, string name, GlobalImage value)
		{
			if (writer == null)
				throw new ArgumentNullException("writer");
			// A null value writes nothing, so the field is absent on the next read.
			if (value != null)
				writer.Write(name, value);
		}

		#endregion Static helpers
	}
}
