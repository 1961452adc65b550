// Stand-in for a PLC device: the handlers of the services it offers. Each method has the name and
// parameters of the contract method it answers; the contracts are in Syritia.RemotingServices.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using FileError = Syritia.Online.Services.FileError;
using Syritia.Remoting;
using Syritia.Remoting.Services;
using Syritia.Security.Cryptography;
using CombinedPlcState = Syritia.Remoting.Services.CombinedPlcState;
using StartMode = Syritia.Remoting.Services.StartMode;

namespace PlcDevice
{
	internal class DeviceInfoHandler
	{
		private readonly Device device;

		public DeviceInfoHandler(Device device) { this.device = device; }

		private object Get(short id)
		{
			if (id == (short)StandardDeviceAttributes.CombinedClrStates)
				return device.CombinedStates;
			object value;
			device.Attributes.TryGetValue(id, out value);
			return value;
		}

		public void GetAttributeNames(out DeviceInfoItem[] items)
		{
			List<DeviceInfoItem> list = new List<DeviceInfoItem>();
			foreach (short id in device.Attributes.Keys)
				list.Add(new DeviceInfoItem { Id = id, Name = Enum.GetName(typeof(StandardDeviceAttributes), id) });
			items = list.ToArray();
		}

		public void GetAttributes(short[] attributeIds, out object[] values)
		{
			values = Array.ConvertAll(attributeIds ?? new short[0], Get);
		}

		public void GetAttribute(short attributeId, out object value)
		{
			value = Get(attributeId);
		}

		public void SetAttribute(short attributeId, object value)
		{
			device.Attributes[attributeId] = value;
		}

		public void SetAttributes(DeviceInfoValue[] values)
		{
			foreach (DeviceInfoValue value in values)
				SetAttribute(value.Id, value.Value);
		}
	}

	/// <summary>
	/// Variables by name, and the raw lists of a VariableList request: a table of path parts, then
	/// per variable the number of parts and their indices. Raw values lie end to end.
	/// </summary>
	internal class DataAccessHandler
	{
		private readonly Device device;

		public DataAccessHandler(Device device) { this.device = device; }

		public object[] ReadValues(int variableAmount, string[] namesTokens)
		{
			return Array.ConvertAll(namesTokens, name => device.Variables.ContainsKey(name) ? device.Read(name) : null);
		}

		public void WriteValues(int variableAmount, string[] namesTokens, object[] values)
		{
			for (int i = 0; i < variableAmount; i++)
				device.Write(namesTokens[i], values[i]);
		}

		public byte[][] ReadValuesRaw(int variableAmount, string[] namesTokens)
		{
			return Array.ConvertAll(namesTokens, name => ToRaw(device.Read(name)));
		}

		public void WriteValuesRaw(int variableAmount, string[] namesTokens, byte[][] values)
		{
			for (int i = 0; i < variableAmount; i++)
				device.Write(namesTokens[i], FromRaw(device.Read(namesTokens[i]).GetType(), values[i], 0));
		}

		public uint StartReadRawDataList(uint stringFieldSize, ushort stringTokenCount, ushort variableCount, byte[] variables, out byte[] values)
		{
			MemoryStream raw = new MemoryStream();
			foreach (string name in Names(stringFieldSize, variableCount, variables))
			{
				byte[] bytes = ToRaw(device.Read(name));
				raw.Write(bytes, 0, bytes.Length);
			}
			values = raw.ToArray();
			return 0;
		}

		public uint StartWriteRawDataList(uint stringFieldSize, ushort stringTokenCount, ushort variableCount, byte[] variables, byte[] values)
		{
			int offset = 0;
			foreach (string name in Names(stringFieldSize, variableCount, variables))
			{
				object old = device.Read(name);
				int size = ToRaw(old).Length;
				device.Write(name, FromRaw(old.GetType(), values, offset));
				offset += size;
			}
			return 0;
		}

