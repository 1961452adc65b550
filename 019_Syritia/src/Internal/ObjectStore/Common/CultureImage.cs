using System;
using System.Globalization;
using Syritia.ObjectStore.Model;

namespace Syritia.Internal.ObjectStore.Common
{
	/// <summary>
	/// A stored image reference: the id of the image in the image pool of the owning store.
	/// </summary>
	public interface ICultureImage : ITypeCodeValue
	{
		int Id { get; }
	}

	/// <summary>
	/// An image reference as read from a store, before it is bound to its owner.
	/// </summary>
	[Serializable]
	internal sealed class CultureImage : ICultureImage, IContextCloneable
	{
		internal const short TypeCodeValue = 20;

		private readonly int id;

		public CultureImage(int id)
		{
			this.id = id;
		}

		public int Id
		{
			get { return id; }
		}

		public short TypeCode
		{
			get { return TypeCodeValue; }
		}

		public static CultureImage Parse(string text)
		{
			return new CultureImage(int.Parse(text, CultureInfo.InvariantCulture));
		}

		public object Clone(object context)
		{
			return this;
		}

		public override string ToString()
		{
			return id.ToString(CultureInfo.InvariantCulture);
		}
	}
}
