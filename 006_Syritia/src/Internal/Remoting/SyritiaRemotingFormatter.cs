/*
 * Converts remoting method calls into a binary request packet and turns the server's reply packets
 * back into a ReturnMessage; it also runs the smaller exchange that looks up a service handle by
 * name. A call goes from SerializeMessage through SerializeParameters to SerializeValue for each
 * in-argument, and then WriteHeader writes a header that precedes the parameter bytes. Replies go
 * through DeserializeMessage, which gathers one or more packet payloads in a MemoryStream and
 * reads the by-ref arguments and the return value back with DeSerializeValue. SerializeValue and
 * DeSerializeValue must stay mirror images: both keep every value at an even offset, and both use
 * one 2-byte gap to bring 32- and 64-bit scalars and arrays to a 4-byte boundary. Values typed
 * object carry a 16-bit tag, built from GetCorElementType and read back through GetSystemType.
 * WriteHeader and ReadHeader share the packet header layout, and the version constant is checked
 * against every reply header other than a keepalive.
 */
namespace Syritia.Internal.Remoting
{
    using System;
    using System.IO;
    using System.Reflection;
    using Syritia.Online;
    using Syritia.Components;

    using RemMsg = System.Runtime.Remoting.Messaging;
    using System.Globalization;
    using System.Text;
    using System.Threading;
    using Syritia.Remoting;

    /// <summary>
    /// The Syritia Communication Protocol Formatter.
    /// </summary>
    internal static class SyritiaRemotingFormatter
    {
        /// <summary>
        /// The Version of this Formatter.
        /// </summary>
        private const int version = 1;

        #region Serialize
        /// <summary>
        /// Builds one InvokeRequest packet on the stream. The in-arguments are first serialized
        /// into a separate MemoryStream, so their total size is known before the header, which
        /// carries it in DataLength, is written. The message's Properties must hold a
        /// SyritiaMarshalType[] under "SyritiaInMarshalling" and a boxed short under
        /// "SyritiaMethodIndex"; the unboxing cast for MethodHandle throws InvalidCastException for
        /// any other boxed type.
        /// </summary>
        public static void SerializeMessage(int ServiceHandle, RemMsg.IMessage message, Stream stream)
        {

            // The as-cast gives null for a message that is not a method call, and the next member
            // access then throws NullReferenceException.
            RemMsg.IMethodCallMessage callMessage = message as RemMsg.IMethodCallMessage;

            // parameter types und werte
            Type[] types = (Type[])callMessage.MethodSignature;
            object[] inArgs = callMessage.InArgs;
            MethodBase method = callMessage.MethodBase;
            ParameterInfo[] parameters = method.GetParameters();

            // SerializeParameters indexes the returned types, inArgs and the in-marshalling array
            // with the same index. The returned array therefore needs at least inArgs.Length
            // entries, in the same order as the in-arguments.
            types = SyritiaPackedRemotingFormatter.InArgTypes(types, parameters, inArgs.Length);

            MemoryStream parametersStream = SerializeParameters(types, inArgs, (SyritiaMarshalType[])message.Properties["SyritiaInMarshalling"]);

            SyritiaPacketHeader packetHeader = new SyritiaPacketHeader();
            BinaryWriter binaryWriter = new BinaryWriter(stream);

            // This is the constant 1 that both reply readers require in the headers they receive.
            packetHeader.Version = version;
            packetHeader.PacketType = SyritiaPacketType.InvokeRequest;
            // parametersStream is not rewound, so Position equals the number of parameter bytes
            // written; the cast to short keeps the low 16 bits of that count.
            packetHeader.DataLength = (short)parametersStream.Position;
            packetHeader.ServiceHandle = (short)ServiceHandle;
            packetHeader.MethodHandle =  (short)message.Properties["SyritiaMethodIndex"];
            WriteHeader(packetHeader, binaryWriter);
            // GetBuffer exposes the whole internal buffer, which starts at 1024 bytes and can be
            // larger than the data, so only the first Position bytes are sent.
            binaryWriter.Write(parametersStream.GetBuffer(), 0, (int)parametersStream.Position);

            // The BinaryWriter is flushed but not disposed, which leaves the caller's stream open.
            binaryWriter.Flush();
        }

        /// <summary>
        /// Writes each in-argument, in order, into a fresh MemoryStream that starts at offset 0, so
        /// SerializeValue's 4-byte alignment is relative to the start of the parameter block, not
        /// to the packet. The stream is returned without rewinding, with Position at the end, and
        /// the caller then owns it. If serialization fails, the stream is disposed before the
        /// exception is rethrown.
        /// </summary>
        private static MemoryStream SerializeParameters(Type[] types, object[] inArgs, SyritiaMarshalType[] marshalTypes)
        {
            MemoryStream memoryStream = null;
            BinaryWriter writer = null;
            try
            {
                memoryStream = new MemoryStream(1024);
                writer = new BinaryWriter(memoryStream);
                for (int i = 0; i < inArgs.Length; i++ )
                {
                    // marshalTypes needs an entry for every in-argument, since it is indexed in
                    // step with types and inArgs.
                    SerializeValue(types[i], inArgs[i], marshalTypes[i], writer);
                }
                writer.Flush();
            }
            catch (Exception)
            {
                if (memoryStream != null)
                {
                    memoryStream.Dispose();
                }
                throw;
            }
            return memoryStream;
        }

