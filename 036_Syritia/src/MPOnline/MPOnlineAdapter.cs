using System;
using System.IO;
using System.Windows.Forms;
using Syritia.Components.CommonDialogs;
using Syritia.Online;
using Syritia.Online.Services;
using Syritia.Properties;
using Syritia.Solvador.Common.PouInfo;
using Syritia.Solvador.Common.VersionHandling;
using Wire = Syritia.Remoting.Services;

namespace Syritia.MPOnline
{
	/// <summary>
	/// The online side of one solvaDor resource, as the engineering program calls it: connects with
	/// the PLC login, shows the PLC info screen, starts and stops the PLC, keeps the retain values
	/// over a download and transfers files.
	/// </summary>
	/// <remarks>
	/// The communication parameter is the binding of the resource, e.g.
	/// "DLL SOCOMM.DLL -ip127.0.0.1 -p41100 -to5000". Message boxes take the host's window
	/// (Handle) as owner.
	/// </remarks>
	public class MPOnlineAdapter : IWin32Window, IDisposable
	{
		private readonly string configurationName;
		private readonly string resourceName;
		private readonly string communicationParameter;
		private readonly RemotingChannel channel;
		private readonly Security security = new Security();
		private RetainManager retainManager;
		private DownloadHelper downloadHelper;

		public MPOnlineAdapter(string configurationName, string resourceName, string communicationParameter)
		{
			this.configurationName = configurationName;
			this.resourceName = resourceName;
			this.communicationParameter = communicationParameter;
			channel = new RemotingChannel(communicationParameter);
		}

		/// <summary>
		/// Raised by GetFileTransferState when a download ended with an error.
		/// </summary>
		public event DownloadFailedEventHandler DownloadFailed;

		public IntPtr Handle { get; set; }

		public IOnlineChannel Channel
		{
			get { return channel; }
		}

		/// <summary>
		/// The compiled project's POUs and the resource's profile, for the memory figures of the
		/// info screen; both may stay null.
		/// </summary>
		public PouInfoList PouInfoList { get; set; }

		public ResourceProfile ResourceProfile { get; set; }

		private T Service<T>() where T : class
		{
			return (T)channel.GetService(typeof(T));
		}

		/// <summary>
		/// Connects and logs in (asking for the password when the device is secured); false when
		/// the login failed or was cancelled, and the connection is closed again.
		/// </summary>
		public bool Connect()
		{
			channel.Connect();
			if (security.StartSecurity(channel, configurationName, resourceName, communicationParameter))
				return true;
			channel.Disconnect();
			return false;
		}

		public void Disconnect()
		{
			security.StopSecurity();
			channel.Disconnect();
		}

		public bool IsConnected()
		{
			return channel.IsConnected;
		}

		public bool IsSecureLoggedIn()
		{
			return channel.IsConnected && security.IsSecureLoggedIn;
		}

		/// <summary>
		/// Ends the secured session; the next Connect asks for the password again.
		/// </summary>
		public void SecureLogout()
		{
			security.StopSecurity();
			security.SecureLogout();
		}

		/// <summary>
		/// The device's combined states, uint.MaxValue when they cannot be read.
		/// </summary>
		public uint GetCombinedServerStates()
		{
			try
			{
				return Convert.ToUInt32(Service<IDeviceInfoService>().GetAttribute(DeviceInfoServiceAttributeIds.PLC_STATE));
			}
			catch (SyritiaCommunicationException)
			{
				return uint.MaxValue;
			}
		}

		public bool Start(StartMode mode)
		{
			IPlcControlService control = Service<IPlcControlService>();
			return Call(() =>
			{
				if (mode == StartMode.ColdStart)
					control.EndColdStart(control.BeginColdStart(null, null));
				else if (mode == StartMode.WarmStart)
					control.EndWarmStart(control.BeginWarmStart(null, null));
				else
					control.EndHotStart(control.BeginHotStart(null, null));
			});
		}

		public bool Stop()
		{
			IPlcControlService control = Service<IPlcControlService>();
			return Call(() => control.EndStop(control.BeginStop(null, null)));
		}

		public bool Reset()
		{
			IPlcControlService control = Service<IPlcControlService>();
			return Call(() => control.EndReset(control.BeginReset(null, null)));
		}

		public void ClearErrors()
		{
			Service<Wire.IProConOSControlService2>().ClearErrors();
		}

