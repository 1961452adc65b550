using Syritia.Atom;
using Syritia.Recommendation;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ToolResources;

namespace Syritia.Construction
{
    /// <summary>
    /// Defines methods to support the approval of devices for certain IP20 products.
    /// </summary>
    public abstract class IP20DeviceApprove : IDeviceApprove
    {
        /// <summary>
        /// Keyed by material number, so approval checks against the station heads are dictionary
        /// lookups.
        /// </summary>
        private readonly Dictionary<string, IMaterial> stationHeads;

        /// <summary>
        /// Initializes a new instance of the <see cref="IP20DeviceApprove"/> class.
        /// </summary>
        /// <param name="productFamily">The product family connected to this approval service.</param>
        /// <param name="stationHeads">A sequence containing the station heads.</param>
        protected IP20DeviceApprove(string productFamily, IEnumerable<IMaterial> stationHeads)
        {
            // ToDictionary throws if two station heads share a material number.
            this.stationHeads = stationHeads.ToDictionary((IMaterial stationHead) => stationHead.MaterialNumber);
            ProductFamily = productFamily;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IP20DeviceApprove"/> class.
        /// </summary>
        /// <param name="productFamily">The product family connected to this approval service.</param>
        /// <param name="stationHead">The station head.</param>
        protected IP20DeviceApprove(string productFamily, IMaterial stationHead)
        {
            stationHeads = new Dictionary<string, IMaterial> { { stationHead.MaterialNumber, stationHead } };
            ProductFamily = productFamily;
        }

        /// <summary>
        /// Gets the product family connected to this approval service.
        /// </summary>
        public string ProductFamily { get; }

        /// <summary>
        /// Determines whether the specified material is approved.
        /// </summary>
        /// <param name="device">The material.</param>
        /// <returns>
        ///   <c>true</c> if the material is approved; otherwise <c>false</c>.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">device</exception>
        public bool IsApproved(IMaterial device)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            // When the material has no device of its own, its first device is checked. First
            // throws if it has none.
            return IsApprovedForBusCoupler(device.GetDevice() ?? device.Devices().First());
        }

        /// <summary>
        /// Determines whether the specified material is approved.
        /// </summary>
        /// <param name="device">The material.</param>
        /// <param name="reason">The reason if the material is not approved; otherwise <c>null</c>.</param>
        /// <returns>
        ///   <c>true</c> if the material is approved; otherwise <c>false</c>.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">device</exception>
        public bool IsApproved(IMaterial device, out string? reason)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            // Like the overload without a reason, this one falls back to the first
            // device when GetDevice returns nothing.
            bool result = IsApprovedForBusCoupler(device.GetDevice() ?? device.Devices().First());
            // The reason lists every station head, and is set only when approval fails.
            reason = (result ? null : string.Format(CultureInfo.CurrentUICulture, Messages.DeviceNotApprovedForBusCoupler, device, string.Join(", ", stationHeads)));
            return result;
        }

        /// <summary>
        /// Determines whether the specified material is an alternative to the other.
        /// </summary>
        /// <param name="other">The other material.</param>
        /// <param name="device">The device.</param>
        /// <returns>
        ///   <c>true</c> if device is an alternative; otherwise false.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">other</exception>
        public bool IsAlternative(IProductInfo other, IMaterial device)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            // The material is looked up from the other product's document by id. The device
            // argument is never read.
            return IsAlternativeForBusCoupler(other.Document.GetObject<IMaterial>(other.Id));
        }

        /// <summary>
        /// Returns all items of the sequence which materials are approved.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source">The sequence to filter.</param>
        /// <param name="selectMaterial">The select callback which returns the materials for a given item.</param>
        /// <returns>
        /// The filtered sequence.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// source
        /// or
        /// selectMaterial
        /// </exception>
        public IEnumerable<T> Where<T>(IEnumerable<T> source, Func<T, IMaterial> selectMaterial)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (selectMaterial == null)
            {
                throw new ArgumentNullException("selectMaterial");
            }

            // With no station heads configured, nothing is approved and the sequence is empty.
            if (stationHeads.Count == 0)
            {
                yield break;
            }

            // Items are filtered lazily, so the null checks above run only once enumeration
            // starts.
            foreach (T item in source)
            {
                IMaterial material = selectMaterial(item);
                if (IsApprovedForBusCoupler(material.GetDevice() ?? material.Devices().First()))
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// A <see cref="T:System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "System = {0}: {1}", ProductFamily, string.Join(" ,", stationHeads.Values));
        }

        private bool IsApprovedForBusCoupler(IDevice device)
        {
            // A station head always approves itself. Any other device must be approved for at
            // least one of the heads.
            return stationHeads.ContainsKey(device.MaterialNumber) || device.IsApprovedForBusCoupler(stationHeads.Keys);
        }

        private bool IsAlternativeForBusCoupler(IMaterial device)
        {
            return stationHeads.ContainsKey(device.MaterialNumber) || device.IsApprovedForBusCoupler(stationHeads.Keys);
        }
    }
}
