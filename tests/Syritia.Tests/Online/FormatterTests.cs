/*
 * Checks the byte-level wire rules of the remoting formatters. It covers the 16-byte packet header
 * and its checksum, how a get-service reply is parsed, and how a proxy finds a method's index. It
 * also checks the round trip of each supported parameter type through both the padded
 * SyritiaRemotingFormatter and the packed SyritiaPackedRemotingFormatter, and the four-byte
 * alignment of the padded one. The round-trip theory takes its rows from Values. It sends each
 * write and read through the Write and Read helpers, which choose the formatter from one flag, so
 * every row runs in both formats. Each test builds its own streams, so no state is shared between
 * tests.
 */
namespace Syritia.Tests.Online
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using Syritia.Internal.Remoting;
    using Syritia.Internal.Remoting.Services;
    using Syritia.Online;
    using Syritia.Remoting.Services;
    using Xunit;

    /// <summary>The wire rules: packet header, parameter marshalling of both formatters, method indices.</summary>
    public class FormatterTests
    {
        [Fact]
        public void PackedHeaderIsSixteenBytesWithAOnesComplementChecksum()
        {
            // The header struct must marshal to exactly 16 bytes, because the offsets read below
            // and the checksum loop over eight 16-bit words assume that size.
            Assert.Equal(16, Marshal.SizeOf(typeof(SyritiaPacketHeader)));
            MemoryStream stream = new MemoryStream();
            SyritiaPackedRemotingFormatter.SerializeGetServiceRequest(stream, "Svc");
            byte[] bytes = stream.ToArray();
            // The request for "Svc" is the header plus a 4-byte body, and the length field read at
            // offset 6 holds only the body length, 4, without the header.
            Assert.Equal(16 + 4, bytes.Length);
            Assert.Equal(1, bytes[0]);
            Assert.Equal((short)SyritiaPacketType.GetServiceRequest, BitConverter.ToInt16(bytes, 2));
            Assert.Equal(4, BitConverter.ToInt16(bytes, 6));
            // The eight header words, the checksum field included, are summed in a 32-bit value so
            // that the carries are kept.
            uint sum = 0;
            for (int i = 0; i < 16; i += 2)
            {
                sum += BitConverter.ToUInt16(bytes, i);
            }
            // The carries are folded back in twice, because the first fold can carry again. For
            // example, 0x1FFFF folds to 0xFFFF + 1 = 0x10000, and the second fold gives 0 + 1 = 1.
            // A correct header sums to 0xFFFF: 0x2FFFD folds to 0xFFFD + 2 = 0xFFFF and stays
            // there.
            sum = (sum & 0xFFFF) + (sum >> 16);
            Assert.Equal(0xFFFFu, (sum & 0xFFFF) + (sum >> 16));

            // A reply header with a wrong checksum is refused.
            byte[] reply = new byte[16];
            reply[0] = 1;
            reply[2] = (byte)SyritiaPacketType.GetServiceConfirmation;
            // Only the version, the type and one stray byte are set, so the word sum stays far
            // below 0xFFFF. The reply must therefore be refused before its body is read. The
            // deadline is one second ahead.
            reply[14] = 0x55;
            Assert.Throws<SyritiaFatalCommunicationException>(() => SyritiaPackedRemotingFormatter.DeserializeGetServiceResponse(new MemoryStream(reply), DateTime.Now.AddSeconds(1)));
        }

        [Fact]
        public void GetServiceReplyGivesTheHandleOrZeroForAnError()
        {
            byte[] reply = new byte[16 + 4];
            reply[0] = 1;
            reply[2] = (byte)SyritiaPacketType.GetServiceConfirmation;
            // The handle is read from offset 8, so this confirmation yields 7. The checksum bytes
            // stay zero here.
            reply[8] = 7;
            Assert.Equal(7, SyritiaRemotingFormatter.DeserializeGetServiceResponse(new MemoryStream(reply), DateTime.Now.AddSeconds(1)));
            // The same buffer turned into an Error packet with a body length of 4 must yield 0,
            // not an exception.
            reply[2] = (byte)SyritiaPacketType.Error;
            reply[6] = 4;
            Assert.Equal(0, SyritiaRemotingFormatter.DeserializeGetServiceResponse(new MemoryStream(reply), DateTime.Now.AddSeconds(1)));
        }

        /// <summary>
        /// Each row is the declared type, the value and the marshal type. Strings appear under
        /// three marshal types, and the rows typed object carry their real type only at run time,
        /// including a null. The struct value gets its fields from its own Init.
        /// </summary>
        public static TheoryData<Type, object, SyritiaMarshalType> Values()
        {
            MyDummyTestStruct structure = new MyDummyTestStruct();
            structure.Init();
            return new TheoryData<Type, object, SyritiaMarshalType>
            {
                { typeof(bool), true, SyritiaMarshalType.None },
                { typeof(sbyte), (sbyte)-8, SyritiaMarshalType.None },
                { typeof(byte), (byte)8, SyritiaMarshalType.None },
                { typeof(short), (short)-16, SyritiaMarshalType.None },
                { typeof(ushort), (ushort)16, SyritiaMarshalType.None },
                { typeof(int), -32, SyritiaMarshalType.None },
                { typeof(uint), 32u, SyritiaMarshalType.None },
                { typeof(long), -64L, SyritiaMarshalType.None },
                { typeof(ulong), 64UL, SyritiaMarshalType.None },
                { typeof(float), 4.4f, SyritiaMarshalType.None },
                { typeof(double), 8.8, SyritiaMarshalType.None },
                { typeof(string), "Hallo", SyritiaMarshalType.Ansi },
                { typeof(string), "Test", SyritiaMarshalType.String },
                { typeof(string), "Grüße", SyritiaMarshalType.Unicode },
                { typeof(byte[]), new byte[] { 1, 2, 3 }, SyritiaMarshalType.None },
                { typeof(int[]), new[] { 1, -2 }, SyritiaMarshalType.None },
                { typeof(bool[]), new[] { true, false, true }, SyritiaMarshalType.None },
                { typeof(string[]), new[] { "a", "bc" }, SyritiaMarshalType.Unicode },
                { typeof(MyDummyTestEnum), MyDummyTestEnum.Zwei, SyritiaMarshalType.None },
                { typeof(MyDummyTestStruct), structure, SyritiaMarshalType.None },
                { typeof(DeviceInfoValue[]), new[] { new DeviceInfoValue { Id = 3, Value = "x" } }, SyritiaMarshalType.None },
                { typeof(object), 5u, SyritiaMarshalType.Ansi },
                { typeof(object), "text", SyritiaMarshalType.String },
                { typeof(object), null, SyritiaMarshalType.None },
                { typeof(char), 'c', SyritiaMarshalType.None },
                { typeof(object), 'c', SyritiaMarshalType.None },
                { typeof(char[]), new[] { 'a', 'b' }, SyritiaMarshalType.None },
                { typeof(StructWithStaticField), new StructWithStaticField { Value = 5 }, SyritiaMarshalType.None },
            };
        }

        /// <summary>Only the instance field is the value; the static field belongs to no value.</summary>
        public struct StructWithStaticField
        {
            /// <summary>
            /// The static field gives the round trip a way to catch any bytes written or read for a
            /// non-instance field. The trailing short and the end-of-stream check would then be out
            /// of place.
            /// </summary>
            public static StructWithStaticField Empty;
            public int Value;
        }

        /// <summary>
        /// Each value between a byte and a short, so that the padding around it is checked too.
        /// </summary>
        [Theory]
        [MemberData(nameof(Values))]
        public void ValuesRoundTripInBothFormats(Type type, object value, SyritiaMarshalType marshalType)
        {
            // Every row runs through the padded format first and then through the packed one, on a
            // fresh stream each time.
            foreach (bool padded in new[] { true, false })
            {
                MemoryStream stream = new MemoryStream();
                BinaryWriter writer = new BinaryWriter(stream);
                // A byte is written before the value and a short after it. Wrong padding or a
                // wrong value length therefore shows up as a misread short or as leftover bytes.
                Write(padded, typeof(byte), (byte)1, SyritiaMarshalType.None, writer);
                Write(padded, type, value, marshalType, writer);
                Write(padded, typeof(short), (short)7, SyritiaMarshalType.None, writer);
                writer.Flush();

                // The read side starts on a new stream over a copy of the written bytes, so it
                // cannot depend on the writer's position.
                BinaryReader reader = new BinaryReader(new MemoryStream(stream.ToArray()));
                Assert.Equal((byte)1, Read(padded, typeof(byte), SyritiaMarshalType.None, reader));
                object read = Read(padded, type, marshalType, reader);
                // The DeviceInfoValue array is checked through the Value of its first element, not
                // by comparing the arrays as a whole.
                if (value is DeviceInfoValue[])
                {
                    Assert.Equal("x", ((DeviceInfoValue[])read)[0].Value);
                }
                else
                {
                    Assert.Equal(value, read);
                }
                Assert.Equal((short)7, Read(padded, typeof(short), SyritiaMarshalType.None, reader));
                // The reader must end exactly at the end of the stream, so every written byte,
                // padding included, was consumed.
                Assert.Equal(reader.BaseStream.Length, reader.BaseStream.Position);
            }
        }

        [Fact]
        public void PaddedFormatAlignsFourByteValues()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            SyritiaRemotingFormatter.SerializeValue(typeof(byte), (byte)1, SyritiaMarshalType.None, writer);
            SyritiaRemotingFormatter.SerializeValue(typeof(int), 2, SyritiaMarshalType.None, writer);
            writer.Flush();
            // Padded layout traced: the byte 1 is followed by three zero bytes so that the int
            // starts at offset 4, and the int 2 follows in little-endian order. That gives
            // 1,0,0,0,2,0,0,0.
            Assert.Equal(new byte[] { 1, 0, 0, 0, 2, 0, 0, 0 }, stream.ToArray());
        }

        [Fact]
        public void MethodIndicesComeFromTheAttributeOrThePosition()
        {
            // The three expected indices cover a method index that comes from an attribute and one
            // that comes from the method's position in its interface.
            Assert.Equal(4, SyritiaRemotingProxy.GetMethodIndex(typeof(IDataAccessService3).GetMethod("ReadValues")));
            Assert.Equal(2, SyritiaRemotingProxy.GetMethodIndex(typeof(IDebugService2).GetMethod("SetBreakpoint")));
            Assert.Equal(5, SyritiaRemotingProxy.GetMethodIndex(typeof(ISimpleFileAccessService2).GetMethod("Delete")));
        }

        /// <summary>
        /// Chooses the padded formatter when padded is true and the packed one otherwise. Read must
        /// be called with the same flag to pair with it.
        /// </summary>
        private static void Write(bool padded, Type type, object value, SyritiaMarshalType marshalType, BinaryWriter writer)
        {
            if (padded)
            {
                SyritiaRemotingFormatter.SerializeValue(type, value, marshalType, writer);
            }
            else
            {
                SyritiaPackedRemotingFormatter.SerializeValue(type, value, marshalType, writer);
            }
        }

        /// <summary>
        /// The reading counterpart of Write. It uses the same flag to choose the formatter that
        /// matches the bytes.
        /// </summary>
        private static object Read(bool padded, Type type, SyritiaMarshalType marshalType, BinaryReader reader)
        {
            return padded
                ? SyritiaRemotingFormatter.DeSerializeValue(type, marshalType, reader)
                : SyritiaPackedRemotingFormatter.DeSerializeValue(type, marshalType, reader);
        }
    }
}
