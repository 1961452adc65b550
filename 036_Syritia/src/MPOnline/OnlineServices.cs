/*
 * Implements the Syritia.Online service interfaces over one RemotingChannel by forwarding each
 * call to a device wire service fetched with channel.Wire<T>(): device attributes, variable
 * access, the force list, PLC control with file transfer, and the basic security login. Every
 * Begin/End pair runs a synchronous body through AsyncCall, which invokes a delegate on a
 * thread-pool thread, so End blocks until that body finishes and rethrows whatever it threw. The
 * data access and force clients translate instance paths through an optional mapper set after
 * construction. Once BasicSecurityClient.StartSecurity succeeds, the channel's security layer
 * protects traffic until StopSecurity clears it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Remoting.Messaging;
using System.Security.Cryptography;
using Syritia.Components;
using Syritia.Online.Services;
using Syritia.Remoting;
using Syritia.Security.Authentication;
using Syritia.Security.Cryptography;
using Wire = Syritia.Remoting.Services;

namespace Syritia.MPOnline
{
	/// <summary>
	/// Runs a call of an online service on a pool thread; End returns its result or rethrows its error.
	/// </summary>
	internal static class AsyncCall
	{
		public static IAsyncResult Begin<T>(Func<T> call, AsyncCallback callback, object state)
		{
			return call.BeginInvoke(callback, state);
		}

		public static T End<T>(IAsyncResult asyncResult)
		{
			// The delegate is recovered from the AsyncResult, so the IAsyncResult must come from
			// Begin here. T must also match the result type of the Begin call, or the cast throws
			// InvalidCastException.
			return ((Func<T>)((AsyncResult)asyncResult).AsyncDelegate).EndInvoke(asyncResult);
		}

		public static IAsyncResult Begin(Action call, AsyncCallback callback, object state)
		{
			return call.BeginInvoke(callback, state);
		}

		public static void End(IAsyncResult asyncResult)
		{
			((Action)((AsyncResult)asyncResult).AsyncDelegate).EndInvoke(asyncResult);
		}
	}

	/// <summary>
	/// The device's attributes through its IDeviceInfoService2.
	/// </summary>
	internal class DeviceInfoClient : IDeviceInfoService
	{
		private readonly RemotingChannel channel;

		public DeviceInfoClient(RemotingChannel channel)
		{
			this.channel = channel;
			UpdateRate = 1000;
		}

		private Wire.IDeviceInfoService2 Device
		{
			get { return channel.Wire<Wire.IDeviceInfoService2>(); }
		}

		/// <summary>
		/// These properties use as string, so an attribute that is missing or is not a string reads
		/// as null instead of throwing.
		/// </summary>
		public string Manufacturer { get { return GetAttribute((short)Wire.StandardDeviceAttributes.Manufacturer) as string; } }
		public string ProductName { get { return GetAttribute((short)Wire.StandardDeviceAttributes.ProductName) as string; } }
		public string RuntimeType { get { return GetAttribute((short)Wire.StandardDeviceAttributes.RuntimeType) as string; } }
		public string HardwareVersion { get { return GetAttribute((short)Wire.StandardDeviceAttributes.HardwareVersion) as string; } }
		public string FirmwareVersion { get { return GetAttribute((short)Wire.StandardDeviceAttributes.FirmwareVersion) as string; } }

		public IDictionary<short, string> SupportedAttributes
		{
			get
			{
				Wire.DeviceInfoItem[] items;
				Device.GetAttributeNames(out items);
				Dictionary<short, string> attributes = new Dictionary<short, string>();
				// A null item array gives an empty dictionary, and an Id listed twice keeps its
				// last name because the indexer overwrites.
				foreach (Wire.DeviceInfoItem item in items ?? new Wire.DeviceInfoItem[0])
					attributes[item.Id] = item.Name;
				return attributes;
			}
		}

		public IList<object> GetAttributes(short[] attributeIds)
		{
			object[] values;
			Device.GetAttributes(attributeIds, out values);
			return values ?? new object[0];
		}

		public void SetAttributes(short[] attributeIds, object[] values)
		{
			// values is read by the same index as attributeIds, so it needs at least as many
			// entries. A shorter values array throws IndexOutOfRangeException, and extra entries
			// are ignored.
			Wire.DeviceInfoValue[] items = new Wire.DeviceInfoValue[attributeIds.Length];
			for (int i = 0; i < items.Length; i++)
			{
				items[i].Id = attributeIds[i];
				items[i].Value = values[i];
			}
			Device.SetAttributes(items);
		}

		public object GetAttribute(short attributeId)
		{
			object value;
			Device.GetAttribute(attributeId, out value);
			return value;
		}

		public void SetAttribute(short attributeId, object value)
		{
			Device.SetAttribute(attributeId, value);
		}

		public IAsyncResult BeginGetAttributes(short[] attributeIds, AsyncCallback callback, object state)
		{
			// The lambda captures the attributeIds array itself, so changing its contents before
			// the pool thread runs changes what is read.
			return AsyncCall.Begin(() => GetAttributes(attributeIds), callback, state);
		}

		public IList<object> EndGetAttributes(IAsyncResult asyncResult)
		{
			return AsyncCall.End<IList<object>>(asyncResult);
		}

		public IAsyncResult BeginSetAttributes(short[] attributeIds, object[] values, AsyncCallback callback, object state)
		{
			return AsyncCall.Begin(() => SetAttributes(attributeIds, values), callback, state);
		}

		public void EndSetAttributes(IAsyncResult asyncResult)
		{
			AsyncCall.End(asyncResult);
		}

		public int UpdateRate { get; set; }
	}

	/// <summary>
	/// A value read from the device; a variable that the device does not know reads as Bad.
	/// </summary>
	internal class OnlineValue : IOnlineValue
	{
		public OnlineValue(string itemId, object value)
		{
			ItemId = itemId;
			Value = value;
			// This is the local client time at construction, not a time reported by the device.
			Timestamp = DateTime.Now;
			// Only null counts as Bad, including a value missing from a short reply; any other
			// value, even zero or false, is Good.
			StatusCode = value == null ? OnlineItemStatusCode.Bad : OnlineItemStatusCode.Good;
		}

		public string ItemId { get; private set; }
		public object ClientHandle { get { return null; } }
		public object Value { get; private set; }
		public DateTime Timestamp { get; private set; }
		public OnlineItemStatusCode StatusCode { get; private set; }
	}

	/// <summary>
	/// Reads and writes variables by instance path through the device's IDataAccessService3.
	/// </summary>
	internal class DataAccessClient : IDataAccessService2
	{
		private readonly RemotingChannel channel;
		/// <summary>
		/// Null until SetInstancePathMapper is called. After that, names are translated before they
		/// are sent, while results keep the caller's original names.
		/// </summary>
		private IInstancePathMapper mapper;

		public DataAccessClient(RemotingChannel channel)
		{
			this.channel = channel;
		}

		public void SetInstancePathMapper(IInstancePathMapper mapper)
		{
			this.mapper = mapper;
		}

		private string[] Map(string[] items)
		{
			return mapper == null ? items : mapper.MapInstancePaths(items);
		}

		public IAsyncResult BeginReadVariables(string[] items, AsyncCallback callback, object state)
		{
			return BeginReadVariables(items, callback, state, false);
		}

		public IAsyncResult BeginReadVariables(string[] items, AsyncCallback callback, object state, bool rawData)
		{
			return AsyncCall.Begin(() => ReadVariables(items, rawData), callback, state);
		}

		public IOnlineValue[] EndReadVariables(IAsyncResult asyncResult)
		{
			return AsyncCall.End<IOnlineValue[]>(asyncResult);
		}

		private IOnlineValue[] ReadVariables(string[] items, bool rawData)
		{
			Wire.IDataAccessService3 access = channel.Wire<Wire.IDataAccessService3>();
			string[] names = Map(items);
			// The count argument is the length of the mapped array, which the wire call receives
			// alongside it.
			object[] values = rawData ? access.ReadValuesRaw(names.Length, names) : access.ReadValues(names.Length, names);
			IOnlineValue[] result = new IOnlineValue[items.Length];
			for (int i = 0; i < result.Length; i++)
				result[i] = new OnlineValue(items[i], values != null && i < values.Length ? values[i] : null);
			return result;
		}

		public IAsyncResult BeginWriteVariables(string[] items, object[] values, AsyncCallback callback, object state)
		{
			return BeginWriteVariables(items, values, callback, state, false);
		}

		public IAsyncResult BeginWriteVariables(string[] items, object[] values, AsyncCallback callback, object state, bool rawData)
		{
			return AsyncCall.Begin(() =>
			{
				Wire.IDataAccessService3 access = channel.Wire<Wire.IDataAccessService3>();
				string[] names = Map(items);
				if (rawData)
					access.WriteValuesRaw(names.Length, names, Array.ConvertAll(values, value => (byte[])value));
				else
					access.WriteValues(names.Length, names, values);
			}, callback, state);
		}

		public void EndWriteVariables(IAsyncResult asyncResult)
		{
			AsyncCall.End(asyncResult);
		}

		/// <summary>
		/// Recording subscriptions (the logic analyzer) are not served over this channel.
		/// </summary>
		public IOnlineSubscription2 CreateSubscription(string name)
		{
			throw new NotSupportedException("Subscriptions are not supported by this channel.");
		}

		public IDictionary<string, IOnlineSubscription2> Subscriptions
		{
			// A new empty dictionary is returned on every get, so nothing added to it is kept.
			get { return new Dictionary<string, IOnlineSubscription2>(); }
		}
	}

	internal class ForcedValue : IForcedValue
	{
		public ForcedValue(string variableName, object value)
		{
			VariableName = variableName;
			Value = value;
		}

		public string VariableName { get; private set; }
		public object Value { get; private set; }
	}

	internal class ForcedValueCollection : IForcedValueCollection
	{
		/// <summary>
		/// The dictionary is used as given. ForceClient builds a new one for each read, so a
		/// collection it builds never changes after it is made.
		/// </summary>
		private readonly Dictionary<string, object> values;

		public ForcedValueCollection(Dictionary<string, object> values)
		{
			this.values = values;
		}

		public bool Contains(string variableName) { return values.ContainsKey(variableName); }

		public object this[string variableName]
		{
			get
			{
				object value;
				// A name not in the list reads as null instead of throwing; Contains tells that
				// case apart from a name forced to null.
				values.TryGetValue(variableName, out value);
				return value;
			}
		}

		public int Count { get { return values.Count; } }

		public IEnumerator<IForcedValue> GetEnumerator()
		{
			foreach (KeyValuePair<string, object> value in values)
				yield return new ForcedValue(value.Key, value.Value);
		}

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	/// <summary>
	/// The device's force list through its IForceService2. The list is read when first asked for
	/// and after each change.
	/// </summary>
	internal class ForceClient : IForceService
	{
		private readonly RemotingChannel channel;
		private IInstancePathMapper mapper;
		/// <summary>
		/// Null until the first read. Each ReadForceList replaces it with a new collection, so a
		/// collection a caller already holds stays as it was read.
		/// </summary>
		private ForcedValueCollection forcedVariables;

		public ForceClient(RemotingChannel channel)
		{
			this.channel = channel;
		}

		public event EventHandler ForcedVariablesChanged;

		private Wire.IForceService2 Device
		{
			get { return channel.Wire<Wire.IForceService2>(); }
		}

		private string Map(string variableName)
		{
			return mapper == null ? variableName : mapper.MapInstancePaths(new[] { variableName })[0];
		}

		public void SetInstancePathMapper(IInstancePathMapper mapper)
		{
			this.mapper = mapper;
		}

		public IForcedValueCollection ForcedVariables
		{
			get
			{
				if (forcedVariables == null)
					ReadForceList();
				return forcedVariables;
			}
		}

		private void ReadForceList()
		{
			Dictionary<string, object> values = new Dictionary<string, object>();
			// A null list gives an empty collection, and a name listed twice keeps its last value.
			foreach (Wire.ForceItem item in Device.GetList() ?? new Wire.ForceItem[0])
				values[item.VariableName] = item.Value;
			forcedVariables = new ForcedValueCollection(values);
		}

		private void Changed()
		{
			// The list is read again before the event, so handlers see the device's state after
			// the change. This runs on the Begin call's pool thread, and so do the handlers.
			ReadForceList();
			EventHandler changed = ForcedVariablesChanged;
			if (changed != null)
				changed(this, EventArgs.Empty);
		}

		public IAsyncResult BeginUnforceAll(AsyncCallback callback, object state)
		{
			// Changed runs only if the device call returns. If it throws, no event fires and
			// EndUnforceAll rethrows the exception.
			return AsyncCall.Begin(() => { Device.ClearList(); Changed(); }, callback, state);
		}

		public void EndUnforceAll(IAsyncResult asyncResult) { AsyncCall.End(asyncResult); }

		public IAsyncResult BeginForceVariable(string variableName, object value, AsyncCallback callback, object state)
		{
			return AsyncCall.Begin(() => { Device.AddItem(Map(variableName), value); Changed(); }, callback, state);
		}

		public void EndForceVariable(IAsyncResult asyncResult) { AsyncCall.End(asyncResult); }

		public IAsyncResult BeginUnforceVariable(string variableName, AsyncCallback callback, object state)
		{
			return AsyncCall.Begin(() => { Device.RemoveItem(Map(variableName)); Changed(); }, callback, state);
		}

		public void EndUnforceVariable(IAsyncResult asyncResult) { AsyncCall.End(asyncResult); }

		public IAsyncResult BeginReadForceList(AsyncCallback callback, object state)
		{
			// Refreshes the cached list without raising ForcedVariablesChanged.
			return AsyncCall.Begin(ReadForceList, callback, state);
		}

		public void EndReadForceList(IAsyncResult asyncResult) { AsyncCall.End(asyncResult); }
	}

	/// <summary>
	/// Starts and stops the PLC through the device's IProConOSControlService2 and moves files through
	/// its ISimpleFileAccessService2, in chunks of 4 KB.
	/// </summary>
	internal class PlcControlClient : IPlcControlService
	{
		/// <summary>
		/// Each download chunk holds at most this many bytes: a 10000-byte file goes out as 4096,
		/// 4096 and 1808 bytes.
		/// </summary>
		private const int ChunkSize = 4096;
		private readonly RemotingChannel channel;

		public PlcControlClient(RemotingChannel channel)
		{
			this.channel = channel;
		}

		private Wire.IProConOSControlService2 Control
		{
			get { return channel.Wire<Wire.IProConOSControlService2>(); }
		}

		private Wire.ISimpleFileAccessService2 Files
		{
			get { return channel.Wire<Wire.ISimpleFileAccessService2>(); }
		}

		public IAsyncResult BeginColdStart(AsyncCallback callback, object state) { return AsyncCall.Begin(() => Control.Start(Wire.StartMode.ColdStart), callback, state); }
		public void EndColdStart(IAsyncResult asyncResult) { AsyncCall.End(asyncResult); }
		public IAsyncResult BeginWarmStart(AsyncCallback callback, object state) { return AsyncCall.Begin(() => Control.Start(Wire.StartMode.WarmStart), callback, state); }
		public void EndWarmStart(IAsyncResult asyncResult) { AsyncCall.End(asyncResult); }
		public IAsyncResult BeginHotStart(AsyncCallback callback, object state) { return AsyncCall.Begin(() => Control.Start(Wire.StartMode.HotStart), callback, state); }
		public void EndHotStart(IAsyncResult asyncResult) { AsyncCall.End(asyncResult); }
		public IAsyncResult BeginReset(AsyncCallback callback, object state) { return AsyncCall.Begin(() => Control.Reset(), callback, state); }
		public void EndReset(IAsyncResult asyncResult) { AsyncCall.End(asyncResult); }
		public IAsyncResult BeginStop(AsyncCallback callback, object state) { return AsyncCall.Begin(() => Control.Stop(), callback, state); }
		public void EndStop(IAsyncResult asyncResult) { AsyncCall.End(asyncResult); }
		public IAsyncResult BeginActivateBootProject(AsyncCallback callback, object state) { return AsyncCall.Begin(() => Control.ActivateBootProject(), callback, state); }
		public void EndActivateBootProject(IAsyncResult asyncResult) { AsyncCall.End(asyncResult); }
		public IAsyncResult BeginDeleteBootProject(AsyncCallback callback, object state) { return AsyncCall.Begin(() => Control.DeleteBootProject(), callback, state); }
		public void EndDeleteBootProject(IAsyncResult asyncResult) { AsyncCall.End(asyncResult); }
		public IAsyncResult BeginInitRetainVariables(AsyncCallback callback, object state) { return AsyncCall.Begin(() => Control.InitRetainVariables(), callback, state); }
		public void EndInitRetainVariables(IAsyncResult asyncResult) { AsyncCall.End(asyncResult); }

		/// <summary>
		/// The state part of the device's combined states; NotConnected without a connection.
		/// </summary>
		public DeviceState DeviceState
		{
			get
			{
				if (!channel.IsConnected)
					return DeviceState.NotConnected;
				object value;
				channel.Wire<Wire.IDeviceInfoService2>().GetAttribute((short)Wire.StandardDeviceAttributes.CombinedClrStates, out value);
				// Only the low four bits of the combined states form the state, so 0x25 gives 5; a
				// null attribute converts to 0.
				return (DeviceState)(Convert.ToUInt32(value) & 0x0F);
			}
		}

		public IAsyncResult BeginDownload(Stream source, string destination, IProgress progress, AsyncCallback callback, object state)
		{
			return AsyncCall.Begin(() => Download(source, destination, progress), callback, state);
		}

		public FileError EndDownload(IAsyncResult asyncResult)
		{
			return AsyncCall.End<FileError>(asyncResult);
		}

		private FileError Download(Stream source, string destination, IProgress progress)
		{
			// The stream must support Length, and its size is sent to the device as an int when
			// the download begins.
			int length = (int)source.Length;
			int sent = 0;
			// The first chunk goes out with BeginDownload itself, so an empty source sends an
			// empty chunk and skips the loop.
			byte[] chunk = ReadChunk(source);
			short handle;
			if (progress != null)
				progress.Begin(destination, 100);
			FileError error = Files.BeginDownload(true, destination, length, chunk, out handle);
			// Each pass counts the chunk already sent, then reads and sends the next one. For
			// 10000 bytes, progress reports 40.96, 81.92 and 100 percent before an empty read ends
			// the loop.
			while (error == FileError.NoError && chunk.Length > 0)
			{
				sent += chunk.Length;
				if (progress != null)
					progress.Progress(100f * sent / Math.Max(1, length));
				chunk = ReadChunk(source);
				if (chunk.Length > 0)
					Files.Download(handle, chunk);
			}
			if (error == FileError.NoError)
				error = Files.EndDownload(true, handle);
			// Progress ends on success and on a FileError result, but not when a wire call throws.
			if (progress != null)
				progress.End();
			return error;
		}

		private static byte[] ReadChunk(Stream source)
		{
			byte[] buffer = new byte[ChunkSize];
			int count = 0;
			int read;
			// Read may return fewer bytes than asked, so this loops until the buffer is full or
			// Read returns 0. Array.Resize trims a short last chunk, and an empty array means the
			// end of the stream.
			while (count < buffer.Length && (read = source.Read(buffer, count, buffer.Length - count)) > 0)
				count += read;
			Array.Resize(ref buffer, count);
			return buffer;
		}

		public IAsyncResult BeginUpload(string source, Stream destination, IProgress progress, AsyncCallback callback, object state)
		{
			return AsyncCall.Begin(() => Upload(source, destination, progress), callback, state);
		}

		public FileError EndUpload(IAsyncResult asyncResult)
		{
			return AsyncCall.End<FileError>(asyncResult);
		}

		private FileError Upload(string source, Stream destination, IProgress progress)
		{
			byte[] data;
			int length;
			bool finished;
			int received = 0;
			if (progress != null)
				progress.Begin(source, 100);
			// The start call returns the first segment and the total length. Each pass writes a
			// segment and reports progress, stopping when the device sets finished or a continue
			// call returns an error.
			FileError error = Files.SegmentedUploadStart(source, out data, out length, out finished);
			while (error == FileError.NoError)
			{
				if (data != null)
				{
					destination.Write(data, 0, data.Length);
					received += data.Length;
				}
				if (progress != null)
					progress.Progress(100f * received / Math.Max(1, length));
				if (finished)
					break;
				error = Files.SegmentedUploadContinue(source, out data, out finished);
			}
			if (progress != null)
				progress.End();
			return error;
		}
	}

	/// <summary>
	/// The basic security login. Both sides prove that they know the password with HMAC-SHA1 over
	/// their random challenges, then sign (HMAC-SHA1, 12 bytes) and, for confidentiality, encrypt
	/// (AES-128 CBC) everything with keys derived from the same exchange.
	/// </summary>
	internal class BasicSecurityClient : IBasicSecurityService
	{
		private readonly RemotingChannel channel;

		public BasicSecurityClient(RemotingChannel channel)
		{
			this.channel = channel;
		}

		private Wire.IBasicSecurityService Device
		{
			get { return channel.Wire<Wire.IBasicSecurityService>(); }
		}

		public OnlineSecurityContext CurrentSecurityContext { get; private set; }

		/// <summary>
		/// Returns 0 when the device accepted the password, otherwise the seconds to wait before
		/// the next try.
		/// </summary>
		public int StartSecurity(SharedSecretCredentials credentials, DataProtectionTargets communicationProtectionTarget)
		{
			// The Confidentiality flag selects AES plus HMAC; without it, only HMAC signing is set
			// up.
			bool encrypt = (communicationProtectionTarget & DataProtectionTargets.Confidentiality) != 0;
			Wire.BasicSecurityInitRequest request = new Wire.BasicSecurityInitRequest();
			request.CredentialsType = credentials.CredentialsType;
			request.UserName = credentials.Identity.Name;
			request.Algorithm = encrypt ? Wire.BasicProtectionAlgorithm.Aes128CbcWithHmacSha1Truncated96 : Wire.BasicProtectionAlgorithm.HmacSha1Truncated96;
			// A fresh random 16-byte client nonce for each login makes the derived key differ
			// between sessions.
			request.ClientNonce = new byte[16];
			new RNGCryptoServiceProvider().GetBytes(request.ClientNonce);

			Wire.BasicSecurityInitResponse init = Device.InitSecurity(request);
			// A positive delay means the device refuses logins for now; it is returned before any
			// key is derived.
			if (init.WrongPasswordDelay > 0)
				return init.WrongPasswordDelay;

			byte[] secret = credentials.Secret.ToArray();
			// The session key is HMAC-SHA1 keyed with the password over the client nonce followed
			// by the server nonce. Every later value is an HMAC of this key over one label byte: 1
			// is the client proof, 2 the expected device proof, 3 and 4 signing out and in, and 5
			// and 6 encryption out and in.
			byte[] key = Hmac(secret, Concat(request.ClientNonce, init.ServerNonce));
			// The copied password bytes are zeroed as soon as the key exists.
			Array.Clear(secret, 0, secret.Length);
			Wire.BasicSecurityConfirmResponse confirm = Device.ConfirmSecurity(Hmac(key, new byte[] { 1 }));
			if (!confirm.Accepted)
				return Math.Max(1, confirm.WrongPasswordDelay);
			// The device must prove it holds the same key. A missing HMAC becomes an empty array
			// and fails, so this case throws instead of returning a delay.
			if (Convert.ToBase64String(confirm.Hmac ?? new byte[0]) != Convert.ToBase64String(Hmac(key, new byte[] { 2 })))
				throw new SyritiaRemotingSecurityException("the device cannot be authenticated");

			DataProtectingProperties properties = new DataProtectingProperties();
			// Signatures keep 12 of HMAC-SHA1's 20 bytes, the 96 bits named by the algorithm in
			// the request.
			properties.AuthenticationAlgorithm = new ProtectionAlgorithm("HMACSHA1", 12, 0);
			properties.AuthenticationKeyOut = new ProtectionKey(Hmac(key, new byte[] { 3 }));
			properties.AuthenticationKeyIn = new ProtectionKey(Hmac(key, new byte[] { 4 }));
			if (encrypt)
			{
				properties.EncryptionAlgorithm = new ProtectionAlgorithm("AES", 0, 16);
				// AES-128 takes a 16-byte key, so Truncate cuts each 20-byte HMAC to its first 16
				// bytes.
				properties.EncryptionKeyOut = new ProtectionKey(Truncate(Hmac(key, new byte[] { 5 })));
				properties.EncryptionKeyIn = new ProtectionKey(Truncate(Hmac(key, new byte[] { 6 })));
			}
			// Protection is switched on only after both proofs match, so a failed login leaves the
			// channel's protection untouched.
			channel.SecurityLayer.InitializeProtection(4096, properties);

			CurrentSecurityContext = new OnlineSecurityContext(
				new OnlineSecurityAttributes(CredentialsTypes.NameAndPassword, CredentialsTypes.NameAndPassword, communicationProtectionTarget),
				credentials.Identity, "HMACSHA1", null, "HMACSHA1", encrypt ? "AES" : "HMACSHA1");
			return 0;
		}

		public void StopSecurity()
		{
			// The context guards the teardown, so a repeated call, or one made without a login,
			// sends nothing. The device is told before the channel's protection is cleared.
			if (CurrentSecurityContext != null)
			{
				CurrentSecurityContext = null;
				Device.ClearSecurity();
				channel.SecurityLayer.ClearProtection();
			}
		}

		public bool IsDefaultSecretActive(string name)
		{
			return Device.IsDefaultPasswordActive(name);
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
