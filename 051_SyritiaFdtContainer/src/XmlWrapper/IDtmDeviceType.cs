/*
 * Read/write-access contract for a DTM device type. Read-only groups such as languages, bus
 * categories, icons, bitmaps, documents, classification ids, data set formats and variants sit
 * beside settable values such as the selected variant and the identifiers.
 */
using System;
using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDtmDeviceType
    /// description: Provides necessary IDtmDeviceType Element.
    public interface IDtmDeviceType : IAbstractBaseReadWriteAccessElement, IAbstractBaseElement, System.ICloneable
    {
        IVersionInformation VersionInformation { get; set;}

        ISupportedLanguages SupportedLanguages { get; }

        IBusCategories BusCategories { get; }

        /// <summary>
        /// Icons and bitmaps are exposed as plain lists, while documents and variants use wrapper
        /// elements.
        /// </summary>
        IList<IDeviceIcon> DeviceIcons { get; }

        IList<IDeviceBitmap> DeviceBitmaps { get; }

        IDtmDocuments DtmDocuments { get; }

        IClassificationIds ClassificationIds { get; }

        IDataSetFormats DataSetFormats { get; }

        IDeviceTypeVariants DeviceTypeVariants { get; }

        /// <summary>
        /// Only the selected variant is settable; the collection of variants at DeviceTypeVariants
        /// is get-only.
        /// </summary>
        IDeviceTypeVariant DeviceTypeVariant { get; set;}

        Uri DeviceTypeInformationPath { get; set;}

        ClassificationId? ClassificationId { get; set; }

        DeviceTypeVariantEntry DeviceTypeVariantEntry { get; set;}

        string SubDeviceType { get; set; }

        string DeviceTypeInformation { get; set;}

        /// <summary>
        /// These ids are nullable, so null can mark an identifier that is not set, distinct from
        /// zero.
        /// </summary>
        Guid? DtmDevTypeId { get; set; }

        uint? ManufacturerId { get; set;}

        uint? DeviceTypeId { get; set; }

        uint? DtmDevTypeIdVersion { get; set;}
    }
}