        /// <summary>
        /// Writes one value in the little-endian layout that DeSerializeValue reads back, choosing
        /// the encoding from the declared type in branch order: exact scalar types, string, byte[],
        /// bool[], other arrays, enums, structs, then object. Every branch leaves the position even
        /// if it started even, which is why one 2-byte zero is enough to reach a 4-byte boundary.
        /// 64-bit values get no stronger alignment than 4. Any other reference type throws
        /// GeneralSyritiaException.
        /// </summary>
        public static void SerializeValue(Type type, object obj, SyritiaMarshalType marshalType, BinaryWriter bw)
        {

            if (type == typeof(bool))
            {
                bool val = (bool)obj;
                // true is sent as -1 (0xFFFF) and false as 0, both in two bytes; DeSerializeValue
                // treats any nonzero value as true.
                short invertedval = (short)(val ? -1 : 0);
                bw.Write(invertedval);
            }
            else if (type == typeof(sbyte))
            {
                // Single-byte values are widened to two bytes to keep the position even. sbyte is
                // sign-extended, so -1 becomes 0xFFFF, while byte is zero-extended, so 200 becomes
                // 0x00C8.
                bw.Write((short)((sbyte)obj));
            }
            else if (type == typeof(byte))
            {
                bw.Write((ushort)((byte)obj));
            }
            else if (type == typeof(short))
            {
                bw.Write((short)obj);
            }
            else if (type == typeof(ushort))
            {
                bw.Write((ushort)obj);
            }
            else if (type == typeof(char))
            {
                bw.Write((ushort)((char)obj));
            }
            else if (type == typeof(int))
            {
                // Positions stay even, so a remainder modulo 4 can only be 2, and one 2-byte zero
                // fixes it: after a short at offset 0, the gap fills 2..3 and the int is written
                // at 4..7.
                if ((bw.BaseStream.Position & 3) != 0)
                    bw.Write(((short)0));

                bw.Write((int)obj);
            }
            else if (type == typeof(uint))
            {
                if ((bw.BaseStream.Position & 3) != 0)
                    bw.Write(((short)0));

                bw.Write((uint)obj);
            }
            else if (type == typeof(long))
            {
                // An 8-byte value is aligned only to 4: after a short at offset 0, the long
                // occupies 4..11.
                if ((bw.BaseStream.Position & 3) != 0)
                    bw.Write(((short)0));
                bw.Write((long)obj);
            }
            else if (type == typeof(ulong))
            {
                if ((bw.BaseStream.Position & 3) != 0)
                    bw.Write(((short)0));
                bw.Write((ulong)obj);
            }
            else if (type == typeof(float))
            {
                if ((bw.BaseStream.Position & 3) != 0)
                    bw.Write(((short)0));
                bw.Write((float)obj);
            }
            else if (type == typeof(double))
            {
                if ((bw.BaseStream.Position & 3) != 0)
                    bw.Write(((short)0));
                bw.Write((double)obj);
            }
            else if (type == typeof(string))
            {
                // A null string is sent as an empty one, so the receiver gets "" rather than null.
                string str = string.Empty;

                if (obj != null)
                    str = (string)obj;

                byte[] str_bytes = null;
                // add_length is the terminator size: one zero byte for ANSI and UTF-8, two zero
                // bytes for UTF-16.
                int add_length = 1;

                switch (marshalType)
                {
                    // String ANSI konvertieren
                    case SyritiaMarshalType.AnsiString:
                        // Encoding.Default is the platform's default encoding, so how non-ASCII
                        // characters come out depends on the machine.
                        str_bytes = Encoding.Default.GetBytes(str);
                        break;

                    // String UTF-8 konvertieren
                    case SyritiaMarshalType.Utf8String:
                        str_bytes = Encoding.UTF8.GetBytes(str);
                        break;

                    // no converting needed
                    case SyritiaMarshalType.Utf16String:
                    // no marshaltype
                    default:
                        // UTF-16 little-endian is used for Utf16String and for every other marshal
                        // type, including None.
                        str_bytes = Encoding.Unicode.GetBytes(str);
                        add_length = 2;
                        break;
                }

                // The 16-bit length counts the encoded bytes plus the terminator. For "abc" in
                // UTF-8 it is 4, and the block is 0x0004 followed by 'a', 'b', 'c', 0, six bytes
                // in all.
                bw.Write(((ushort)(str_bytes.Length + add_length)));
                bw.Write(str_bytes);

                for (int i = 0; i != add_length; i++)
                    bw.Write(((byte)0));

                // Pads an odd byte count back to an even position. "ab" in ANSI is 2+1 = 3 bytes
                // after the length, so one extra zero is written and the block takes 6 bytes;
                // DeSerializeValue skips that byte through its final odd-position check.
                if (((str_bytes.Length + add_length) & 1) == 1)
                    bw.Write(((byte)0));
            }
            else if (type == typeof(byte[]))
            {
                // Unlike the general array branches below, this branch does not turn a null byte[]
                // into an empty array, so obj must be non-null here. The layout is a
                // 4-byte-aligned Int32 element count, the raw bytes, and one pad byte when the
                // count is odd.
                if ((bw.BaseStream.Position & 3) != 0)
                    bw.Write(((short)0));

                bw.Write(((byte[])obj).Length);
                byte[] sa = (byte[])obj;
                bw.Write((byte[])obj);

                if ((sa.Length & 1) == 1)
                    bw.Write(((byte)0));

            }
            else if (type == typeof(bool[]))
            {
                // Arrays of bool use one byte per element, 0xFF or 0, while a lone bool takes two
                // bytes. The count is an Int32, and an odd count gets one pad byte.
                if ((bw.BaseStream.Position & 3) != 0)
                    bw.Write(((short)0));

                bw.Write(((bool[])obj).Length);
                foreach (bool b in (bool[])obj)
                {
                    byte val = (byte)(b ? 0xff : 0);
                    bw.Write(val);
                }

                if ((((bool[])obj).Length & 1) == 1)
                    bw.Write(((byte)0));
            }
            else if (type.IsArray && type.GetElementType().IsPrimitive)
            {
                

                // A null array is sent as count 0, and DeSerializeValue turns a count of 0 into
                // null. Null therefore comes back as null, but an empty array also arrives as
                // null.
                if (obj == null)
                {
                    obj = Array.CreateInstance(type.GetElementType(), 0);
                }

                if ((bw.BaseStream.Position & 3) != 0)
                {
                    bw.Write(((short)0));
                }

                int length = ((Array)obj).Length;
                // Buffer.ByteLength gives the total payload in bytes, such as 12 for an int[3],
                // while length is the element count that goes on the wire.
                int byteLength = Buffer.ByteLength((Array)obj);
                

                bw.Write(length);

                byte[] arrayBytes = new byte[byteLength];

                // BlockCopy copies the elements in the machine's memory byte order, which matches
                // BinaryWriter's little-endian output on little-endian hosts.
                Buffer.BlockCopy((Array)obj, 0, arrayBytes, 0, byteLength);

                bw.Write(arrayBytes);

                // Only byte-sized element types can give an odd byte length, such as an sbyte[3],
                // which gets one pad byte.
                if ((arrayBytes.Length & 1) == 1)
                    bw.Write(((byte)0));
            }
            else if (type.IsArray)
            {
                

                // Element-by-element path for arrays of strings, structs, enums, objects and
                // nested arrays. Each element is written with the element type and the array's own
                // marshal type, so every string in a string[] uses the same encoding.
                if (obj == null)
                {
                    obj = Array.CreateInstance(type.GetElementType(), 0);
                }

                if ((bw.BaseStream.Position & 3) != 0)
                {
                    bw.Write(((short)0));
                }

                int length = ((Array)obj).Length;
                bw.Write(length);

                foreach (object elem in (Array)obj)
                {
                    SerializeValue(type.GetElementType(), elem, marshalType, bw);
                }
            }
            else if (type.IsEnum)
            {
                // An enum is written as its underlying integer type, and the marshal type is
                // dropped because it only matters for strings.
                SerializeValue(Enum.GetUnderlyingType(type), obj, SyritiaMarshalType.None, bw);
            }
            else if (type.IsValueType)
            {
                // A struct is flattened into its public instance fields, in the order GetFields
                // returns them, and each field uses the marshal type from its own attributes.
                // Non-public fields are not sent, and DeSerializeValue reads the fields back in
                // the same order.
                FieldInfo[] fieldInfos = type.GetFields(BindingFlags.Public | BindingFlags.Instance);

                for (int i = 0; i < fieldInfos.Length; i++)
                {
                    FieldInfo fieldInfo = fieldInfos[i];
                    SyritiaMarshalType fieldMarshalType = SyritiaRemotingProxy.GetMarshalType(fieldInfo.GetCustomAttributes(false));

                    SerializeValue(fieldInfo.FieldType, fieldInfo.GetValue(obj), fieldMarshalType, bw);
                }
            }
            else if (type == typeof(object))
            {
                // A value declared as object is preceded by a 16-bit tag so the receiver can
                // choose how to read it; the tag's high byte is the GetCorElementType code of the
                // runtime type.
                if (obj == null)
                {
                    // null sends only the Void tag with no payload, which DeSerializeObjectValue
                    // turns back into null.
                    bw.Write((short)(GetCorElementType(typeof(void)) << 8));
                }
                else
                {
                    Type objtype = obj.GetType();
                    // For arrays the low byte holds the element code, and otherwise it holds the
                    // scalar byte size. A boxed int gives I4 high and 4 low, an int[] gives Array
                    // high and I4 low, and a string gives String high and 0 low.
                    Int16 marshal = (Int16)(GetCorElementType(objtype) << 8);
                    if (marshal == (Int16)CorElementType.Array << 8)
                        marshal |= GetCorElementType(objtype.GetElementType());
                    else
                        marshal |= GetLegthOfType(objtype);

                    bw.Write(marshal);

                    // The payload is written by the runtime type rather than by object, so it has
                    // the same layout as a statically typed value.
                    SerializeValue(objtype,obj, marshalType, bw);
                }
            }
            else
            {
                // Reached for any reference type other than string, arrays and object, such as a
                // class instance.
                throw new GeneralSyritiaException("Data type not supported yet.");
            }
        }

