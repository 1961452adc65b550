/*
 * Turns remoting method calls into a compact binary packet format and turns the server's replies
 * back into remoting messages. An invoke request is a header followed by the in-argument bytes.
 * The header goes through WriteHeader, which stamps a checksum, and the arguments come from
 * SerializeParameters and the recursive SerializeValue. DeserializeMessage skips keep-alive
 * headers, checks the protocol version, and then fills out-arguments and the return value through
 * DeSerializeValue, or wraps a server error as an exception. The get-service exchange writes a
 * null-terminated UTF-8 name, then polls the stream until a full header arrives or the caller's
 * deadline passes.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Text;
using System.Threading;
using Syritia.Components;
using Syritia.Remoting;
using Syritia.Online;

namespace Syritia.Internal.Remoting
{
	/// <summary>
	/// Reads and writes binary, serialized IPC-data.
	/// </summary>
	internal static class SyritiaPackedRemotingFormatter
	{
		/// <summary>
		/// Written into every outgoing header and compared against every received non-keep-alive
		/// header; a mismatch raises SyritiaFatalCommunicationException.
		/// </summary>
		private const int version = 1;
		#region Serialize

		#region Serialize Messages
		/// <summary>
		/// Serializes a IMessage object in binary format and writes the result to a given stream.
		/// </summary>
		/// <param name="serviceHandle">The destination handle for the request. Handles are assigned by the server to already registered services (see class SyritiaPackedServerMessageSink). The destination handle and the method's index (which is a part of msg) identify the requested method.</param>
		/// <param name="message">A System.Runtime.Remoting.Messaging.IMessage object that is to be serialized.</param>
		/// <param name="stream">A stream that will get the serialized formatter data. Is finally sent to an SyritiaPackedServerMessageSink object (its ProcessMessage-method).</param>
		public static void SerializeMessage(int ServiceHandle, IMessage message, Stream stream)
		{
			// The message is read as a method call to get its signature, in-arguments and method
			// metadata.
			IMethodCallMessage methodCall = message as IMethodCallMessage;
			
			
			Type[] argTypes = (Type[])methodCall.MethodSignature;
			object[]			   inArgs	= methodCall.InArgs;
			MethodBase methodBase = methodCall.MethodBase;
			ParameterInfo[] pi = methodBase.GetParameters();

			// Narrows the full signature to the in-arguments so that types[i] lines up with
			// inArgs[i]; for example (int a, ref string b, out long c) gives inArgs of length 2
			// and types {int, string}.
			argTypes = InArgTypes(argTypes, pi, inArgs.Length);

			// Serialize the method parameters.
			MemoryStream ms = SerializeParameters(argTypes, inArgs, (SyritiaMarshalType[])message.Properties["SyritiaInMarshalling"]);

			SyritiaPacketHeader header = new SyritiaPacketHeader();

			BinaryWriter bw = new BinaryWriter(stream);
			header.Version = SyritiaPackedRemotingFormatter.version;
			header.PacketType = SyritiaPacketType.InvokeRequest;
			// An invoke request carries a zero DataLength even though parameter bytes follow; only
			// the get-service request fills this field.
			header.DataLength = 0;
			// The destination handle for the request. Handles are assigned by the server to already registered services (see class SyritiaPackedServerMessageSink).
			// The destination handle and the method's index (which is a part of msg) identify the requested method.
			header.ServiceHandle = (short)ServiceHandle;
			// Unboxing with (short) requires the property value to be stored as a boxed short
			// exactly; a boxed int would throw InvalidCastException.
			header.MethodHandle = (short)message.Properties["SyritiaMethodIndex"];

			// Header first, then only the used part of the parameter buffer (GetBuffer also
			// returns the spare capacity, so Position bounds the copy). The writer is flushed but
			// not disposed, because disposing it would close the caller's request stream.
			WriteHeader(header, bw);
			bw.Write(ms.GetBuffer(), 0, (int)ms.Position);
			bw.Flush();
		}

		/// <summary>
		/// Keeps only the types of the in-arguments, in their order, with by-ref types unwrapped.
		/// </summary>
		internal static Type[] InArgTypes(Type[] argTypes, ParameterInfo[] pi, int inArgCount)
		{
			// The result has one slot per in-argument; the loop stops once every slot is filled.
			Type[] inArgTypes = new Type[inArgCount];
			int inIndex = 0;
			for (int i = 0; i < argTypes.Length && inIndex < inArgTypes.Length; i++)
			{
				// Out parameters send nothing, while ref parameters are also inputs and are kept.
				if (argTypes[i].IsByRef && pi[i].IsOut)
				{
					continue;
				}
				// By-ref types are unwrapped (for example Int32& becomes Int32) so that
				// SerializeValue matches them against the plain type checks.
				inArgTypes[inIndex++] = argTypes[i].IsByRef ? argTypes[i].GetElementType() : argTypes[i];
			}
			return inArgTypes;
		}

		/// <summary>
		/// marshalTypes is indexed by in-argument position and needs at least inArgs.Length
		/// entries. The returned stream is left positioned at the end of the written data, which is
		/// what SerializeMessage relies on.
		/// </summary>
		private static MemoryStream SerializeParameters(Type[] types, object[] inArgs, SyritiaMarshalType[] marshalTypes)
		{
			MemoryStream ms = new MemoryStream(1024);

			try
			{
				BinaryWriter bw = new BinaryWriter(ms);

				for (int i = 0; i < inArgs.Length; i++)
				{
					SerializeValue(types[i], inArgs[i], marshalTypes[i], bw);
				}
				bw.Flush();
			}
			catch (Exception)
			{
				// The partly filled stream is disposed before the exception propagates, because
				// the caller never receives it.
				ms.Dispose();
				throw;
			}
			return ms;
		}

		/// <summary>
		/// The order of the checks matters: enums must be handled before the general IsValueType
		/// branch, or they would be written field by field instead of as their underlying integer.
		/// All values are written little-endian by BinaryWriter.
		/// </summary>
		public static void SerializeValue(Type type, object obj, SyritiaMarshalType marshalType, BinaryWriter bw)
		{
			if (type == typeof(bool))
			{
				bw.Write((bool)obj);
			}
			else if (type == typeof(sbyte))
			{
				bw.Write((sbyte)obj);
			}
			else if (type == typeof(byte))
			{
				bw.Write((byte)obj);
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
				// A char goes out as its 16-bit code unit, so it takes 2 bytes on the wire
				// regardless of the writer's text encoding.
				bw.Write((ushort)(char)obj);
			}
			else if (type == typeof(int))
			{
				bw.Write((int)obj);
			}
			else if (type == typeof(uint))
			{
				bw.Write((uint)obj);
			}
			else if (type == typeof(long))
			{
				bw.Write((long)obj);
			}
			else if (type == typeof(ulong))
			{
				bw.Write((ulong)obj);
			}
			else if (type == typeof(float))
			{
				bw.Write((float)obj);
			}
			else if (type == typeof(double))
			{
				bw.Write((double)obj);
			}
			else if (type == typeof(string))
			{
				// A null string is sent as an empty one, so the receiver cannot tell null from
				// empty.
				string str = string.Empty;
				if (obj != null)
				{
					str = (string)obj;
				}
				switch (marshalType)
				{
					// Layout is a ushort byte count that includes a single zero terminator, then
					// the bytes, then the zero. For example "abc" becomes 04 00 61 62 63 00. The
					// limit of 65534 keeps count+1 within a ushort.
					case SyritiaMarshalType.AnsiString:
						byte[] bytes = Encoding.Default.GetBytes(str);
						if (bytes.Length > 65534)
						{
							throw new SyritiaRemotingException("The length of the sequence of bytes that represent a non-Unicode string must not exceed 65535.");
						}
						bw.Write((ushort)(bytes.Length + 1));
						bw.Write(bytes);
						bw.Write((byte)0);
						break;
					case SyritiaMarshalType.Utf8String:
						bytes = Encoding.UTF8.GetBytes(str);
						if (bytes.Length > 65534)
						{
							throw new SyritiaRemotingException("The length of the sequence of bytes that represent an UTF8 string must not exceed 65535.");
						}
						bw.Write((ushort)(bytes.Length + 1));
						bw.Write(bytes);
						bw.Write((byte)0);
						break;
					default:
						 // Used for Utf16String, None and any other marshal type. The terminator
						 // is two zero bytes, so the prefix is bytes+2 and the limit is 65533; for
						 // example "ab" gives prefix 6.
						 bytes = Encoding.Unicode.GetBytes(str);
						if (bytes.Length > 65533)
						{
							throw new SyritiaRemotingException("The length of the sequence of bytes that represent an UTF16 string must not exceed 65535.");
						}
						bw.Write((ushort)(bytes.Length + 2));
						bw.Write(bytes);
						bw.Write((byte)0);
						bw.Write((byte)0);
						break;
				}
			}
			else if (type.IsArray)
			{
				// A null array is sent as an element count of 0 with no elements.
				if (obj == null)
				{
					obj = Array.CreateInstance(type.GetElementType(), 0);
				}

				Array array = (Array)obj;
				if (array.Length > 65535)
				{
					throw new SyritiaRemotingException("An array must not contain more than 65535 elements.");
				}
				ushort length = (ushort)array.Length;
				bw.Write(length);
				// Byte arrays are written as one block; every other element type is written
				// recursively and inherits the array's marshal type.
				if (type.GetElementType() == typeof(byte))
				{
					bw.Write((byte[])obj);
					return;
				}
				foreach (object elem in array)
				{
					SerializeValue(type.GetElementType(), elem, marshalType, bw);
				}
			}
			else if (type.IsEnum)
			{
				// An enum travels as its underlying integral value; the marshal type is irrelevant
				// for numbers.
				SerializeValue(Enum.GetUnderlyingType(type), obj, SyritiaMarshalType.None, bw);
			}
			else if (type.IsValueType)
			{
				// "type" is a struct (custom struct or .net type like decimal or DateTime):
				// serialize each public instance field of the ValueType
				foreach (FieldInfo fi in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					// Each public instance field uses the marshal type declared by its own
					// attributes. The reader walks GetFields in the same way, so both sides depend
					// on the same field order.
					SyritiaMarshalType fieldMarshalType = SyritiaRemotingProxy.GetMarshalType(fi.GetCustomAttributes(false));
					SerializeValue(fi.FieldType, fi.GetValue(obj), fieldMarshalType, bw);
				}
			}
			else
			{
				// Object-typed values are self-describing: a type tag is written first, so the
				// reader can rebuild the value without knowing its static type.
				if (type == typeof(Object))
				{
					if (obj == null)
					{
						// Null produces only the Void tag with no payload; DeSerializeObjectValue
						// returns null for it.
						WriteCoreElementType(bw, typeof(void), marshalType);
					}	
					else
					{
						// in this case we can serizalize the type of the obj
						Type objectType = obj.GetType();
						WriteCoreElementType(bw, objectType, marshalType);
						if (objectType == typeof(string[]))
						{
							// For a string array, WriteCoreElementType has already written the
							// Array and String tags, so the marshal-type byte that
							// DeSerializeObjectValue expects after a string element tag is added
							// here.
							bw.Write((byte) marshalType);
						}	
						SerializeValue(objectType, obj, marshalType, bw);
					}
				}
				else
				{
					// Any other reference type (a class or an interface) cannot be sent.
					throw new GeneralSyritiaException("Data type not supported yet.");
				}
			}
		}

		/// <summary>
		/// For arrays, the element tag follows; for a single string, a marshal byte follows, with
		/// None replaced by Utf16String so the reader decodes the same UTF-16 bytes that the
		/// default branch of SerializeValue produces. An enum gets its underlying type's tag, so it
		/// comes back as a plain integer.
		/// </summary>
		private static void WriteCoreElementType(BinaryWriter bw, Type type, SyritiaMarshalType marshalType)
		{
			byte coreType = GetCorElementType(type);
			bw.Write(coreType);
			if (coreType == (byte) CorElementType.Array)
			{
				bw.Write(GetCorElementType(type.GetElementType()));
			}
			else if (coreType == (byte) CorElementType.String)
			{
				if (marshalType == SyritiaMarshalType.None)
				{
					marshalType = SyritiaMarshalType.Utf16String;
				}
				bw.Write((byte)marshalType);
			}
		}
		#endregion

		#region Deserialize Messages
		/// <summary>
		/// Deserializes stream data into a IMessage object.
		/// </summary>
		/// <param name="stream">A stream that must contain appropriate serialized formatter data.</param>
		/// <param name="message">A IMethodCallMessage; used for filling up the return message.</param>
		/// <returns>Returns a System.Runtime.Remoting.Messaging.IMessage object that represents the deserialized data from stream.</returns>
		public static IMessage DeserializeMessage(Stream stream, IMethodCallMessage message, DateTime timeout)
		{
			// The timeout parameter is not read here; reads block on the stream itself.
			SyritiaPacketHeader header;
			BinaryReader br = new BinaryReader(stream);
			
			ReturnMessage rm = null;

			// Keep-alive packets may arrive before the real reply; each one is consumed together
			// with any additional header bytes it announces.
			do
			{
				header = ReadHeader(br);

				// Do not care additional headers.
				if( header.AdditionalHeaderSize > 0 )
					br.ReadBytes(header.AdditionalHeaderSize);
			} while (header.PacketType == SyritiaPacketType.IAmAlive);
		
			// The version is checked only on the first header that is not a keep-alive.
			if (header.Version != SyritiaPackedRemotingFormatter.version)
			{
				throw new SyritiaFatalCommunicationException("Invalid communication protocol version of the server: " + header.Version.ToString(CultureInfo.CurrentCulture) );
			}
	
			// Only InvokeConfirmation and Error produce a message; every other packet type returns
			// null.
			switch (header.PacketType)
			{
				case SyritiaPacketType.InvokeConfirmation:
					// The caller's original Args array is reused. By-ref positions are overwritten
					// with the reply values, and the other positions keep the values that were
					// sent.
					object[] outArgs = message.Args;
					object retVal = null;
					Type[] types = (Type[])message.MethodSignature;
					SyritiaMarshalType[] marshalTypes = (SyritiaMarshalType[])message.Properties["SyritiaOutMarshalling"];
				
					// The reply holds the by-ref values in signature order, then the return value.
					// The out marshal array is indexed in the same way. For example, bool f(int a,
					// ref string b, out int c) reads b with entry 0, c with entry 1 and the return
					// value with entry 2.
					int outParamPosition = 0;
					for (int i = 0; i < outArgs.Length; i++)
					{
						if (types[i].IsByRef)
						{
							outArgs[i] = DeSerializeValue(((Type[])message.MethodSignature)[i].GetElementType(), marshalTypes[outParamPosition], br);
							outParamPosition++;
						}
 					}
					if ( ((MethodInfo)message.MethodBase).ReturnType != typeof(void) )
					{
						retVal = DeSerializeValue( ((MethodInfo)message.MethodBase).ReturnType, marshalTypes[outParamPosition], br);
					}

					rm = new ReturnMessage(retVal, outArgs, outArgs.Length, null, message);
					break;

				case SyritiaPacketType.Error:
					object[] arr = null;
					uint hResult = 0;
			
					// Error payload is a 32-bit code, an ANSI string, and then an object array
					// whose elements each carry their own type tag.
					hResult = br.ReadUInt32();
					string sMessage = (string)DeSerializeValue(typeof(string), SyritiaMarshalType.AnsiString, br);
					arr = (object[])DeSerializeValue(typeof(object[]), SyritiaMarshalType.Utf8String, br);
					
					// The server error reaches the caller as an exception inside the return
					// message rather than as a thrown exception.
					rm = new ReturnMessage(new SyritiaServerCommunicationException(hResult, sMessage, arr), message);
					break;
				case SyritiaPacketType.GetServiceRequest:
					break;
				case SyritiaPacketType.GetServiceConfirmation:
					break;
				case SyritiaPacketType.InvokeRequest:
					break;
			}
			return rm;
		}

		/// <summary>
		/// Mirrors SerializeValue for the same types and wire layout, so any change to one side
		/// must be matched on the other.
		/// </summary>
		public static object DeSerializeValue(Type type, SyritiaMarshalType marshalType, BinaryReader br)
		{
			object retVal = 0;
			if (type == typeof(bool))
			{
				retVal = br.ReadBoolean();
			}
			else if (type == typeof(sbyte))
			{
				retVal = br.ReadSByte();
			}
			else if (type == typeof(byte))
			{
				retVal = br.ReadByte();
			}
			else if (type == typeof(short))
			{
				retVal = br.ReadInt16();
			}
			else if (type == typeof(ushort))
			{
				retVal = br.ReadUInt16();
			}
			else if (type == typeof(char))
			{
				retVal = (char)br.ReadUInt16();
			}
			else if (type == typeof(int))
			{
				retVal = br.ReadInt32();
			}
			else if (type == typeof(uint))
			{
				retVal = br.ReadUInt32();
			}
			else if (type == typeof(long))
			{
				retVal = br.ReadInt64();
			}
			else if (type == typeof(ulong))
			{
				retVal = br.ReadUInt64();
			}
			else if (type == typeof(float))
			{
				retVal = br.ReadSingle();
			}
			else if (type == typeof(double))
			{
				retVal = br.ReadDouble();
			}
			else if (type == typeof(string))
			{
				// The prefix counts the terminator, so 1 byte (or 2 for UTF-16) is dropped after
				// reading; prefix 4 yields "abc". A prefix smaller than the terminator makes the
				// count negative, and GetString then throws.
				ushort bytelength = br.ReadUInt16();
				switch (marshalType)
				{
					case SyritiaMarshalType.AnsiString:
						retVal = System.Text.Encoding.Default.GetString(br.ReadBytes(bytelength), 0, bytelength - 1);
						break;
					case SyritiaMarshalType.Utf8String:
						retVal = System.Text.Encoding.UTF8.GetString(br.ReadBytes(bytelength), 0, bytelength - 1);
						break;
					default:
						 retVal = Encoding.Unicode.GetString(br.ReadBytes(bytelength), 0, bytelength - 2);
						 break;
					 }
			}
			else if (type.IsEnum)
			{
				// Reads the underlying integer and converts it back with Enum.ToObject, so values
				// that are not defined in the enum still round-trip.
				retVal = Enum.ToObject(type, DeSerializeValue(Enum.GetUnderlyingType(type), SyritiaMarshalType.None, br));
			}
			else if (type.IsArray)
			{
				ushort count = br.ReadUInt16();
				Type elementType = type.GetElementType();
				// Byte arrays are read in one block; a count of 0 gives an empty array.
				if (elementType == typeof(byte))
				{
					if (count > 0)
					{
						retVal = br.ReadBytes(count);
					}
					else
					{
						retVal = new byte[0];
					}
				}
				else
				{
					retVal = Array.CreateInstance(elementType, count);
					for (int i = 0; i < count; i++)
					{
						((Array)retVal).SetValue(DeSerializeValue(elementType, marshalType, br), i);
					}
				}
			}
			else if (type.IsValueType)
			{
				// The struct is boxed once, and FieldInfo.SetValue changes that box in place, so
				// the returned object holds every field that was read.
				retVal = Activator.CreateInstance(type);
				foreach (FieldInfo fi in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					SyritiaMarshalType fieldMarshalType = SyritiaRemotingProxy.GetMarshalType(fi.GetCustomAttributes(false));
					fi.SetValue(retVal, DeSerializeValue(fi.FieldType, fieldMarshalType, br));
				}
			}
			else if (type == typeof(Object))
			{
				retVal = DeSerializeObjectValue(br, marshalType);
			}
			else 
			{
				throw new GeneralSyritiaException("Data type not supported yet: " + type.ToString());
			}
			return retVal;
		}

		/// <summary>
		/// Reads the tag written by WriteCoreElementType and picks the matching concrete type.
		/// </summary>
		private static object DeSerializeObjectValue(BinaryReader br, SyritiaMarshalType marshalType)
		{
			byte coreType = br.ReadByte();
			switch ((CorElementType) coreType)
			{
				case CorElementType.Void:
					return null;

				case CorElementType.Array:
					// Array element tags are mapped to a CLR type and turned into a
					// one-dimensional array type; a marshal byte follows only when the elements
					// are strings.
					CorElementType elementType = (CorElementType) br.ReadByte();
					Type itemType = GetSystemType((short) elementType);
					Type type = itemType.MakeArrayType(1);
					if (itemType == typeof(string))
					{
						marshalType = (SyritiaMarshalType) br.ReadByte();
					}
					return DeSerializeValue(type, marshalType, br);
					
				case CorElementType.String:
					// A single string always carries its own marshal byte, which overrides the one
					// passed in.
					SyritiaMarshalType stringMarshalType = (SyritiaMarshalType)br.ReadByte();
					return DeSerializeValue(typeof(string), stringMarshalType, br);
					
				case CorElementType.Boolean:
				case CorElementType.Char:
				case CorElementType.I1:
				case CorElementType.U1:
				case CorElementType.I2:
				case CorElementType.U2:
				case CorElementType.I4:
				case CorElementType.U4:
				case CorElementType.I8:
				case CorElementType.U8:
				case CorElementType.R4:
				case CorElementType.R8:
					return DeSerializeValue(GetSystemType(coreType), marshalType, br);
				
				// Unknown tags yield null without consuming any further bytes.
				default:
					return null;
			}
		}
		#endregion
		
		#region Deserialize Get Service
		/// <summary>
		/// Serializes a GetService request into IPC-data.
		/// </summary>
		/// <param name="stream">Stream that receives the serialized GetService-request.</param>
		/// <param name="serviceName">Name of requested service; must be at least 1 Byte.</param>
		public static void SerializeGetServiceRequest(Stream stream, string serviceName)
		{
			SyritiaPacketHeader header = new SyritiaPacketHeader();
			BinaryWriter bw = new BinaryWriter(stream);
			header.Version = SyritiaPackedRemotingFormatter.version;
			header.PacketType = SyritiaPacketType.GetServiceRequest;
			// The length counts the UTF-8 bytes plus the zero terminator; for example "Log" gives
			// 4.
			header.DataLength = (short)(Encoding.UTF8.GetByteCount(serviceName)+1);
			
			WriteHeader(header, bw);
			bw.Write(System.Text.Encoding.UTF8.GetBytes(serviceName));
			bw.Write((byte) 0);
			bw.Flush();
		}
		
		/// <summary>
		/// De-serilaizes serialized GetService-response-IPC-data.
		/// </summary>
		/// <param name="stream">Stream containing serialized response.</param>
		/// <param name="timeout">Timeout for deserialization.</param>
		public static unsafe int DeserializeGetServiceResponse(Stream stream, DateTime timeout) 
		{
			SyritiaPacketHeader header = new SyritiaPacketHeader();
			// The header size is taken from the struct's unmanaged size, and the header is
			// assembled from partial reads in this buffer.
			int headerLength = sizeof(SyritiaPacketHeader);
			byte [] resultBuffer = new byte[headerLength];
			int dataLength = 0;

			// Header received?
			bool isHeaderValid = false;
			// Number of bytes read.
			int readBytes = 0;

			do
			{
				bool waitANoticable = false;
				if (!isHeaderValid)
				{
					// Reads only the missing part of the header, so a header that arrives in
					// pieces across several reads is still assembled correctly.
					int newReadBytes = stream.Read(resultBuffer, readBytes, headerLength-readBytes);
					if (newReadBytes > 0)
						readBytes += newReadBytes;
				
					if (headerLength == readBytes)
					{
						using(MemoryStream ms = new MemoryStream(resultBuffer))
						{
							BinaryReader br = new BinaryReader(ms);
			
							header = ReadHeader(br);

						
							// A keep-alive header is discarded. The next header is then read
							// immediately, because the 10 ms pause below is skipped.
							if (header.PacketType == SyritiaPacketType.IAmAlive)
							{
								readBytes = 0;
								waitANoticable = true;
							}
							else
							{
								if (header.Version != SyritiaPackedRemotingFormatter.version)
								{
									throw new SyritiaFatalCommunicationException("Invalid communication protocol version of the server: " + header.Version.ToString(CultureInfo.CurrentCulture));
								}
				
								// Packet type 0 and invoke packets are rejected as IOException;
								// the client sink turns this into a fatal communication exception.
								if ((header.PacketType == 0) || (header.PacketType == SyritiaPacketType.InvokeRequest) || (header.PacketType == SyritiaPacketType.InvokeConfirmation))
								{
									throw new IOException("Wrong Command header");
								}
							
								// readBytes is reset so that it counts payload bytes. Only an
								// Error packet records a payload length to read; other packet
								// types are accepted without reading a payload.
								if (header.PacketType == SyritiaPacketType.GetServiceConfirmation || header.PacketType == SyritiaPacketType.Error)
								{
									if (header.PacketType == SyritiaPacketType.Error)
									{
										dataLength = header.DataLength;
									}
									readBytes = 0;
								}
								isHeaderValid = true;
							}
						}
					}
				}
				
				// Polls every 10 ms until a full header arrives or the deadline, which the caller
				// sets as now plus its timeout span, has passed.
				if (!waitANoticable && !isHeaderValid)
				{
					Thread.Sleep(10);
				}
			} while((DateTime.Now < timeout) && !isHeaderValid);

			if (!isHeaderValid)
			{
				throw new SyritiaFatalCommunicationException("Timeout - no response from server.");
			}
												
			// The error payload is read only so that its bytes are consumed; its contents are
			// discarded, and the method returns 0.
			if (header.PacketType == SyritiaPacketType.Error && dataLength > 0)
			{
				// Read the error data sent by the server.
				resultBuffer = new byte[dataLength];
				
				while (readBytes < dataLength && DateTime.Now < timeout)
				{
					int transmit = stream.Read(resultBuffer, readBytes, dataLength - readBytes);
					if (transmit > 0)
					{
						readBytes += transmit;
					}

					if (readBytes < dataLength)
						// Wait for the rest of the error data if NOT complete.
						Thread.Sleep(10);

				}
				
				if (readBytes < dataLength)
				{
					throw new SyritiaFatalCommunicationException("Timeout - no response from server.");
				}
			}
						
			// A handle is returned only for GetServiceConfirmation; an Error or any other accepted
			// packet gives 0.
			if (header.PacketType == SyritiaPacketType.GetServiceConfirmation)
			{
				// Service found, return handle.
				return header.ServiceHandle;
			}
			// Else: no service handle available.
			return 0; 
		}
		#endregion
		#endregion

		#region Utilities

		/// <summary>
		/// Writes a header to the binary writer.
		/// </summary>
		/// <param name="header">Will be serialized.</param>
		/// <param name="binaryWriter">The data will be attached.</param>
		private static unsafe void WriteHeader(SyritiaPacketHeader header, BinaryWriter binaryWriter)
		{
			// Checksum muss fuer jeden Header neu berechnet werden.
			header.Checksum = 0;
			// Computes a 16-bit ones'-complement sum over the first eight words of the header
			// struct with the checksum field set to zero, then stores its complement. The header
			// is a by-value copy, so the caller's struct is unchanged. For example, if the other
			// words fold to 0x1234, the stored value is 0xEDCB, and summing all eight words gives
			// 0xFFFF.
			ushort calculatedChecksum = IPCheckSum.MakeXSum((ushort*)&header, 8);
			header.Checksum = (short)(~calculatedChecksum);
			// End calculation.
			
			binaryWriter.Write( header.Version );
			// The fields are written one by one in this fixed order, which gives 16 bytes (two
			// bytes followed by seven shorts) and matches ReadHeader.
			binaryWriter.Write( header.Flags );
			binaryWriter.Write( (short)header.PacketType );
			binaryWriter.Write( header.AdditionalHeaderSize );
			binaryWriter.Write( header.DataLength );
			binaryWriter.Write( header.ServiceHandle );
			binaryWriter.Write( header.MethodHandle );
			binaryWriter.Write( header.CallerId );
			binaryWriter.Write( header.Checksum );
		}
		
		
		/// <summary>
		/// The header is read back field by field in the same order in which WriteHeader writes it.
		/// </summary>
		private static unsafe SyritiaPacketHeader ReadHeader(BinaryReader binaryReader)
		{
			SyritiaPacketHeader header = new SyritiaPacketHeader();

			header.Version = binaryReader.ReadByte();
			header.Flags = binaryReader.ReadByte();
			header.PacketType = (SyritiaPacketType) binaryReader.ReadInt16();
			header.AdditionalHeaderSize = binaryReader.ReadInt16();

			header.DataLength = binaryReader.ReadInt16();
			header.ServiceHandle = binaryReader.ReadInt16();
			header.MethodHandle = binaryReader.ReadInt16();
			header.CallerId = binaryReader.ReadInt16();
			header.Checksum = binaryReader.ReadInt16();
			
			// A zero checksum means the header is not checked.
			if (header.Checksum != 0)
			{
				// Werte aufsummieren ...
				ushort checksum = IPCheckSum.MakeXSum((ushort*)&header, 8);
				// Including the stored complement, a correct header folds to exactly 0xFFFF; any
				// other value means the header is corrupt.
				if (0xFFFF != checksum)
				{
					throw new SyritiaFatalCommunicationException("Invalid Checksum of remoting header.");
				}
			}
			
			return header;
		}

		/// <summary>
		/// Reverses GetCorElementType. Unknown codes map to void, which DeSerializeObjectValue
		/// treats as null.
		/// </summary>
		private static Type GetSystemType(short coreElementType)
		{
			switch (coreElementType)
			{
				case (short) CorElementType.Boolean:
					return typeof(bool);

				case (short) CorElementType.U1:
					return typeof(byte);

				case (short) CorElementType.Char:
					return typeof(char);

				case (short) CorElementType.R8:
					return typeof(double);

				case (short) CorElementType.I2:
					return typeof(short);

				case (short) CorElementType.I4:
					return typeof(int);

				case (short) CorElementType.I8:
					return typeof(long);

				case (short) CorElementType.I1:
					return typeof(sbyte);

				case (short) CorElementType.R4:
					return typeof(float);

				// Three further numeric codes are also read as string.
				case (short) CorElementType.String:
				case 26:
				case 19:
				case 30:
					return typeof(string);

				case (short) CorElementType.U2:
					return typeof(ushort);

				case (short) CorElementType.U4:
					return typeof(uint);

				case (short) CorElementType.U8:
					return typeof(ulong);
			}
			return typeof(void);
		}

		/// <summary>
		/// Maps a CLR type to the tag written before object-typed values. Any type not listed here,
		/// including structs and classes, gets the Void tag.
		/// </summary>
		private static byte GetCorElementType(Type type)
		{
			if (type == typeof(bool))
			{
				return (byte) CorElementType.Boolean;
			}
			if (type == typeof(byte))
			{
				return (byte) CorElementType.U1;
			}
			if (type == typeof(char))
			{
				return (byte) CorElementType.Char;
			}
			if (type == typeof(double))
			{
				return (byte) CorElementType.R8;
			}
			if (type == typeof(short))
			{
				return (byte) CorElementType.I2;
			}
			if (type == typeof(int))
			{
				return (byte) CorElementType.I4;
			}
			if (type == typeof(long))
			{
				return (byte) CorElementType.I8;
			}
			if (type == typeof(sbyte))
			{
				return (byte) CorElementType.I1;
			}
			if (type == typeof(float))
			{
				return (byte) CorElementType.R4;
			}
			if (type == typeof(string))
			{
				return (byte) CorElementType.String;
			}
			if (type == typeof(ushort))
			{
				return (byte) CorElementType.U2;
			}
			if (type == typeof(uint))
			{
				return (byte) CorElementType.U4;
			}
			if (type == typeof(ulong))
			{
				return (byte) CorElementType.U8;
			}
			if (type.IsArray)
			{
				return (byte) CorElementType.Array;
			}
			// Recursing on the underlying type gives the enum the same tag as its integer type.
			if (type.IsEnum)
			{
				// It is not null because type is enum from reflection.
				return GetCorElementType(Enum.GetUnderlyingType(type));
			}
			return (byte) CorElementType.Void;
		}
		#endregion
	}
}
