// Stand-in for a PLC device: its state (attributes, variables, force list, PLC state, files) and
// the table of services it offers. The handlers in Services.cs work on this state.
using System;
using System.Collections.Generic;
using System.Reflection;
using Syritia.Internal.Remoting;
using Syritia.Internal.Remoting.Services;
using Syritia.Remoting;
using Syritia.Remoting.Services;
using Syritia.Solvador.Reflection;

namespace PlcDevice
{
	/// <summary>A refusal that goes back to the client as an error packet.</summary>
	internal class DeviceException : Exception
	{
		public DeviceException(uint code, string message) : base(message) { Code = code; }

		public uint Code { get; private set; }
	}

	internal class Device
	{
		public const string Project = "ProConOS_solvaDor.ApplicationName.";
		public const string Globals = "ProConOS_solvaDor.ResGlobalVars.";

		private readonly List<KeyValuePair<Type, object>> services = new List<KeyValuePair<Type, object>>();
		private readonly SecurityHandler securityHandler;

		public readonly Dictionary<short, object> Attributes = new Dictionary<short, object>();
		public readonly Dictionary<string, object> Variables = new Dictionary<string, object>();
		public readonly Dictionary<string, object> InitialValues = new Dictionary<string, object>();
		public readonly List<string> RetainVariables = new List<string>();
		public readonly Dictionary<string, object> ForceList = new Dictionary<string, object>();
		public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
		public CombinedPlcState State = CombinedPlcState.PlcRunning | CombinedPlcState.ErrorsOnClr;

		public Device(string password)
		{
			// The identity, memory and image attributes are fixed values in this stub, and the
			// free sizes do not change when a project is loaded, unlike a real controller, which
			// reports its own hardware, firmware and memory.
			Attributes[(short)StandardDeviceAttributes.Manufacturer] = "Stand-in";
			Attributes[(short)StandardDeviceAttributes.ProductName] = "PLC stand-in";
			Attributes[(short)StandardDeviceAttributes.SolvaDorCpuType] = "x86";
			Attributes[(short)StandardDeviceAttributes.HardwareVersion] = "1.0";
			Attributes[(short)StandardDeviceAttributes.FirmwareVersion] = "2.5";
			Attributes[(short)StandardDeviceAttributes.RuntimeType] = "solvaDor";
			Attributes[(short)StandardDeviceAttributes.SolvaDorMaxApplicationDataSize] = 1048576u;
			Attributes[(short)StandardDeviceAttributes.SolvaDorMaxApplicationRetainDataSize] = 65536u;
			Attributes[(short)StandardDeviceAttributes.SolvaDorMaxApplicationProgramSize] = 2097152u;
			Attributes[(short)StandardDeviceAttributes.SolvaDorTimerResolution] = 1000u;
			Attributes[(short)StandardDeviceAttributes.SolvaDorFreeApplicationDataSize] = 786432;
			Attributes[(short)StandardDeviceAttributes.SolvaDorFreeApplicationProgramSize] = 1572864;
			Attributes[(short)StandardDeviceAttributes.SolvaDorFreeRetainDataSize] = 61440;
			Attributes[(short)StandardDeviceAttributes.SourceOnPlc] = true;
			Attributes[(short)StandardDeviceAttributes.ImageOnPlc] = true;
			Attributes[(short)StandardDeviceAttributes.SolvaDorImageTime] = 1600000000u;
			Attributes[(short)StandardDeviceAttributes.SolvaDorBootProjName] = "Demo";
			Attributes[(short)StandardDeviceAttributes.RetainCRC] = 0u;
			Attributes[(short)StandardDeviceAttributes.SolvaDorLogicAnalyzerState] = (byte)1;

			Define(Project + "ProjectName", "Demo", false);
			Define(Project + "ConfigurationName", "Configuration", false);
			Define(Project + "ResourceName", "Resource", false);
			Define("Solvador.Pcos.Resource.MaxLoadCount", 1000u, false);
			Define("Solvador.Pcos.Resource.LoadCount", 300u, false);
			Define("Solvador.Pcos.Resource.MaxLoadTm", 100u, false);
			Define("Solvador.Pcos.Resource.Tm2MaxLoadCalc", 50u, false);
			Define("Solvador.Pcos.Resource.DefaultCycle", 10000u, false);
			Define(Globals + "Counter", 0, false);
			Define(Globals + "Speed", 1.5f, false);
			Define(Globals + "Enable", false, false);
			Define(Globals + "Saved.Total", 42, true);
			Define(Globals + "Saved.Level", (short)7, true);

			Offer(typeof(IDeviceInfoService2), new DeviceInfoHandler(this));
			DataAccessHandler dataAccess = new DataAccessHandler(this);
			Offer(typeof(IDataAccessService), dataAccess);
			Offer(typeof(IDataAccessService3), dataAccess);
			Offer(typeof(IForceService2), new ForceHandler(this));
			Offer(typeof(IProConOSControlService2), new ControlHandler(this));
			Offer(typeof(ISimpleFileAccessService2), new FileHandler(this));
			Offer(typeof(IEchoService), new EchoHandler());
			if (password != null)
			{
				securityHandler = new SecurityHandler(password);
				Offer(typeof(IBasicSecurityService), securityHandler);
			}
		}