		public void ClearForceList()
		{
			IForceService force = Service<IForceService>();
			force.EndUnforceAll(force.BeginUnforceAll(null, null));
		}

		private static bool Call(Action call)
		{
			try
			{
				call();
				return true;
			}
			catch (SyritiaCommunicationException)
			{
				return false;
			}
		}

		/// <summary>
		/// Shows the PLC info screen until the user closes it.
		/// </summary>
		/// <param name="resetAllBreakpoints">Whether the breakpoints are to be reset after a download.</param>
		public void ShowInfoDialog(out bool resetAllBreakpoints)
		{
			using (ResourceInfoControl control = new ResourceInfoControl())
			using (ControlDialog dialog = new ControlDialog(Resources.DeviceProperties, control))
			{
				control.Init(channel, PouInfoList, ResourceProfile);
				dialog.ShowDialog(this);
				resetAllBreakpoints = control.ResetBreakpoints;
			}
		}

		/// <summary>
		/// Before a download: compares the retain layout of the device with the project image and
		/// reads the retain values that keep their meaning. True when the retain area will be
		/// initialized by the download.
		/// </summary>
		public bool BackupRetainVariables(string resourceImageFileName)
		{
			retainManager = new RetainManager(this, resourceName);
			return retainManager.BackupRetainDataForDownloadProject(resourceImageFileName);
		}

		/// <summary>
		/// After the download: initializes the retain area if the backup said so and writes the
		/// saved values back.
		/// </summary>
		public void RestoreRetainVariables()
		{
			if (retainManager == null)
				return;
			if (retainManager.InitRetainVariableNeeded)
				Service<Wire.IProConOSControlService2>().InitRetainVariables();
			if (retainManager.RestoreRetainVariableNeeded)
				retainManager.RestoreRetainData();
			retainManager = null;
		}

		public void CancelRestoreRetainVariables()
		{
			retainManager = null;
		}

		/// <summary>
		/// Starts the download of sourceFile to destinationFile on the device the first time it
		/// is asked for, then reports its progress; false when the download failed.
		/// </summary>
		public bool GetFileTransferState(string sourceFile, string destinationFile, out int percent, out bool finished)
		{
			if (downloadHelper == null)
			{
				downloadHelper = new DownloadHelper(Service<IPlcControlService>(), sourceFile, destinationFile);
				downloadHelper.StartAsync();
			}
			percent = downloadHelper.Percent;
			finished = downloadHelper.Finished;
			if (!finished)
				return true;

			Exception error = downloadHelper.Error;
			downloadHelper = null;
			if (error == null)
				return true;
			DownloadFailedEventHandler failed = DownloadFailed;
			if (failed != null)
				failed(this, new DownloadFailedEventArgs(destinationFile, error));
			return false;
		}

		internal uint GetRetainCRC()
		{
			return Convert.ToUInt32(Service<IDeviceInfoService>().GetAttribute((short)Wire.StandardDeviceAttributes.RetainCRC));
		}

		/// <summary>
		/// The content of a file on the device, null when it cannot be read.
		/// </summary>
		internal byte[] Upload(string fileName)
		{
			IPlcControlService control = Service<IPlcControlService>();
			using (MemoryStream content = new MemoryStream())
			{
				FileError error = control.EndUpload(control.BeginUpload(fileName, content, null, null, null));
				return error == FileError.NoError ? content.ToArray() : null;
			}
		}

		/// <summary>
		/// The raw values of the list's variables, end to end; null when they cannot be read.
		/// </summary>
		internal byte[] ReadRawVariablesList(VariableList varList)
		{
			try
			{
				byte[] values;
				uint result = Service<Wire.IDataAccessService>().StartReadRawDataList(
					varList.StringFieldSize, varList.StringTokenCount, varList.TokenCount, varList.StreamMemory.ToArray(), out values);
				return result == 0 ? values : null;
			}
			catch (SyritiaCommunicationException)
			{
				return null;
			}
		}

		internal bool OverwriteRawVariablesList(VariableList varList, byte[] values)
		{
			try
			{
				return Service<Wire.IDataAccessService>().StartWriteRawDataList(
					varList.StringFieldSize, varList.StringTokenCount, varList.TokenCount, varList.StreamMemory.ToArray(), values) == 0;
			}
			catch (SyritiaCommunicationException)
			{
				return false;
			}
		}

		public void Dispose()
		{
			Disconnect();
		}
	}
}