		private static List<string> Names(uint stringFieldSize, ushort variableCount, byte[] variables)
		{
			BinaryReader reader = new BinaryReader(new MemoryStream(variables));
			List<string> parts = new List<string>();
			while (reader.BaseStream.Position < stringFieldSize)
			{
				byte[] bytes = reader.ReadBytes(reader.ReadUInt16());
				parts.Add(Encoding.UTF8.GetString(bytes).TrimEnd('\0'));
			}
			List<string> names = new List<string>();
			for (int i = 0; i < variableCount; i++)
			{
				StringBuilder name = new StringBuilder();
				int count = reader.ReadUInt16();
				for (int j = 0; j < count; j++)
				{
					string part = parts[reader.ReadUInt16()];
					if (part.StartsWith("[", StringComparison.Ordinal))
						name.Append(part).Append(']');
					else
						name.Append(j == 0 ? "" : ".").Append(part);
				}
				names.Add(name.ToString());
			}
			return names;
		}

		private static byte[] ToRaw(object value)
		{
			if (value is bool) return new byte[] { (bool)value ? (byte)1 : (byte)0 };
			if (value is byte) return new byte[] { (byte)value };
			if (value is short) return BitConverter.GetBytes((short)value);
			if (value is int) return BitConverter.GetBytes((int)value);
			if (value is uint) return BitConverter.GetBytes((uint)value);
			if (value is float) return BitConverter.GetBytes((float)value);
			if (value is double) return BitConverter.GetBytes((double)value);
			throw new DeviceException(0x00000003, "No raw form for " + value.GetType().Name);
		}

		private static object FromRaw(Type type, byte[] raw, int offset)
		{
			if (type == typeof(bool)) return raw[offset] != 0;
			if (type == typeof(byte)) return raw[offset];
			if (type == typeof(short)) return BitConverter.ToInt16(raw, offset);
			if (type == typeof(int)) return BitConverter.ToInt32(raw, offset);
			if (type == typeof(uint)) return BitConverter.ToUInt32(raw, offset);
			if (type == typeof(float)) return BitConverter.ToSingle(raw, offset);
			return BitConverter.ToDouble(raw, offset);
		}
	}

	/// <summary>Forced variables read as their forced value until they are removed.</summary>
	internal class ForceHandler
	{
		private readonly Device device;

		public ForceHandler(Device device) { this.device = device; }

		public void ClearList() { device.ForceList.Clear(); }

		public void AddItem(string variableName, object value)
		{
			object current = device.Read(variableName);
			device.ForceList[variableName] = Convert.ChangeType(value, current.GetType(), System.Globalization.CultureInfo.InvariantCulture);
		}

		public void RemoveItem(string variableName) { device.ForceList.Remove(variableName); }

		public bool IsEmptyList() { return device.ForceList.Count == 0; }

		public ForceItem[] GetList()
		{
			List<ForceItem> items = new List<ForceItem>();
			foreach (KeyValuePair<string, object> item in device.ForceList)
				items.Add(new ForceItem { VariableName = item.Key, Value = item.Value });
			return items.ToArray();
		}
	}

	/// <summary>
	/// The PLC state: a cold start or a reset clears all variables, a warm start the ones not
	/// retained, a hot start none.
	/// </summary>
	internal class ControlHandler
	{
		private readonly Device device;

		public ControlHandler(Device device) { this.device = device; }

		private void SetState(CombinedPlcState state)
		{
			device.State = (device.State & ~CombinedPlcState.PlcState) | state;
		}

		public void Start(StartMode mode)
		{
			if (mode != StartMode.HotStart)
				device.ResetVariables(mode == StartMode.ColdStart);
			SetState(CombinedPlcState.PlcRunning);
		}

		public void Stop() { SetState(CombinedPlcState.PlcStop); }

		public void Reset()
		{
			device.ResetVariables(true);
			SetState(CombinedPlcState.PlcStop);
		}

