/*
 * Describes a fixed binary header record as a struct whose fields each sit at a stated byte
 * offset, so raw header bytes can be mapped directly onto named 16-bit and 32-bit values through
 * interop marshalling. The layout runs as a signature, a gap, version and platform words, section
 * sizes, checksums, further signatures and sizes, reserved words, and two closing signatures.
 */
using System;
using System.Runtime.InteropServices;

namespace Syritia.MPOnline
{
    /// <summary>
    /// Explicit layout fixes every field at its offset regardless of declaration order; bytes 4
    /// through 31 have no field, so nothing is read from them.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 104)]
    public struct ClrImageHeader
    {
        /// <summary>
        /// Multi-byte fields take the host machine's byte order when bytes are mapped onto the
        /// struct.
        /// </summary>
        [FieldOffset(0)]
        public uint Signature;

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
        public uint MetaSize;

        [FieldOffset(52)]
        public uint CodeSize;

        [FieldOffset(56)]
        public uint FileSize;

        [FieldOffset(60)]
        public UInt16 SolvadorMajor;

        [FieldOffset(62)]
        public UInt16 SolvadorMinor;

        [FieldOffset(64)]
        public uint CTimeLow;

        [FieldOffset(68)]
        public uint CTimeHigh;

        [FieldOffset(72)]
        public UInt16 CheckSumHead;

        [FieldOffset(74)]
        public UInt16 CheckSumCode;

        [FieldOffset(76)]
        public UInt16 CheckSumData;

        [FieldOffset(78)]
        public UInt16 Unused1;

        [FieldOffset(80)]
        public uint MetaSignature;

        [FieldOffset(84)]
        public uint CodeSignature;

        [FieldOffset(88)]
        public uint RetainSignature;

        [FieldOffset(92)]
        public uint Unused2;

        [FieldOffset(96)]
        public uint RetainSize;

        [FieldOffset(100)]
        public uint DataSize;

        [FieldOffset(104)]
        public uint Unused3;

        [FieldOffset(108)]
        public uint Unused4;

        [FieldOffset(112)]
        public uint Unused5;

        [FieldOffset(116)]
        public uint Unused6;

        [FieldOffset(120)]
        public uint Unused7;

        [FieldOffset(124)]
        public uint Unused8;

        [FieldOffset(128)]
        public uint SolvadorSignature;

        [FieldOffset(132)]
        public uint SolvadorSignatureBigEndian;
    }
}