        /// <summary>
        /// Gives the on-wire size of a scalar for the low byte of an object tag. All one- and
        /// two-byte types, including bool, give 2 because SerializeValue widens them to two bytes;
        /// the wider types give 4 or 8; strings, arrays and unmapped types give 0.
        /// DeSerializeObjectValue does not read this byte back for scalars.
        /// </summary>
        private static Int16 GetLegthOfType(Type tp)
        {
            switch ((CorElementType)GetCorElementType(tp))
            {
                case CorElementType.I1:
                case CorElementType.Char:
                case CorElementType.U1:
                case CorElementType.I2:
                case CorElementType.U2:
                case CorElementType.Boolean:
                    return 2;

                case CorElementType.I4:
                case CorElementType.U4:
                case CorElementType.R4:
                    return 4;

                case CorElementType.I8:
                case CorElementType.U8:
                case CorElementType.R8:
                    return 8;
            }
            return 0;
        }

        #endregion

        #region Deserialize
        /// <summary>
        /// Reads reply packets until a complete answer has arrived or the absolute timeout has
        /// passed, appending each packet's payload to one MemoryStream, and then decodes that
        /// buffer into a ReturnMessage. A timeout or a server error comes back as a ReturnMessage
        /// carrying an exception, while a version mismatch or an extended block too large for its
        /// packet throws directly. The method is unsafe only so that it can use sizeof on the
        /// header struct.
        /// </summary>
        public unsafe static RemMsg.IMessage DeserializeMessage(Stream stream, RemMsg.IMethodCallMessage message, DateTime timeout)
        { 
            SyritiaPacketHeader  packetHeader = new SyritiaPacketHeader();
            // ReadHeader consumes 16 bytes of this buffer: two single bytes and seven Int16
            // fields.
            int headerSize = sizeof(SyritiaPacketHeader);
            ExtendedBlockHeader extendedBlockHeader = new ExtendedBlockHeader();
            // An extended block is 8 bytes: Int16 AdditionalArrayLength, Int16 Padding and Int32
            // DividedArrayLengthPos. These bytes count toward the packet's DataLength.
            int extendBlockHeaderSize = 8;
            byte[] dataBuffer = new byte[headerSize];
            // receivedBytes counts the bytes of the current phase (header, extended block or
            // payload) and is reset at each phase change, because every phase reads into
            // dataBuffer from offset 0.
            int receivedBytes = 0;
            int dataLength = 0;
            bool dataReceived = false;
            bool headerReceived = false;
            bool extendedHeaderReceived = false;
            bool errorReceived = false;
            bool awaitResponse = false;
            int missingByteCounter = 0;
            MemoryStream memoryStream = null;

            RemMsg.ReturnMessage returnMessage = null;

            // memoryStream collects, in order, the payloads of all packets of one reply. It is
            // disposed when the method returns, after the result has been decoded from it.
            using (memoryStream = new MemoryStream())
            
            {
                do
                {
                    bool alive = false;
                    // Lesen des Headers
                    if (!headerReceived)
                    {
                        // Read can return fewer bytes than requested, or none, so a partial header
                        // is kept and completed on later iterations.
                        int rcvBytes = stream.Read(dataBuffer, receivedBytes, headerSize - receivedBytes);
                        
                        if(rcvBytes > 0)
                        { 
                            receivedBytes += rcvBytes; 
                            missingByteCounter = 0;
                        }

                        if (headerSize == receivedBytes)
                        {

                            using (MemoryStream headerStream = new MemoryStream(dataBuffer))
                            {
                                BinaryReader binaryReader = new BinaryReader(headerStream);

                                ReadHeader(ref packetHeader, binaryReader);

                                // Flag bit 1 (value 2) marks an 8-byte extended block at the start
                                // of this packet's payload.
                                if ((packetHeader.Flags & 2) == 2)
                                {
                                    extendedHeaderReceived = true;
                                }

                                // A keepalive header is dropped by restarting the header read, and
                                // its version is not checked.
                                if (packetHeader.PacketType == SyritiaPacketType.IAmAlive)
                                {
                                    receivedBytes = 0;

                                }
                                else
                                {
                                    // Every other header must carry version 1, and a mismatch
                                    // throws straight out of the method instead of becoming a
                                    // ReturnMessage.
                                    if (version != packetHeader.Version)
                                    {
                                        throw new SyritiaFatalCommunicationException("Invalid communication protocol version of the server: " +
                                                                                 packetHeader.Version.ToString(CultureInfo.CurrentCulture));
                                    }

                                    // For these types, and for InvokeRequest below, headerReceived
                                    // stays false, so no payload is read for them.
                                    if (packetHeader.PacketType == SyritiaPacketType.Unknown || packetHeader.PacketType == SyritiaPacketType.GetServiceConfirmation)
                                    {
                                        awaitResponse = true;
                                    }


                                    if (packetHeader.PacketType == SyritiaPacketType.InvokeRequest)
                                    {
                                        awaitResponse = true;
                                    }
                                    else if (packetHeader.PacketType == SyritiaPacketType.InvokeConfirmation || packetHeader.PacketType == SyritiaPacketType.Error)
                                    {
                                        // On the first Error packet the collected data is rewound
                                        // to offset 0, so the error payload overwrites anything
                                        // collected earlier and is decoded from the start.
                                        if (packetHeader.PacketType == SyritiaPacketType.Error && !errorReceived)
                                        {
                                            memoryStream.Position = 0;
                                            errorReceived = true;
                                        }

                                        headerReceived = true;
                                        // DataLength includes the extended block when one is
                                        // present, hence the check that it can hold at least those
                                        // 8 bytes.
                                        dataLength = packetHeader.DataLength;

                                        // Wenn der extended Block mit dem ersten Paket gekommemn ist, müssen dafür Bytes eingeplax
                                        if (extendedHeaderReceived && dataLength < extendBlockHeaderSize)
                                        {
                                            throw new SyritiaFatalCommunicationException("Invalid data.");
                                        }

                                        if (dataLength > 0)
                                        {
                                            // With a DataLength of 0 the header-sized buffer is
                                            // kept, and the payload phase completes at once with
                                            // nothing appended.
                                            dataBuffer = new byte[dataLength];
                                        }
                                        receivedBytes = 0;
                                    }
                                }

                            }
                        }
                    }
                    // Lesen des ExtendedBlocks
                    if (headerReceived)
                    {
                        if (extendedHeaderReceived)
                        {
                            // The extended block is read into the start of the payload buffer, and
                            // the payload read that follows overwrites those bytes from offset 0.
                            int rcvBytes = stream.Read(dataBuffer, receivedBytes, extendBlockHeaderSize - receivedBytes);

                            if (rcvBytes > 0)
                            {
                                receivedBytes += rcvBytes;
                                missingByteCounter = 0;
                            }

                            if (extendBlockHeaderSize == receivedBytes)
                            {
                                using (MemoryStream headerStream = new MemoryStream(dataBuffer))
                                {
                                    BinaryReader binaryReader = new BinaryReader(headerStream);

                                    extendedBlockHeader.AdditionalArrayLength = binaryReader.ReadInt16();
                                    extendedBlockHeader.Padding = binaryReader.ReadInt16();
                                    extendedBlockHeader.DividedArrayLengthPos = binaryReader.ReadInt32();

                                    // Von Kopfknoten abziehen und auf den Datenanfang positionieren

                                    // vorschub einstellen
                                    extendedHeaderReceived = false;
                                    // What remains of DataLength after the 8-byte block is the
                                    // payload proper.
                                    dataLength = dataLength - extendBlockHeaderSize;

                                    receivedBytes = 0;

                                    // A positive AdditionalArrayLength is added to the Int32
                                    // already stored in memoryStream at DividedArrayLengthPos, so
                                    // a count of 100 at offset 12 with an AdditionalArrayLength of
                                    // 50 becomes 150 at offset 12. The write position is then
                                    // restored, so this packet's payload still appends where it
                                    // left off.
                                    if (extendedBlockHeader.AdditionalArrayLength > 0)
                                    {
                                        // stream offset merken
                                        long memoryStreamOffset = memoryStream.Position;
                                        

                                        // vorschub schreiben
                                        memoryStream.Position = extendedBlockHeader.DividedArrayLengthPos;
                                        BinaryReader bin = new BinaryReader(memoryStream);
                                        int val = bin.ReadInt32();
                                        val = val + extendedBlockHeader.AdditionalArrayLength;
                                        memoryStream.Position = extendedBlockHeader.DividedArrayLengthPos;
                                        BinaryWriter bw = new BinaryWriter(memoryStream);
                                        bw.Write(val);

                                        // wieder zurückspulen
                                        memoryStream.Position = memoryStreamOffset;
                                    }
                                    
                                }
                            }
                        }
                        // HeaderPacket vollständig empfangen
                        if (!extendedHeaderReceived)
                        {

                            // This is true when the remaining payload length is 0, for example in
                            // a packet that carries only an extended block.
                            if (receivedBytes == dataLength)
                            {
                                dataReceived = true;
                            }
                            else if (!dataReceived)
                            {
                                int rcvBytes = stream.Read(dataBuffer, receivedBytes, dataLength - receivedBytes);
                                
                                if(rcvBytes > 0)
                                { 
                                    receivedBytes += rcvBytes;
                                    missingByteCounter = 0;
                                }

                                if (receivedBytes == dataLength)
                                {
                                    dataReceived = true;

                                    if (receivedBytes > 0)
                                    {
                                        // The payload is appended only once it is complete, at the
                                        // stream's current position, which is the end unless an
                                        // Error packet rewound it.
                                        memoryStream.Write(dataBuffer, 0, receivedBytes);
                                        receivedBytes = 0;
                                    }
                                }
                            }
                        }

                    }

                    // wenn nicht alle Pakete erhalten wurden garnichts machen, sonst ReturnTyp füllen
                    if (dataReceived && (packetHeader.Flags & 1) == 1)
                    {
                        // Flag bit 0 means another packet follows. The state returns to the header
                        // phase, the payload already appended stays in memoryStream, and alive
                        // skips the sleep so the next header is read at once.
                        dataReceived = false;
                        headerReceived = false;
                        alive = true;
                    }

                    if (!alive && !dataReceived)
                    {
                        // Waits 10 ms between polls while the reply is incomplete, so the loop
                        // does not spin on a stream that returns no data.
                        Thread.Sleep(10);
                    }

                    missingByteCounter++;

                    if (awaitResponse)
                    {

                        // A completed packet of a type that set awaitResponse does not end the
                        // loop; the whole receive state is reset and reading continues.
                        if (dataReceived)
                        {
                            receivedBytes = 0;
                            dataLength = 0;
                            missingByteCounter = 0;
                            dataReceived = false;
                            headerReceived = false;
                            extendedHeaderReceived = false;
                            awaitResponse = false;
                        }
                    }

                } while (DateTime.Now < timeout && !dataReceived);

                returnMessage = null;
                
                // Decoding starts at offset 0 of the gathered payload, so DeSerializeValue's
                // alignment is relative to the payload start, as it is on the sending side in
                // SerializeParameters.
                memoryStream.Position = 0;

                BinaryReader reader = new BinaryReader(memoryStream);
                
                if (dataReceived && !errorReceived)
                {
                    // This Args array is passed to the ReturnMessage as its out-arguments, and
                    // entries that are not by-ref keep the values that were passed in.
                    object[] returnResults = message.Args;
                    object returnObj = null;

                    if (packetHeader.PacketType == SyritiaPacketType.InvokeConfirmation)
                    {
                        Type[] types = (Type[])message.MethodSignature;
                        SyritiaMarshalType[] marshalTypes = (SyritiaMarshalType[])message.Properties["SyritiaOutMarshalling"];
                        // outCounter walks the out-marshalling array, first with one entry per
                        // by-ref parameter in parameter order, then with one entry for the return
                        // value. For int F(int a, ref string b, out short c), the payload holds b,
                        // then c, then the return value, decoded with entries 0, 1 and 2.
                        int outCounter = 0;
                        // alle Referenzen

                        for (int i = 0; i < returnResults.Length; i++)
                        {
                            if (types[i].IsByRef)
                            {
                                // GetElementType turns the by-ref type, such as String&, into the
                                // type that is actually decoded.
                                returnResults[i] = DeSerializeValue(((Type[])message.MethodSignature)[i].GetElementType(), marshalTypes[outCounter], reader);
                                outCounter++;
                            }
                        }
                        // returnwert

                        if (((MethodInfo)message.MethodBase).ReturnType != typeof(void))
                        {
                            returnObj = DeSerializeValue(((MethodInfo)message.MethodBase).ReturnType, marshalTypes[outCounter], reader);
                        }
                    }
                    returnMessage = new RemMsg.ReturnMessage(returnObj, returnResults, returnResults.Length, null, message);
                }
                else if (errorReceived)
                {

                    // This branch runs whenever an Error header was seen, even if its payload was
                    // not complete before the timeout. The payload starts with a UInt32 result
                    // code, optionally followed by an ANSI message and then an object[]. String
                    // elements in that array decode as UTF-8, because DeSerializeObjectValue
                    // passes the array's marshal type on to tagged String values.
                    object[] additionalParams = null;
                    UInt32 resultCode = 0;

                    resultCode = reader.ReadUInt32();
                    // Each optional part is read only if bytes remain in the buffer.
                    if (reader.BaseStream.Length > reader.BaseStream.Position)
                    {
                        string msg = (string)DeSerializeValue(typeof(string), SyritiaMarshalType.AnsiString, reader);
                        
                        if (reader.BaseStream.Length > reader.BaseStream.Position)
                        {
                            additionalParams = (object[])DeSerializeValue(typeof(object[]), SyritiaMarshalType.Utf8String, reader);
                            returnMessage = new RemMsg.ReturnMessage(new SyritiaServerCommunicationException(resultCode, msg, additionalParams), message);
                        }
                        else
                        {

                            returnMessage = new RemMsg.ReturnMessage(new SyritiaServerCommunicationException(resultCode, msg), message);
                        }
                    }
                    else
                    {
                        returnMessage = new RemMsg.ReturnMessage(new SyritiaServerCommunicationException(resultCode, "error from server"), message);
                    }
                    

                }
                else
                {
                    // Neither a complete reply nor an error header arrived before the timeout; the
                    // exception is returned inside the message, not thrown.
                    returnMessage = new RemMsg.ReturnMessage(new SyritiaFatalCommunicationException("Timeout - no response from server."), message);
                }

                return returnMessage;

            }
        }
       

