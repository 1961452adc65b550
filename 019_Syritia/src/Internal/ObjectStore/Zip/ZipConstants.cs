/*
 * Fixed ZIP format values: record signatures, version fields, fixed record sizes and a reserved
 * entry name.
 */
namespace Syritia.Internal.ObjectStore.Zip
{
    internal static class ZipConstants
    {
        /// <summary>
        /// Signatures are a record's first four bytes read little-endian, so this one is stored as
        /// 50 4B 03 04.
        /// </summary>
        internal const int LocalFileHeaderSignature = 0x04034b50;
        internal const int CentralFileHeaderSignature = 0x02014b50;
        internal const int DigitalSignatureSignature = 0x05054b50;
        internal const int ArchiveExtraDataSignature = 0x08064B50;
        internal const int Zip64CentralDirLocatorSignature = 0x07064b50;
        internal const int Zip64CentralDirSignature = 0x06064B50;
        internal const int CentralDirectorySignature = 0x06054B50;
        internal const ushort VersionNeededToExtract = 20;
        internal const ushort VersionMadeBy = 10;
        /// <summary>
        /// Length of the end-of-central-directory record before its variable-length comment.
        /// </summary>
        internal const int SizeOfCentralDirectoryRecord = 22;
        internal const int SizeOfZip64CentralDirectoryLocator = 20;
        internal const int SizeOfZip64CentralDirectoryRecord = 56;
        internal const string ContentTypeFileName = "[Content_Types].xml";
    }
}