		public void ClearErrors() { device.State &= ~CombinedPlcState.ErrorsOnClr; }

		public void ActivateBootProject()
		{
			device.Attributes[(short)StandardDeviceAttributes.SolvaDorBootProjName] = device.Read(Device.Project + "ProjectName");
		}

		public void DeleteBootProject()
		{
			device.Attributes.Remove((short)StandardDeviceAttributes.SolvaDorBootProjName);
		}

		public void InitRetainVariables()
		{
			foreach (string name in device.RetainVariables)
				device.Variables[name] = device.InitialValues[name];
		}
	}

	/// <summary>
	/// Files by name. A download collects its chunks under a handle and stores the file at its end;
	/// uploads are sent in segments of at most 8 KB.
	/// </summary>
	internal class FileHandler
	{
		private const int Segment = 8192;
		private readonly Device device;
		private readonly Dictionary<short, KeyValuePair<string, MemoryStream>> downloads = new Dictionary<short, KeyValuePair<string, MemoryStream>>();
		private readonly Dictionary<string, int> uploads = new Dictionary<string, int>();
		private short nextHandle = 1;

		public FileHandler(Device device) { this.device = device; }

		public FileError BeginDownload(bool beginTransaction, string fileName, int length, byte[] data, out short downloadHandle)
		{
			downloadHandle = nextHandle++;
			MemoryStream content = new MemoryStream();
			if (data != null)
				content.Write(data, 0, data.Length);
			downloads[downloadHandle] = new KeyValuePair<string, MemoryStream>(fileName, content);
			return FileError.NoError;
		}

		public void Download(short downloadHandle, byte[] data)
		{
			if (data != null)
				downloads[downloadHandle].Value.Write(data, 0, data.Length);
		}

		public FileError EndDownload(bool endTransaction, short downloadHandle)
		{
			KeyValuePair<string, MemoryStream> download;
			if (!downloads.TryGetValue(downloadHandle, out download))
				return FileError.FileNotFound;
			downloads.Remove(downloadHandle);
			device.Files[download.Key] = download.Value.ToArray();
			if (download.Key.EndsWith("META.DAT", StringComparison.OrdinalIgnoreCase))
				device.LoadImage(device.Files[download.Key]);
			return FileError.NoError;
		}

		public FileError Delete(string fileName)
		{
			return device.Files.Remove(fileName) ? FileError.NoError : FileError.FileNotFound;
		}

		public FileError SegmentedUploadStart(string fileName, out byte[] data, out int fileLength, out bool finished)
		{
			byte[] content;
			fileLength = 0;
			uploads[fileName] = 0;
			if (!device.Files.TryGetValue(fileName, out content))
			{
				data = null;
				finished = true;
				return FileError.FileNotFound;
			}
			fileLength = content.Length;
			return SegmentedUploadContinue(fileName, out data, out finished);
		}

		public FileError SegmentedUploadContinue(string fileName, out byte[] data, out bool finished)
		{
			byte[] content = device.Files[fileName];
			int offset = uploads[fileName];
			int count = Math.Min(Segment, content.Length - offset);
			data = new byte[count];
			Buffer.BlockCopy(content, offset, data, 0, count);
			uploads[fileName] = offset + count;
			finished = offset + count >= content.Length;
			return FileError.NoError;
		}
	}

	internal class EchoHandler
	{
		public int[] EchoInt32(int[] intArray) { return intArray; }

		public string[] EchoString(string[] stringArray) { return stringArray; }
	}

	/// <summary>
	/// The basic security login. Both sides prove the password with HMAC-SHA1 over their random
	/// challenges and derive the session keys from it. Each wrong password doubles the time the
	/// device refuses new tries: 2, 4, 8 ... up to 60 seconds.
	/// </summary>
	internal class SecurityHandler
	{
		private readonly byte[] secret;
		private BasicSecurityInitRequest request;
		private byte[] serverNonce;
		private int wrongCount;
		private DateTime lockedUntil = DateTime.MinValue;
		private DataProtectingProperties pending;
		private bool clearPending;