        /// <summary>
        /// Reads one value written by SerializeValue, using the same branch order and alignment
        /// rule: before 32- and 64-bit scalars and arrays, a 2-byte gap is skipped when the
        /// position is not a multiple of 4. After any value, one byte is skipped if the position is
        /// odd, which consumes the pad byte after odd-length strings and byte arrays. Positions are
        /// measured in br's BaseStream, so the reader must start at the first payload byte.
        /// </summary>
        public static object DeSerializeValue(Type type, SyritiaMarshalType marshalType, BinaryReader br)
        {
            Object value = 0;
            if (type == typeof(bool))
            {
                // 2 bytes
                short tmp = br.ReadInt16();
                value = (tmp == 0) ? false : true;
            }
            else if (type == typeof(sbyte))
            {
                // The two-byte field is truncated to its low byte, so 0xFFFF gives sbyte -1 and
                // byte 255.
                value = (sbyte)br.ReadInt16(); // 2 bytes
            }
            else if (type == typeof(byte))
            {
                value = (byte)br.ReadUInt16(); // 2 bytes
            }
            else if (type == typeof(short))
            {
                value = br.ReadInt16();
            }
            else if (type == typeof(ushort))
            {
                value = br.ReadUInt16();
            }
            else if (type == typeof(char))
            {
                value = (char)br.ReadUInt16();
            }
            else if (type == typeof(int))
            {
                if ((br.BaseStream.Position & 3) != 0)
                    br.ReadInt16();
                value = br.ReadInt32();
            }
            else if (type == typeof(uint))
            {
                if ((br.BaseStream.Position & 3) != 0)
                    br.ReadInt16();
                value = br.ReadUInt32();
            }
            else if (type == typeof(long))
            {
                if ((br.BaseStream.Position & 3) != 0)
                    br.ReadInt16();
                value = br.ReadInt64();
            }
            else if (type == typeof(ulong))
            {
                if ((br.BaseStream.Position & 3) != 0)
                    br.ReadInt16();
                value = br.ReadUInt64();
            }
            else if (type == typeof(float))
            {
                if ((br.BaseStream.Position & 3) != 0)
                    br.ReadInt16();

                value = br.ReadSingle();
            }
            else if (type == typeof(double))
            {
                if ((br.BaseStream.Position & 3) != 0)
                    br.ReadInt16();
                value = br.ReadDouble();
            }
            else if (type == typeof(string))
            {
                // The length includes the terminator, which is dropped from the decoded text; for
                // example, 4 bytes "abc\0" in UTF-8 decode as "abc". The length must be at least
                // the terminator size (1, or 2 for UTF-16), because a smaller value gives
                // GetString a negative count and it throws.
                int length = br.ReadUInt16();

                // Bei Ansi brauchem wir das \0 nicht
                switch (marshalType)
                {
                    case SyritiaMarshalType.AnsiString:
                        value = Encoding.Default.GetString(br.ReadBytes(length), 0, length - 1);
                        break;
                    case SyritiaMarshalType.Utf8String:
                        value = Encoding.UTF8.GetString(br.ReadBytes(length), 0, length - 1);
                        break;
                    case SyritiaMarshalType.None:
                    case SyritiaMarshalType.Utf16String:
                    default:
                        value = Encoding.Unicode.GetString(br.ReadBytes(length), 0, length - 2);
                        break;
                }

            }
            else if (type.IsEnum)
            {
                // The underlying integer is read and converted to the enum type, so values without
                // a named member are kept.
                value = Enum.ToObject(type, DeSerializeValue(Enum.GetUnderlyingType(type), SyritiaMarshalType.None, br));
            }
            else if (type.IsArray)
            {
                if ((br.BaseStream.Position & 3) != 0)
                    br.ReadInt16();

                // A count of 0 or less yields null, not an empty array.
                int length = br.ReadInt32();

                if (length > 0)
                {
                    // Each element takes at least one byte, so a count larger than the remaining
                    // buffer is rejected before anything is allocated.
                    long availableBytes = br.BaseStream.Length - br.BaseStream.Position;
                    if (length > availableBytes)
                    {
                        throw new SyritiaFatalCommunicationException("Invalid data.");
                    }

                    if (type.GetElementType() == typeof(bool))
                    {
                        bool[] bArr = new bool[length];
                        value = bArr;
                        for (int i = 0; i < bArr.Length; i++)
                            bArr[i] = (br.ReadByte() == 0) ? false : true;

                    }
                    else if (type.GetElementType().IsPrimitive)
                    {
                        // len is the element size in bytes, so 3 ints need 12 of the remaining
                        // bytes. The product is computed as long so that a huge count cannot
                        // overflow before the size check.
                        int len = 0;
                        if (type.GetElementType() == typeof(byte) || type.GetElementType() == typeof(sbyte))
                        {
                            len = 1;
                        }
                        else if (type.GetElementType() == typeof(short) || type.GetElementType() == typeof(ushort) || type.GetElementType() == typeof(char))
                        {
                            len = 2;
                        }
                        else if (type.GetElementType() == typeof(int) || type.GetElementType() == typeof(uint) || type.GetElementType() == typeof(float))
                        {
                            len = 4;
                        }
                        else if (type.GetElementType() == typeof(double) || type.GetElementType() == typeof(long) || type.GetElementType() == typeof(ulong))
                        {
                            len = 8;
                        }
                        if ((long)length * len > availableBytes)
                        {
                            throw new SyritiaFatalCommunicationException("Invalid data.");
                        }
                        // The bytes are copied straight into the array's memory, which reverses
                        // the BlockCopy in SerializeValue.
                        value = Array.CreateInstance(type.GetElementType(), length);
                        Buffer.BlockCopy(br.ReadBytes(length * len), 0, (Array)value, 0, length * len);
                    }
                    else
                    {

                        // Other element types are decoded one at a time, each with the array's
                        // marshal type.
                        value = Array.CreateInstance(type.GetElementType(), length);

                        for (int i = 0; i < length; i++)
                        {
                            ((Array)value).SetValue(DeSerializeValue(type.GetElementType(), marshalType, br), i);
                        }
                    }
                }
                else
                {
                    value = null;
                }
            }
            else if (type.IsValueType)
            {
                // Activator.CreateInstance returns a boxed struct, and FieldInfo.SetValue writes
                // into that box, so value ends up holding the filled fields. The fields are read
                // in GetFields order, the same order in which they were written.
                value = Activator.CreateInstance(type);

                FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance);

