using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Syritia.ObjectStore.Properties;

namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// Represents an image used by <see cref="IObject"/>.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(ImageItemConverter))]
	[Editor(typeof(ImageItemEditor), typeof(UITypeEditor))]
	public sealed class ImageItem : IDisposable, ISerializable, IEquatable<ImageItem>
	{
		#region private - fields

		/// <summary>
		/// A pooled item starts with only pool, id and culture. Its image and name are loaded on
		/// first use and then cached.
		/// </summary>
		private IImagePool imagePool;

		private CultureInfo culture;
		private object image;
		private string name;
		private int id;
		#endregion

		#region public - properties

		/// <summary>
		/// Gets the ID of the this <see cref="ImageItem"/>.
		/// </summary>
		/// <value>The ID or 0.</value>
		public int Id
		{
			get { return id; }
		}

		/// <summary>
		/// Gets a culture specific value associated with this <see cref="ImageItem"/> .
		/// </summary>
		/// <value>A <see cref="CultureInfo"/> or <see langword="null"/>.</value>
		public CultureInfo Culture
		{
			get { return culture; }
		}

		/// <summary>
		/// Gets the assoziated image.
		/// </summary>
		/// <value>The image.</value>
		public object Image
		{
			get
			{
				// The culture-specific image is tried first, then the neutral one. A found image
				// is cached, and a null result is looked up again on the next read.
				if (imagePool != null && image == null)
				{
					if (culture != null)
					{
						image = imagePool.GetImage(id, culture, false);
					}
					if (image == null)
					{
						image = imagePool.GetImage(id, false);
					}
				}
				return image;
			}
		}

		/// <summary>
		/// Gets the image localized by the culture of our object. If no such culture is given the current UI culture will be used.
		/// </summary>
		/// <value>The localized image.</value>
		public object LocalizedImage
		{
			get
			{
				// An item without a pool returns its own image whatever the culture.
				if (imagePool == null)
				{
					return image;
				}
				// Unlike Image, this is not cached. A missing culture falls back to
				// CurrentUICulture at the time of the call.
				return imagePool.GetImage(id,
					(culture != null) ? culture : CultureInfo.CurrentUICulture, false);
			}
		}

		/// <summary>
		/// Gets the name of the image.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get
			{
				// An empty name counts as missing and is fetched from the pool again.
				if (String.IsNullOrEmpty(name) && imagePool != null)
				{
					name = imagePool.GetImageName(id);
				}
				return name;
			}
		}
		#endregion

		#region construction

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		/// <param name="value">An instance of <see cref="Icon"/> or <see cref="System.Drawing.Image"/>.</param>
		/// <param name="name">The name of the image.</param>
		/// <param name="culture">The culture used to localize the image.</param>
		/// <exception cref="ArgumentNullException"><paramref name="value"/>, <paramref name="name"/> or <paramref name="culture"/>
		/// is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentException"><paramref name="value"/> is of wrong type.</exception>
		public ImageItem(object value, string name, CultureInfo culture)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			if (name == null)
			{
				throw new ArgumentNullException("name");
			}
			if (culture == null)
			{
				throw new ArgumentNullException("culture");
			}
			// Only Icon and System.Drawing.Image are accepted, the two types the editor knows how
			// to paint.
			if (!(value is Icon) && !(value is System.Drawing.Image))
			{
				throw new ArgumentException("Invalid image type.", "value");
			}

			image = value;
			this.name = name;
			this.culture = culture;
		}

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		/// <param name="icon">The icon used as the image.</param>
		/// <param name="name">The name of the image.</param>
		/// <param name="culture">The culture used to localize the image.</param>
		/// <exception cref="ArgumentNullException"><paramref name="icon"/>, <paramref name="name"/> or <paramref name="culture"/>
		/// is <see langword="null"/>.</exception>
		public ImageItem(Icon icon, string name, CultureInfo culture)
		{
			if (icon == null)
			{
				throw new ArgumentNullException("icon");
			}
			if (name == null)
			{
				throw new ArgumentNullException("name");
			}
			if (culture == null)
			{
				throw new ArgumentNullException("culture");
			}

			image = icon;
			this.name = name;
			this.culture = culture;
		}

		/// <summary>
		/// Initializes a new instance from the <see cref="SerializationInfo"/>.
		/// </summary>
		/// <param name="info">Serialization data.</param>
		/// <param name="context">Streaming context.</param>
		private ImageItem(SerializationInfo info, StreamingContext context)
		{
			// The culture is stored by name, and an empty or null name leaves Culture null. A
			// deserialized item has no pool and id 0.
			string c = info.GetString("culture");
			if (!string.IsNullOrEmpty(c))
			{
				this.culture = CultureInfo.GetCultureInfo(c);
			}
			name = info.GetString("name");
			// The image comes back as a byte array or null, not as an Icon or Image.
			image = info.GetValue("image", typeof(byte[]));
		}

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		/// <param name="icon">The icon used as the image.</param>
		/// <param name="name">The name of the image.</param>
		/// <exception cref="ArgumentNullException"><paramref name="icon"/> or <paramref name="name"/> is <see langword="null"/>.</exception>
		public ImageItem(Icon icon, string name)
			: this(icon, name, CultureInfo.CurrentUICulture)
		{ }

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		/// <param name="fileName">A file path.</param>
		/// <param name="culture">The culture used to localize the image.</param>
		/// <exception cref="ArgumentNullException"><paramref name="fileName"/> or <paramref name="culture"/> is <see langword="null"/>.</exception>
		/// <exception cref="FileNotFoundException"><paramref name="fileName"/> does not exist.</exception>
		public ImageItem(string fileName, CultureInfo culture)
		{
			if (fileName == null)
			{
				throw new ArgumentNullException("fileName");
			}
			if (culture == null)
			{
				throw new ArgumentNullException("culture");
			}
			if (!File.Exists(fileName))
			{
				throw new FileNotFoundException(String.Format(CultureInfo.InstalledUICulture, Resources.ImageFileNotFound, fileName), fileName);
			}

			// The comparison ignores case, so "logo.ICO" also loads as an Icon. Image.FromFile
			// keeps the file locked until the image is disposed.
			if (String.Compare(Path.GetExtension(fileName), ".ico", StringComparison.OrdinalIgnoreCase) == 0)
			{
				image = new Icon(fileName);
			}
			else
			{
				image = System.Drawing.Image.FromFile(fileName);
			}
			// Only the file name is kept, so "C:\img\logo.png" gives the name "logo.png".
			name = Path.GetFileName(fileName);
			this.culture = culture;
		}

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		/// <param name="fileName">A file path.</param>
		/// <exception cref="ArgumentNullException"><paramref name="fileName"/> is <see langword="null"/>.</exception>
		/// <exception cref="FileNotFoundException"><paramref name="fileName"/> does not exist.</exception>
		public ImageItem(string fileName)
			: this(fileName, CultureInfo.CurrentUICulture)
		{ }

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		/// <param name="image">The image.</param>
		/// <param name="name">The name of the image.</param>
		/// <param name="culture">The culture used to localize the image.</param>
		/// <exception cref="ArgumentNullException"><paramref name="value"/>, <paramref name="name"/> or <paramref name="culture"/> is
		/// <see langword="null"/>.</exception>
		public ImageItem(System.Drawing.Image image, string name, CultureInfo culture)
		{
			if (image == null)
			{
				throw new ArgumentNullException("image");
			}
			if (name == null)
			{
				throw new ArgumentNullException("name");
			}
			if (culture == null)
			{
				throw new ArgumentNullException("culture");
			}

			this.image = image;
			this.name = name;
			this.culture = culture;
		}

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		/// <param name="image">The image.</param>
		/// <param name="name">The name of the image.</param>
		/// <exception cref="ArgumentNullException"><paramref name="value"/> or <paramref name="name"/> is <see langword="null"/>.</exception>
		public ImageItem(System.Drawing.Image image, string name)
			: this(image, name, CultureInfo.CurrentUICulture)
		{ }

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		/// <param name="imagePool">The pool containing the images.</param>
		/// <param name="id">The ID of the image.</param>
		/// <param name="culture">The culture used to localize the image.</param>
		public ImageItem(IImagePool imagePool, int id, CultureInfo culture)
		{
			// Nothing is checked here. With a null pool the item holds only id and culture, and
			// Image and Name stay null.
			this.imagePool = imagePool;
			this.id = id;
			this.culture = culture;
		}
		#endregion

		#region public - methods

		/// <summary>
		/// Returns the name of the image.
		/// </summary>
		/// <returns>The name.</returns>
		public override string ToString()
		{
			// This reads the field, not Name, so a pooled item whose name has not been fetched yet
			// returns null.
			return this.name;
		}

		/// <summary>
		/// Releases all resources used by this instance.
		/// </summary>
		public void Dispose()
		{
			// The held Icon or Image is disposed and cleared. A pooled item loads it again on the
			// next Image read.
			IDisposable msb = image as IDisposable;
			if (msb != null)
			{
				msb.Dispose();
				image = null;
			}
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Implements <see cref="ISerializable"/>.
		/// </summary>
		/// <param name="info">The serialization info object.</param>
		/// <param name="context">The serialization context.</param>
		/// <exception cref="ArgumentNullException"><paramref name="info"/> is <see langword="null"/>.</exception>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
			{
				throw new ArgumentNullException("info");
			}

			// A null culture is written as null and read back as no culture.
			info.AddValue("culture", (this.culture != null) ? this.culture.Name : null);
			info.AddValue("name", this.Name);

			// Image bytes are written only for pooled items with a positive id and a name. Items
			// built from a file or an Image carry only name and culture.
			if ((id > 0) && !String.IsNullOrEmpty(this.Name) && imagePool != null)
			{
				// The pool stream is owned here and closed by the using block.
				Stream stream = (culture != null) ? imagePool.OpenRead(id, culture) : imagePool.OpenRead(id);
				if (stream != null)
				{
					using (MemoryStream ms = new MemoryStream())
					{
						using (stream)
						{
							int dwRead;
							// The copy runs in 4 KB chunks; a 10,000-byte stream takes reads of
							// 4096, 4096 and 1808.
							byte[] buffer = new byte[4 * 1024];

							while ((dwRead = stream.Read(buffer, 0, buffer.Length)) > 0)
							{
								ms.Write(buffer, 0, dwRead);
							}
						}
						info.AddValue("image", ms.ToArray());
					}
				}
				else
				{
					// The "image" key is always written so that the deserializing constructor
					// finds it.
					info.AddValue("image", null);
				}
			}
			else
			{
				info.AddValue("image", null);
			}
		}

		#region Determines whether the specified object is equal to the current object - methods

		/// <summary>
		/// Determines whether the specified <see cref="ImageItem"/> is equal to the current <see cref="ImageItem"/>.
		/// </summary>
		/// <param name="other">The <see cref="ImageItem"/> to compare with the current <see cref="ImageItem"/>.</param>
		/// <returns><paramref name="true"/> if the specified <see cref="ImageItem"/> is equal to the current <see cref="ImageItem"/>,
		/// otherwise <paramref name="false"/>.</returns>
		public bool Equals(ImageItem other)
		{
			if (other == null)
			{
				return false;
			}
			// This compares references, since the class defines no == operator.
			if (this == other)
			{
				return true;
			}

			// Equality is the name, ignoring case, plus the id; culture and image content are
			// ignored. Two file-based items named "a.png" and "A.PNG" are equal, since both have
			// id 0.
			return String.Equals(this.Name, other.Name, StringComparison.OrdinalIgnoreCase) &&
				(this.id == other.id);
		}

		/// <summary>
		/// Determines whether the specified <see cref="Object"/> is equal to the current <see cref="Object"/>.
		/// </summary>
		/// <param name="obj">The <see cref="Object"/> to compare with the current <see cref="Object"/>.</param>
		/// <returns><paramref name="true"/> if the specified <see cref="Object"/> is equal to the current <see cref="Object"/>, otherwise
		/// <paramref name="false"/>.</returns>
		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (ReferenceEquals(this, obj)) return true;

			ImageItem other = obj as ImageItem;

			return other != null && Equals(other);
		}

		/// <summary>
		/// Returns a hash code for this <see cref="Object"/>.
		/// </summary>
		/// <returns>A hash code for this <see cref="Object"/>.</returns>
		public override int GetHashCode()
		{
			unchecked
			{
				// This matches Equals by hashing the name case-insensitively. The unchecked block
				// lets the multiplication by 397 wrap instead of throwing.
				return ((this.Name != null)
					? StringComparer.OrdinalIgnoreCase.GetHashCode(this.Name) : 0) * 397 ^
					this.id;
			}
		}
		#endregion
		#endregion
	}
}
