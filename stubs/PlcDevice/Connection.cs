// Stand-in for a PLC device: the protocol side of one client connection (service lookup,
// invoke requests in the padded and the packed format, error replies, the security switch).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Syritia.Internal.Remoting;
using Syritia.Remoting.Services;

namespace PlcDevice
{
	internal class Connection
	{
		private const byte Version = 1;
		private const uint UnknownService = 0x20000002;
		internal const uint UnknownMethodHandle = 0x20000003;
		private const uint InvalidServiceState = 0x20000004;
		private const uint InternalError = 0x2000000a;

		private readonly Device device;
		private readonly RemotingSecurityLayer security;
		private readonly Stream stream;
		private readonly BinaryReader reader;

		public Connection(Stream networkStream, Device device)
		{
			this.device = device;
			security = new RemotingSecurityLayer(networkStream);
			stream = new BufferedStream(security);
			reader = new BinaryReader(stream);
			device.Connected();
		}

		public void Serve()
		{
			while (true)
			{
				byte[] headerBytes = reader.ReadBytes(16);
				if (headerBytes.Length < 16)
					return;
				SyritiaPacketHeader header = ReadHeader(headerBytes);
				if (header.PacketType == SyritiaPacketType.GetServiceRequest)
				{
					string name = Encoding.UTF8.GetString(reader.ReadBytes(header.DataLength)).TrimEnd('\0');
					short handle = device.Lookup(name);
					if (handle == 0)
						WriteError(false, UnknownService, "Unknown service " + name);
					else
						WritePacket(SyritiaPacketType.GetServiceConfirmation, handle, 0, new byte[0]);
				}
				else if (header.PacketType == SyritiaPacketType.InvokeRequest)
				{
					Invoke(header);
				}
				stream.Flush();
				device.AfterReply(security);
			}
		}

		private void Invoke(SyritiaPacketHeader header)
		{
			Type contract = device.Contract(header.ServiceHandle);
			bool oldStyle = contract != null && contract.IsDefined(typeof(UseOldStylePaddingAttribute), false);
			// Padded requests carry their length; packed ones are read by the method's signature.
			BinaryReader args = oldStyle ? new BinaryReader(new MemoryStream(reader.ReadBytes(header.DataLength))) : reader;
			MethodInfo method = null;
			if (contract != null)
			{
				foreach (MethodInfo m in AllMethods(contract))
				{
					if (SyritiaRemotingProxy.GetMethodIndex(m) == header.MethodHandle)
						method = m;
				}
			}
			if (method == null)
			{
				WriteError(oldStyle, UnknownMethodHandle, "Unknown method");
				return;
			}

			ParameterInfo[] parameters = method.GetParameters();
			object[] values = new object[parameters.Length];
			for (int i = 0; i < parameters.Length; i++)
			{
				if (!parameters[i].IsOut)
					values[i] = Read(oldStyle, parameters[i].ParameterType, Marshal(parameters[i]), args);
			}

			object result;
			try
			{
				if (!device.IsAllowed(contract))
					throw new DeviceException(InvalidServiceState, "Login required");
				result = device.Call(header.ServiceHandle, method, values);
			}
			catch (DeviceException ex)
			{
				WriteError(oldStyle, ex.Code, ex.Message);
				return;
			}
			catch (Exception ex)
			{
				WriteError(oldStyle, InternalError, ex.Message);
				return;
			}

			MemoryStream payload = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(payload);
			for (int i = 0; i < parameters.Length; i++)
			{
				if (parameters[i].ParameterType.IsByRef)
					Write(oldStyle, parameters[i].ParameterType.GetElementType(), values[i], Marshal(parameters[i]), writer);
			}
			if (method.ReturnType != typeof(void))
				Write(oldStyle, method.ReturnType, result, SyritiaRemotingProxy.GetMarshalType(method.ReturnParameter.GetCustomAttributes(false)), writer);
			writer.Flush();
			WritePacket(SyritiaPacketType.InvokeConfirmation, header.ServiceHandle, header.MethodHandle, payload.ToArray());
		}

		private static IEnumerable<MethodInfo> AllMethods(Type contract)
		{
			List<MethodInfo> methods = new List<MethodInfo>(contract.GetMethods());
			foreach (Type baseContract in contract.GetInterfaces())
				methods.AddRange(baseContract.GetMethods());
			return methods;
		}

		private static SyritiaMarshalType Marshal(ParameterInfo parameter)
		{
			return SyritiaRemotingProxy.GetMarshalType(parameter.GetCustomAttributes(false));
		}

		private static object Read(bool oldStyle, Type type, SyritiaMarshalType marshalType, BinaryReader br)
		{
			return oldStyle
				? SyritiaRemotingFormatter.DeSerializeValue(type, marshalType, br)
				: SyritiaPackedRemotingFormatter.DeSerializeValue(type, marshalType, br);
		}

		private static void Write(bool oldStyle, Type type, object value, SyritiaMarshalType marshalType, BinaryWriter bw)
		{
			if (oldStyle)
				SyritiaRemotingFormatter.SerializeValue(type, value, marshalType, bw);
			else
				SyritiaPackedRemotingFormatter.SerializeValue(type, value, marshalType, bw);
		}

		/// <summary>
		/// Error payload: the result code, a message and an (empty) list of details.
		/// </summary>
		private void WriteError(bool oldStyle, uint code, string message)
		{
			MemoryStream payload = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(payload);
			writer.Write(code);
			Write(oldStyle, typeof(string), message, SyritiaMarshalType.AnsiString, writer);
			Write(oldStyle, typeof(object[]), new object[0], SyritiaMarshalType.Utf8String, writer);
			writer.Flush();
			WritePacket(SyritiaPacketType.Error, 0, 0, payload.ToArray());
		}

		private unsafe void WritePacket(SyritiaPacketType type, short serviceHandle, short methodHandle, byte[] data)
		{
			SyritiaPacketHeader header = new SyritiaPacketHeader();
			header.Version = Version;
			header.PacketType = type;
			header.DataLength = checked((short)data.Length);
			header.ServiceHandle = serviceHandle;
			header.MethodHandle = methodHandle;
			ushort* words = (ushort*)&header;
			uint sum = 0;
			for (int i = 0; i < 8; i++)
				sum += words[i];
			sum = (sum & 0xFFFF) + (sum >> 16);
			sum += sum >> 16;
			header.Checksum = (short)~sum;

			BinaryWriter writer = new BinaryWriter(stream);
			writer.Write(header.Version);
			writer.Write(header.Flags);
			writer.Write((short)header.PacketType);
			writer.Write(header.AdditionalHeaderSize);
			writer.Write(header.DataLength);
			writer.Write(header.ServiceHandle);
			writer.Write(header.MethodHandle);
			writer.Write(header.CallerId);
			writer.Write(header.Checksum);
			writer.Write(data);
		}

		private static SyritiaPacketHeader ReadHeader(byte[] bytes)
		{
			SyritiaPacketHeader header = new SyritiaPacketHeader();
			header.Version = bytes[0];
			header.Flags = bytes[1];
			header.PacketType = (SyritiaPacketType)BitConverter.ToInt16(bytes, 2);
			header.AdditionalHeaderSize = BitConverter.ToInt16(bytes, 4);
			header.DataLength = BitConverter.ToInt16(bytes, 6);
			header.ServiceHandle = BitConverter.ToInt16(bytes, 8);
			header.MethodHandle = BitConverter.ToInt16(bytes, 10);
			header.CallerId = BitConverter.ToInt16(bytes, 12);
			header.Checksum = BitConverter.ToInt16(bytes, 14);
			return header;
		}
	}
}
