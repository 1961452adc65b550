using Syritia.Internal.Remoting;

namespace Syritia.Remoting.Services
{
	/// <summary>
	/// Provides access to hompage attributes.
	/// </summary>
	public interface IDeviceInfoService2
	{
		/// <summary>
		/// Gets the attribute names and associated identifiers.
		/// </summary>
		/// <param name="items">The description items.</param>
		void GetAttributeNames(out DeviceInfoItem[] items);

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
		/// Sets the attributes as specified.
		/// </summary>
		/// <param name="values">The attribute values.</param>
		/// <remarks>
		/// Only string, byte and integer types are supported.
		/// </remarks>
		void SetAttributes(DeviceInfoValue[] values);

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