		public SecurityHandler(string password)
		{
			secret = Encoding.UTF8.GetBytes(password);
		}

		public bool IsSecured { get; private set; }

		public void Reset()
		{
			IsSecured = false;
			pending = null;
			clearPending = false;
		}

		private int RemainingDelay
		{
			get { return lockedUntil > DateTime.Now ? (int)Math.Ceiling((lockedUntil - DateTime.Now).TotalSeconds) : 0; }
		}

		public BasicSecurityInitResponse InitSecurity(BasicSecurityInitRequest request)
		{
			this.request = request;
			serverNonce = new byte[16];
			new RNGCryptoServiceProvider().GetBytes(serverNonce);
			return new BasicSecurityInitResponse { WrongPasswordDelay = RemainingDelay, ServerNonce = serverNonce };
		}

		public BasicSecurityConfirmResponse ConfirmSecurity(byte[] hmac)
		{
			if (RemainingDelay > 0 || serverNonce == null)
				return new BasicSecurityConfirmResponse { WrongPasswordDelay = Math.Max(1, RemainingDelay) };

			byte[] key = Hmac(secret, Concat(request.ClientNonce, serverNonce));
			serverNonce = null;
			if (Convert.ToBase64String(Hmac(key, new byte[] { 1 })) != Convert.ToBase64String(hmac ?? new byte[0]))
			{
				wrongCount++;
				int delay = Math.Min(60, 1 << wrongCount);
				lockedUntil = DateTime.Now.AddSeconds(delay);
				return new BasicSecurityConfirmResponse { WrongPasswordDelay = delay };
			}

			wrongCount = 0;
			pending = new DataProtectingProperties();
			pending.AuthenticationAlgorithm = new ProtectionAlgorithm("HMACSHA1", 12, 0);
			pending.AuthenticationKeyIn = new ProtectionKey(Hmac(key, new byte[] { 3 }));
			pending.AuthenticationKeyOut = new ProtectionKey(Hmac(key, new byte[] { 4 }));
			if (request.Algorithm == BasicProtectionAlgorithm.Aes128CbcWithHmacSha1Truncated96)
			{
				pending.EncryptionAlgorithm = new ProtectionAlgorithm("AES", 0, 16);
				pending.EncryptionKeyIn = new ProtectionKey(Truncate(Hmac(key, new byte[] { 5 })));
				pending.EncryptionKeyOut = new ProtectionKey(Truncate(Hmac(key, new byte[] { 6 })));
			}
			return new BasicSecurityConfirmResponse { Accepted = true, Hmac = Hmac(key, new byte[] { 2 }) };
		}

		public void ClearSecurity()
		{
			clearPending = true;
		}

		public void Apply(ISecurableLayer layer)
		{
			if (pending != null)
			{
				layer.InitializeProtection(4096, pending);
				pending = null;
				IsSecured = true;
			}
			else if (clearPending)
			{
				layer.ClearProtection();
				clearPending = false;
				IsSecured = false;
			}
		}

		private static byte[] Hmac(byte[] key, byte[] data)
		{
			using (HMACSHA1 hmac = new HMACSHA1(key))
				return hmac.ComputeHash(data);
		}

		private static byte[] Concat(byte[] a, byte[] b)
		{
			byte[] result = new byte[a.Length + b.Length];
			Buffer.BlockCopy(a, 0, result, 0, a.Length);
			Buffer.BlockCopy(b, 0, result, a.Length, b.Length);
			return result;
		}

		private static byte[] Truncate(byte[] key)
		{
			byte[] result = new byte[16];
			Buffer.BlockCopy(key, 0, result, 0, 16);
			return result;
		}
	}
}
