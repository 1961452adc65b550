using Syritia.Internal.Remoting;

namespace Syritia.Remoting.Services
{
	/// <summary>
	/// Provides access to hompage attributes.
	/// </summary>
	/// <remarks>
	/// Obsolete, it is recommended to use the <see cref="IDeviceInfoService2"/> interface instead.
	/// </remarks>
	[UseOldStylePadding]
	public interface IDeviceInfoService
	{
		/// <summary>
		/// Gets the attribute names and associated identifiers.
		/// </summary>
		/// <param name="names">The attribute names.</param>
		/// <param name="ids">The associated identifiers.</param>
		void GetAttributeNames([SyritiaMarshalAs(SyritiaMarshalType.String)] out string[] names, out short[] ids);

		/// <summary>
		/// Gets the attributes with the specified identifiers.
		/// </summary>
		/// <param name="attributeIds">The attribute identifiers.</param>
		/// <param name="values">The attribute values.</param>
		/// <remarks>
		/// Only string, byte and integer types are supported.
		/// </remarks>
		void GetAttributes(short[] attributeIds, [SyritiaMarshalAs(SyritiaMarshalType.String)] out object[] values);

		/// <summary>
		/// Sets the attribute with the specified identifier.
		/// </summary>
		/// <param name="attributeIds">The attribute identifiers.</param>
		/// <param name="values">The attribute values.</param>
		/// <remarks>
		/// Only string, byte and integer types are supported.
		/// </remarks>
		void SetAttributes(short[] attributeIds, [SyritiaMarshalAs(SyritiaMarshalType.String)] object[] values);

		/// <summary>
		/// Gets the attribute with the specified identifier.
		/// </summary>
		/// <param name="attributeId">The attribute identifier.</param>
		/// <param name="value">The attribute value.</param>
		void GetAttribute(short attributeId, [SyritiaMarshalAs(SyritiaMarshalType.String)] out object value);

		/// <summary>
		/// Sets the attribute with the specified identifier.
		/// </summary>
		/// <param name="attributeId">The attribute identifier.</param>
		/// <param name="value">The attribute value.</param>
		void SetAttribute(short attributeId, [SyritiaMarshalAs(SyritiaMarshalType.String)] object value);
	}
}