		private void Define(string name, object value, bool retain)
		{
			Variables[name] = value;
			InitialValues[name] = value;
			if (retain)
				RetainVariables.Add(name);
		}

		private void Offer(Type contract, object handler)
		{
			services.Add(new KeyValuePair<Type, object>(contract, handler));
		}

		/// <summary>The handle of a service by its contract's full name, 0 if not offered.</summary>
		public short Lookup(string name)
		{
			for (int i = 0; i < services.Count; i++)
			{
				if (services[i].Key.FullName == name)
					return (short)(i + 1);
			}
			return 0;
		}

		public Type Contract(short handle)
		{
			return handle > 0 && handle <= services.Count ? services[handle - 1].Key : null;
		}

		/// <summary>
		/// Calls the handler's method of the same name and parameters; out values land in args.
		/// </summary>
		public object Call(short handle, MethodInfo method, object[] args)
		{
			object handler = services[handle - 1].Value;
			Type[] types = Array.ConvertAll(method.GetParameters(), p => p.ParameterType);
			MethodInfo implementation = handler.GetType().GetMethod(method.Name, types);
			if (implementation == null)
				throw new DeviceException(Connection.UnknownMethodHandle, "Method not supported: " + method.Name);
			lock (this)
			{
				try
				{
					return implementation.Invoke(handler, args);
				}
				catch (TargetInvocationException ex)
				{
					throw ex.InnerException;
				}
			}
		}

		/// <summary>With a password only the security service may be used before the login.</summary>
		public bool IsAllowed(Type contract)
		{
			return securityHandler == null || securityHandler.IsSecured || contract == typeof(IBasicSecurityService);
		}

		public void Connected()
		{
			if (securityHandler != null)
				securityHandler.Reset();
		}

		/// <summary>A login or logout takes effect once its reply has left.</summary>
		public void AfterReply(ISecurableLayer layer)
		{
			if (securityHandler != null)
				securityHandler.Apply(layer);
		}

		public object Read(string name)
		{
			object value;
			if (ForceList.TryGetValue(name, out value))
				return value;
			if (!Variables.TryGetValue(name, out value))
				throw new DeviceException(0x00000003, "Unknown variable " + name);
			return value;
		}

		public void Write(string name, object value)
		{
			object old;
			if (!Variables.TryGetValue(name, out old))
				throw new DeviceException(0x00000004, "Unknown variable " + name);
			Variables[name] = Convert.ChangeType(value, old.GetType(), System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>Restores the initial values: all of them, or only those that are not retained.</summary>
		public void ResetVariables(bool withRetain)
		{
			foreach (KeyValuePair<string, object> initial in InitialValues)
			{
				if (withRetain || !RetainVariables.Contains(initial.Key))
					Variables[initial.Key] = initial.Value;
			}
		}

		/// <summary>
		/// A downloaded project image: its retain signature becomes the device's RetainCRC.
		/// </summary>
		public void LoadImage(byte[] image)
		{
			// In this stub a downloaded image only sets the retain signature and the program in it
			// is neither loaded nor run, unlike a real controller, which takes the downloaded
			// project as its program.
			using (MetaData metaData = MetaData.Create(image))
				Attributes[(short)StandardDeviceAttributes.RetainCRC] = metaData.Header.RetainSignature;
		}

		public uint CombinedStates
		{
			get
			{
				CombinedPlcState states = State | CombinedPlcState.SourceOnClr;
				if (ForceList.Count > 0)
					states |= CombinedPlcState.ForceListAvailable;
				return (uint)states;
			}
		}
	}
}
