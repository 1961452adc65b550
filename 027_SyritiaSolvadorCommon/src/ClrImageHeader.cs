/*
 * Maps a binary image header onto named fields at fixed byte offsets, so raw header bytes can be
 * marshaled into this struct, or the struct into bytes, in one step. The fields hold signatures, a
 * four-part version, type and model codes, section sizes, a value split over CTimeLow and
 * CTimeHigh, and three checksums.
 */
using System;
using System.Runtime.InteropServices;

namespace Syritia.Solvador.Common
{
    /// <summary>
    /// CLSCompliant(false) is needed because the public fields use unsigned types, which the Common
    /// Language Specification does not include.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 104)]
	[CLSCompliant(false)]
    public struct ClrImageHeader
    {
        /// <summary>
        /// Every offset is explicit, so adding or removing a field moves no other field, and each
        /// field must keep its offset to match the binary layout. Bytes 4 to 31 belong to no field.
        /// </summary>
        [FieldOffset(0)]
        public UInt32 Signature;
        [FieldOffset(32)]
        public UInt16 VersionMajor;
        [FieldOffset(34)]
        public UInt16 VersionMinor;
        [FieldOffset(36)]
        public UInt16 VersionBuild;
        [FieldOffset(38)]
        public UInt16 VersionRevision;
        [FieldOffset(40)]
        public UInt16 ProcType;
        [FieldOffset(42)]
        public UInt16 OsType;
        [FieldOffset(44)]
        public UInt16 ProgModel;
        [FieldOffset(46)]
        public UInt16 CompFlags;
        [FieldOffset(48)]
        public UInt32 MetaSize;
        [FieldOffset(52)]
        public UInt32 CodeSize;
        [FieldOffset(56)]
        public UInt32 FileSize;
        [FieldOffset(60)]
        public UInt16 SolvadorMajor;
        [FieldOffset(62)]
        public UInt16 SolvadorMinor;
        [FieldOffset(64)]
        public UInt32 CTimeLow;
        [FieldOffset(68)]
        public UInt32 CTimeHigh;
        [FieldOffset(72)]
        public UInt16 CheckSumHead;
        [FieldOffset(74)]
        public UInt16 CheckSumCode;
        [FieldOffset(76)]
        public UInt16 CheckSumData;
        /// <summary>
        /// The Unused fields hold nothing this code reads, but they keep their slots named in the
        /// layout.
        /// </summary>
        [FieldOffset(78)]
        public UInt16 Unused1;
        [FieldOffset(80)]
        public UInt32 MetaSignature;
        [FieldOffset(84)]
        public UInt32 CodeSignature;
        [FieldOffset(88)]
        public UInt32 RetainSignature;
        [FieldOffset(92)]
        public UInt32 Unused2;
        [FieldOffset(96)]
        public UInt32 RetainSize;
        [FieldOffset(100)]
        public UInt32 DataSize;
        [FieldOffset(104)]
        public UInt32 Unused3;
        [FieldOffset(108)]
        public UInt32 Unused4;
        [FieldOffset(112)]
        public UInt32 Unused5;
        [FieldOffset(116)]
        public UInt32 Unused6;
        [FieldOffset(120)]
        public UInt32 Unused7;
        [FieldOffset(124)]      
        public UInt32 Unused8;
        /// <summary>
        /// SolvadorSignature and SolvadorSignatureBigEndian are two separate 32-bit fields. Reading
        /// either is a plain field access, with no byte swapping done here.
        /// </summary>
        [FieldOffset(128)]
        public UInt32 SolvadorSignature;
        [FieldOffset(132)]
        public UInt32 SolvadorSignatureBigEndian;
    };
}