                foreach (FieldInfo fi in fields)
                {
                    SyritiaMarshalType fieldMarshal = SyritiaRemotingProxy.GetMarshalType(fi.GetCustomAttributes(false));
                    fi.SetValue(value, DeSerializeValue(fi.FieldType, fieldMarshal, br));
                }
            }
            else if (type == typeof(object))
            {
                value = DeSerializeObjectValue(br, marshalType);
            }
            else
            {
                throw new GeneralSyritiaException("Data type not supported yet: " + type.ToString());
            }

            if ((br.BaseStream.Position & 1) == 1)
                br.ReadByte();

            return value;
        }

        /// <summary>
        /// Decodes a value sent as object: the high byte of the Int16 tag selects the type, and the
        /// value is then read with DeSerializeValue for that type. The low byte is used only for
        /// arrays, where it names the element type; for scalars the size it carries is ignored.
        /// Void and any unmapped code return null without reading a payload.
        /// </summary>
        private static object DeSerializeObjectValue(BinaryReader br, SyritiaMarshalType marshalType)
        {
            Int16 type = br.ReadInt16();

            switch ((CorElementType)(Int16)(type >> 8))
            {
                case CorElementType.Boolean:
                    return DeSerializeValue(typeof(bool), marshalType, br);

                case CorElementType.Char:
                    return DeSerializeValue(typeof(char), marshalType, br);

                case CorElementType.I1:
                    return DeSerializeValue(typeof(sbyte), marshalType, br);
                case CorElementType.U1:
                    return DeSerializeValue(typeof(byte), marshalType, br);

                case CorElementType.I2:
                    return DeSerializeValue(typeof(short), marshalType, br);
                case CorElementType.U2:
                    return DeSerializeValue(typeof(ushort), marshalType, br);

                case CorElementType.I4:
                    return DeSerializeValue(typeof(int), marshalType, br);
                case CorElementType.U4:
                    return DeSerializeValue(typeof(uint), marshalType, br);

                case CorElementType.I8:
                    return DeSerializeValue(typeof(Int64), marshalType, br);
                case CorElementType.U8:
                    return DeSerializeValue(typeof(UInt64), marshalType, br);

                case CorElementType.R4:
                    return DeSerializeValue(typeof(Single), marshalType, br);
                case CorElementType.R8:
                    return DeSerializeValue(typeof(Double), marshalType, br);

                // A plain String tag uses the caller's marshal type, while the three older string
                // codes fix the encoding whatever the caller passed.
                case CorElementType.String:
                    return DeSerializeValue(typeof(string), marshalType, br);
                case CorElementType.UTF16StringKWOldStyle:
                    return DeSerializeValue(typeof(string), SyritiaMarshalType.None, br);
                case CorElementType.UTF8StringKWOldStyle:
                    return DeSerializeValue(typeof(string), SyritiaMarshalType.Utf8String, br);
                case CorElementType.AnsiStringKWOldStyle:
                    return DeSerializeValue(typeof(string), SyritiaMarshalType.AnsiString, br);

                case CorElementType.Void:
                    return null;
                case CorElementType.Array:

                    // For an Array tag the low byte is the element code, so a tag of Array in the
                    // high byte and I4 in the low byte gives int.
                    Int16 elementArrayType = (Int16)(type & 0x00FF);

                    Type arrElem = GetSystemType(elementArrayType);
                    // DeSerializeValue uses only the element type of arr and builds the array
                    // itself with Array.CreateInstance.
                    Type arr = arrElem.MakeArrayType(1);

                    return DeSerializeValue(arr, marshalType, br);
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// Maps the supported scalar types, string and any array type to their CorElementType codes
        /// for object tags. Every other type, including object, enums and structs, maps to Void.
        /// </summary>
        private static short GetCorElementType(Type type)
        {
            if (type == typeof(bool))
            {
                return (Int16)CorElementType.Boolean;
            }
            else if (type == typeof(byte))
            {
                return (Int16)CorElementType.U1;
            }
            else if (type == typeof(char))
            {
                return (Int16)CorElementType.Char;
            }
            else if (type == typeof(double))
            {
                return (Int16)CorElementType.R8;
            }
            else if (type == typeof(short))
            {
                return (Int16)CorElementType.I2;
            }
            else if (type == typeof(int))
            {
                return (Int16)CorElementType.I4;
            }
            else if (type == typeof(long))
            {
                return (Int16)CorElementType.I8;
            }
            else if (type == typeof(sbyte))
            {
                return (Int16)CorElementType.I1;
            }
            else if (type == typeof(float))
            {
                return (Int16)CorElementType.R4;
            }
            else if (type == typeof(string))
            {
                return (Int16)CorElementType.String;
            }
            else if (type == typeof(ushort))
            {
                return (Int16)CorElementType.U2;
            }
            else if (type == typeof(uint))
            {
                return (Int16)CorElementType.U4;
            }
            else if (type == typeof(ulong))
            {
                return (Int16)CorElementType.U8;
            }
            else if (type.IsArray)
            {
                return (Int16)CorElementType.Array;
            }
            else
            {
                return (Int16)CorElementType.Void;
            }
        }

        /// <summary>
        /// Reverses GetCorElementType for the element codes of arrays sent as object. The three
        /// older string codes also map to string, and Array or any unknown code maps to
        /// typeof(void).
        /// </summary>
        private static Type GetSystemType(Int16 coreElementType)
        {
            if (coreElementType == (Int16)CorElementType.Boolean)
            {
                return typeof(bool);
            }
            else if (coreElementType == (Int16)CorElementType.U1)
            {
                return typeof(byte);
            }
            else if (coreElementType == (Int16)CorElementType.Char)
            {
                return typeof(char);
            }
            else if (coreElementType == (Int16)CorElementType.R8)
            {
                return typeof(double);
            }
            else if (coreElementType == (Int16)CorElementType.I2)
            {
                return typeof(short);
            }
            else if (coreElementType == (Int16)CorElementType.I4)
            {
                return typeof(int);
            }
            else if (coreElementType == (Int16)CorElementType.I8)
            {
                return typeof(long);
            }
            else if (coreElementType == (Int16)CorElementType.I1)
            {
                return typeof(sbyte);
            }
            else if (coreElementType == (Int16)CorElementType.R4)
            {
                return typeof(float);
            }
            else if (coreElementType == (Int16)CorElementType.String)
            {
                return typeof(string);
            }
            else if (coreElementType == (Int16)CorElementType.AnsiStringKWOldStyle)
            {
                return typeof(string);
            }
            else if (coreElementType == (Int16)CorElementType.UTF8StringKWOldStyle)
            {
                return typeof(string);
            }
            else if (coreElementType == (Int16)CorElementType.UTF16StringKWOldStyle)
            {
                return typeof(string);
            }
            else if (coreElementType == (Int16)CorElementType.U2)
            {
                return typeof(ushort);
            }
            else if (coreElementType == (Int16)CorElementType.U4)
            {
                return typeof(uint);
            }
            else if (coreElementType == (Int16)CorElementType.U8)
            {
                return typeof(ulong);

            }
            else
            {
                return typeof(void);
            }
        }

        /// <summary>
        /// Sends a GetServiceRequest packet whose payload is the service name in UTF-8 followed by
        /// one zero byte. The handles and the other header fields keep their default values.
        /// </summary>
        public static void SerializeGetServiceRequest(Stream stream, string serviceName)
        {
            SyritiaPacketHeader packetHeader = new SyritiaPacketHeader();
            BinaryWriter binaryWriter = new BinaryWriter(stream);

            packetHeader.Version = version;
            packetHeader.PacketType = SyritiaPacketType.GetServiceRequest;
            // DataLength counts characters plus the terminator, which equals the bytes written
            // only when each character encodes to one UTF-8 byte; "Svc" gives 4, for 3 bytes plus
            // the zero.
            packetHeader.DataLength = (short)(serviceName.Length + 1);

            WriteHeader(packetHeader, binaryWriter);
            
            binaryWriter.Write(System.Text.Encoding.UTF8.GetBytes(serviceName));
            binaryWriter.Write((byte)0);
            binaryWriter.Flush();

        }

        /// <summary>
        /// Waits for one reply header to a service lookup and returns the ServiceHandle from a
        /// GetServiceConfirmation, or 0 for an Error or any other accepted packet type. Keepalive
        /// headers are skipped, while Unknown, InvokeRequest and InvokeConfirmation headers throw
        /// IOException. A version mismatch throws, and a timeout also throws instead of returning a
        /// value.
        /// </summary>
        public unsafe static int DeserializeGetServiceResponse(Stream stream, DateTime timeout)
        {
            SyritiaPacketHeader packetHeader = new SyritiaPacketHeader();
            int headerSize = sizeof(SyritiaPacketHeader);

            byte[] dataBuffer = new byte[headerSize];
            int receivedBytes = 0;
            int errorDataLength = 0;
            int missingByteCounter = 0;

            bool dataReceived = false;
            do
            {
                bool alive = false;
                if (!dataReceived)
                {
                    // Bytes accumulate until a whole header is present; a short or empty read just
                    // waits for the next iteration.
                    int rcvbytes = stream.Read(dataBuffer, receivedBytes, headerSize - receivedBytes);
                    
                    if(rcvbytes > 0)
                    {
                        receivedBytes += rcvbytes; 
                        missingByteCounter = 0;
                    }

                    if (headerSize == receivedBytes)
                    {
                                
                        using (MemoryStream headerStream = new MemoryStream(dataBuffer))
                        {
                            BinaryReader binaryReader = new BinaryReader(headerStream);

                            ReadHeader(ref packetHeader, binaryReader);

                            // alive skips the sleep, so the next header is read at once.
                            if (packetHeader.PacketType == SyritiaPacketType.IAmAlive)
                            {
                                receivedBytes = 0;
                                alive = true;

                            }
                            else
                            {
                                if (version != packetHeader.Version)
                                {
                                    throw new SyritiaFatalCommunicationException("Invalid communication protocol version of the server: " +
                                                                             packetHeader.Version.ToString(CultureInfo.CurrentCulture));
                                }

                                if ((packetHeader.PacketType == SyritiaPacketType.Unknown 
                                                                || packetHeader.PacketType == SyritiaPacketType.InvokeRequest 
                                                                || packetHeader.PacketType == SyritiaPacketType.InvokeConfirmation))
                                {
                                    throw new IOException("Wrong Command header");
                                }

                                if ( packetHeader.PacketType == SyritiaPacketType.GetServiceConfirmation 
                                     || packetHeader.PacketType == SyritiaPacketType.Error)
                                {
                                    

                                    if (packetHeader.PacketType == SyritiaPacketType.Error)
                                    {
                                        errorDataLength = packetHeader.DataLength;
                                    }

                                    receivedBytes = 0;

                                    
                                }
                                // Any header that is neither a keepalive nor rejected above ends
                                // the wait.
                                dataReceived = true;
                            }
                        }
                        
                    }
                }
              
                if (!alive && !dataReceived)
                {
                    Thread.Sleep(10);
                }
                missingByteCounter++;
            } while (DateTime.Now < timeout && !dataReceived);

            if (!dataReceived)
            {
                throw new SyritiaFatalCommunicationException("Timeout - no response from server.");
            }

            if (packetHeader.PacketType == SyritiaPacketType.Error)
            {
                missingByteCounter = 0;
                if (errorDataLength > 0)
                {
                    // An Error payload is read and discarded so that it does not stay in the
                    // stream; receivedBytes was already reset to 0 for it after the header.
                    dataBuffer = new byte[errorDataLength]; 
                    // Like the header loop, this polls every 10 ms until all DataLength bytes are
                    // in or the same timeout passes.
                    while (receivedBytes < errorDataLength && DateTime.Now < timeout)
                    {
                        missingByteCounter++;
                        int rcvbytes = stream.Read(dataBuffer, receivedBytes, errorDataLength - receivedBytes);
                        if (rcvbytes > 0)
                        {
                            receivedBytes += rcvbytes; 
                            missingByteCounter = 0;
                        }
                        
                        if (receivedBytes < errorDataLength)
                        {
                            Thread.Sleep(10);
                        }  
                    }

                    if (receivedBytes < errorDataLength)
                    {
                        throw new SyritiaFatalCommunicationException("Timeout - no response from server.");
                    }

                }

            }

            // Only a confirmation carries a handle, so an error reply gives 0.
            if (packetHeader.PacketType == SyritiaPacketType.GetServiceConfirmation)
            {
                return packetHeader.ServiceHandle;
            }
            else
            {
                return 0;
            } 
        }
        #endregion
        /// <summary>
        /// Writes the header fields in wire order using BinaryWriter's little-endian encoding. The
        /// order must match ReadHeader field for field, and each field's width follows its declared
        /// type.
        /// </summary>
        private static void WriteHeader(SyritiaPacketHeader header, BinaryWriter binaryWriter)
        {
            binaryWriter.Write(header.Version);
            binaryWriter.Write(header.Flags);
            binaryWriter.Write((short)header.PacketType);
            binaryWriter.Write(header.AdditionalHeaderSize);
            binaryWriter.Write(header.DataLength);
            binaryWriter.Write(header.ServiceHandle);
            binaryWriter.Write(header.MethodHandle);
            binaryWriter.Write(header.CallerId);
            binaryWriter.Write(header.Checksum);
        }

        /// <summary>
        /// Parses the 16-byte header: Version and Flags as single bytes, then PacketType,
        /// AdditionalHeaderSize, DataLength, ServiceHandle, MethodHandle, CallerId and Checksum as
        /// little-endian Int16 values. The header is passed by ref so the caller's struct is filled
        /// in place.
        /// </summary>
        private static void ReadHeader(ref SyritiaPacketHeader header, BinaryReader binaryReader)
        {
            header.Version = binaryReader.ReadByte();
            header.Flags = binaryReader.ReadByte();
            header.PacketType = (SyritiaPacketType)(binaryReader.ReadInt16());
            header.AdditionalHeaderSize = binaryReader.ReadInt16();
            header.DataLength = binaryReader.ReadInt16();
            header.ServiceHandle = binaryReader.ReadInt16();
            header.MethodHandle = binaryReader.ReadInt16();
            header.CallerId = binaryReader.ReadInt16();
            header.Checksum = binaryReader.ReadInt16(); 
        }

        
    }

   
}
