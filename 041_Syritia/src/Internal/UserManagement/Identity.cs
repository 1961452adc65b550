using System;
using System.Security.Principal;

namespace Syritia.Internal.UserManagement
{
	/// <summary>
	/// An identity object.
	/// </summary>
	[SerializableAttribute]
	public class Identity : GenericIdentity, Syritia.UserManagement.IUserIdentity
	{
		static int cnt = 0;

		/// <summary>
		/// Create a new instance of an <see cref="Identity"/>.
		/// </summary>
		/// <param name="name">The name of the identity.</param>
		public Identity(string name)
			:
			base(name)
		{
		}

		/// <summary>
		/// Create a new instance of an <see cref="Identity"/>.
		/// </summary>
		/// <param name="name">The name of the identity.</param>
		/// <param name="type">The type of the identity.</param>
		public Identity(string name, string type)
			:
			base(name, type)
		{
		}

		/// <summary>
		/// Creates a new instance with the same attribute values as the original.
		/// </summary>
		/// <param name="original"></param>
		public Identity(IIdentity original)
			:
			base(PassThroughNonNull(original).Name, PassThroughNonNull(original).AuthenticationType)
		{
		}

		/// <summary>
		/// Needed because base-constructor arguments must be expressions; it runs once per
		/// argument, so the null check precedes reading Name.
		/// </summary>
		private static IIdentity PassThroughNonNull(IIdentity original)
		{
			if ( original == null )
			{
				throw new ArgumentNullException("original");
			}
			return original;
		}

		/// <summary>
		/// Equal to any IIdentity with the same name; the authentication type is ignored and the
		/// comparison is ordinal and case-sensitive.
		/// </summary>
		public override bool Equals(object obj)
		{
			IIdentity i = obj as IIdentity;
			if ( i == null )
			{
				return false;
			}
			else
			{
				return i.Name == Name;
			}
		}

		/// <summary>
		/// Consistent with Equals, which compares only Name.
		/// </summary>
		public override int GetHashCode()
		{
			return Name.GetHashCode();
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
