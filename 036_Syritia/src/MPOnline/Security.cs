using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Syritia.Online;
using Syritia.Online.Services;
using Syritia.Security.Authentication;
using Syritia.Security.Cryptography;
using System.Security;
using System.Runtime.InteropServices;

namespace Syritia.MPOnline
{
	public class Security
	{
		#region PlcID

		private class PlcID
		{
			internal string configuration;
			internal string resource;
			string communicationParameter;

			internal PlcID (string configuration, string resource, string communicationParameter)
			{
				this.configuration = configuration;
				this.resource = resource;
				this.communicationParameter = communicationParameter;
			}

			public override string ToString ()
			{
				return configuration + "." + resource + " => " + communicationParameter;
			}
		}

		#endregion
		#region LoginData

		private class LoginData
		{
			SecureString userPassword;
			internal readonly PlcID plcID;

			// OemPassword:
			//		- is the password in both cases when it has been either return by the Prologue
			//		- or extracted from login.usr to be returned by the authentication service.
			// It has to be stocked in SecueString to prevent notepad to read the password in memory.
			// But also the prologue needs the OemPassword to be cleared, which is not possible with SecureString
			// The only reliable is to keep this SecureString only during the time of usage
			internal SecureString oemPassword;
			// NextLogin:
			//		Date to wait until to succeed next login
			//		Is needed to prevent the firmware to lock the access and have
			//		to reboot the controller
			private DateTime nextLogin = DateTime.MinValue;
			internal string user = string.Empty;
			internal DialogResult DialogResult = DialogResult.OK;

			internal LoginData (PlcID plcID)
			{
				this.plcID = plcID;
			}

			internal SecureString UserPassword
			{
				get
				{
					return userPassword;
				}
				set
				{
					userPassword = value;
					oemPassword = null;
				}
			}

			internal SecureString GetPasswordForSecurityService ()
			{
				// The OEM password from the prologue wins over the typed one and is used once
				// only, then dropped from memory.
				SecureString ss = !IsEmpty (oemPassword) ? oemPassword : userPassword;
				oemPassword = null;
				return ss;
			}

			internal bool IsReady
			{
				get
				{
					// Ready only when no waiting time remains before the next attempt.
					return Delay == 0;
				}
			}

			internal int Delay
			{
				get
				{
					int n = 0;
					if (nextLogin > DateTime.Now)
					{
						// Adds one second so a truncated fraction never reports 0 too early, e.g.
						// 2.4 s left gives 3.
						n = 1 + (int)(nextLogin - DateTime.Now).TotalSeconds; // to be sure there is no rounding problem
					}
					return n;
				}
				set
				{
					// Negative values are treated as positive, so -5 also means wait 5 seconds.
					nextLogin = DateTime.Now + TimeSpan.FromSeconds (Math.Abs(value));
				}
			}

			internal void Wait ()
			{
				while (!IsReady)
				{
					// Keeps the UI responsive while polling every 100 ms until the waiting time
					// ends.
					Application.DoEvents ();
					System.Threading.Thread.Sleep (100);
				}
			}
		}

		#endregion

		static bool IsEmpty (SecureString ss)
        {
			return ss == null || ss.Length == 0;
        }

		public static void ClearLoginData ()
		{
			lock (logins)
			{
				logins.Clear ();
			}
		}

		/// <summary>
		/// Login state is shared across instances per controller key, so waiting times survive a
		/// new Security object; guarded by its own lock.
		/// </summary>
		static Dictionary<string, LoginData> logins = new Dictionary<string, LoginData> ();
		IBasicSecurityService securityService;
		LoginData data;

		private static LoginData CreateLoginData (PlcID plcID)
		{
			LoginData data;
			string key;
			lock (logins)
			{
				// The key combines configuration, resource and communication parameter, e.g.
				// "Cfg.Res => param".
				key = plcID.ToString ();
				if (!logins.TryGetValue (key, out data))
				{
					data = new LoginData (plcID);
					logins[key] = data;
				}
			}
			return data;
		}

		private void ResetLoginData ()
		{
			if (data != null)
			{
				lock (logins)
				{
					logins.Remove (data.plcID.ToString ());
				}
				data = null;
			}
		}

		private DialogResult LoginDialog ()
		{
			data.DialogResult = DialogResult.OK;

			// A stored password means the previous login succeeded, so the dialog is skipped and
			// the same secret is reused.
			if (IsEmpty (data.UserPassword)) // otherwise it's secret data verified by prologue
			{
				// Any leftover OEM password from an earlier prologue must not be sent with newly
				// typed credentials.
				data.oemPassword = null;
				SecureLoginForm login = new SecureLoginForm ();
				login.Configuration = data.plcID.configuration;
				login.Resource = data.plcID.resource;
				login.User = data.user;
				data.DialogResult = login.ShowDialog ();
				if (data.DialogResult == DialogResult.OK)
				{
					data.user = login.User;
					data.UserPassword = login.Password;
					// An empty password is replaced by a fixed non-empty value so IsEmpty still
					// treats the user as having answered the dialog.
					if (IsEmpty (login.Password))
					{
						// no password
						SecureString ss = new SecureString ();
						char c;
						string s = "\n \r";
						for (int i = 0; i < s.Length; i++)
						{
							c = s[i];
							ss.AppendChar (c);
						}
						data.UserPassword = ss;
					}
				}
			}
			return data.DialogResult;
		}

		private static SensitiveData SecureStringToSensitiveData (SecureString ss)
		{
			SensitiveData sd = null;
			byte[] password = null;
			char[] passwordText = null;
			IntPtr valuePtr = IntPtr.Zero;

			try
			{
				// this Marshal function unencrypt the data and return it in an IntPtr
				valuePtr = Marshal.SecureStringToGlobalAllocUnicode (ss);

				// transform the IntPtr into a char array
				passwordText = new char[ss.Length];
				Marshal.Copy (valuePtr, passwordText, 0, ss.Length);

				// store the UTF8 encoding of these chars into sensitive data
				password = System.Text.Encoding.UTF8.GetBytes (passwordText);
				sd = new SensitiveData (password);
			}
			finally
			{
				// clear the all sensitive data in order to not be able to read password in memory
				if (password != null)
				{
					// Cleared in finally so the plain password is wiped even if encoding or
					// SensitiveData construction throws.
					Array.Clear (password, 0, password.Length);
				}
				if (passwordText != null)
				{
					Array.Clear (passwordText, 0, passwordText.Length);
				}
				if (valuePtr != IntPtr.Zero)
				{
					Marshal.ZeroFreeGlobalAllocUnicode (valuePtr);
				}
			}
			return sd;
		}

        private bool SecureLogin (IOnlineChannel channel)
		{
			bool ok = false;
			bool serviceQueried = true;

			try
			{
				securityService = (IBasicSecurityService)channel.GetService (typeof (IBasicSecurityService));
			}
			catch(Exception)
			{
				securityService = null;
				serviceQueried = false;
			}

			if (!serviceQueried)
			{
				// security state unknown => login not possible
				ok = false;
			}
			else if (securityService == null)
			{
				// not secured
				ok = true;
			}
			else if(LoginDialog() == DialogResult.OK)
			{
				SensitiveData sd = null;
				try
				{
					sd = SecureStringToSensitiveData (data.GetPasswordForSecurityService ());

					// get authentication object from login and password
					SharedSecretCredentials c;
					c = new SharedSecretCredentials (data.user, sd);

					int delay = securityService.StartSecurity (c, DataProtectionTargets.UserProgram);
					ok = delay == 0;
					// The delay returned by the controller is stored so the next attempt waits
					// long enough to avoid locking it.
					data.Delay = delay;
				}
				catch(Exception)
				{
					// Any failure still enforces a 5 second pause before the next try.
					data.Delay = 5;
				}
				finally
                {
					if (sd != null)
						sd.Clear ();
                }
			}

			return ok;
		}
		private bool Prologue (IOnlineChannel channel)
		{
			bool ok = false;
			if (channel.IsPrologueNecessary)
			{
				if (LoginDialog () == DialogResult.OK)
				{
					int n = 0;
					// On success the controller returns the OEM password into data, which
					// SecureLogin then prefers over the user password.
					if (channel.Prologue (data.user, data.UserPassword, out data.oemPassword, out n))
					{
						ok = true;
					}
					else
					{
						data.Delay = n;
					}
				}
			}
			else
			{
				ok = true;
			}
			return ok;
		}
		private bool TryLogin (IOnlineChannel channel)
		{
			bool ok = false;
			if (Prologue (channel))
			{
				ok = SecureLogin (channel);
			}
			return ok;
		}

		private bool StartSecurity (IOnlineChannel channel)
		{
			bool ok = false;
			if (IsEmpty(data.UserPassword))
			{
				ok = TryLogin (channel);
			}
			else
			{
				ok = TryLogin (channel); // try with the saved password
				if (!ok)
				{
					// remove password for two reason
					//		- prologue doesn't work with encrypt password
					//		- SecureLogin doesn't work with OemPassword (see field description)
					// otherwise Prologue locks the controller
					data.UserPassword = new SecureString ();

					// Only retries immediately when the wait is short; a longer wait returns
					// failure and leaves the retry to the user.
					if (data.Delay < 3)
					{
						data.Wait ();
						// The password was just cleared, so this attempt asks through the dialog
						// and cannot recurse into another retry.
						ok = TryLogin (channel); // end of loop is guaranteed by second login
					}
				}
			}
			return ok;
		}

		internal bool StartSecurity (IOnlineChannel channel, string configurationName, string resourceName, string communicationParameter)
		{
			bool ok = false;
			bool delayWaitNecessary = false;
			try
			{
				StopSecurity ();
				data = CreateLoginData (new PlcID (configurationName, resourceName, communicationParameter));

				if (data.IsReady)
				{
					ok = StartSecurity (channel);
					if (!ok && data.DialogResult == DialogResult.OK)
					{
						// Shown only when the user confirmed the dialog; cancelling gives no
						// failure message.
						string s = string.Format (Properties.Resources.RepeatSecureLogin, data.Delay);
						MessageBox.Show (s, Properties.Resources.SecureLoginFailed);
					}
				}
				else
				{
					// Attempting now would hit the controller's lockout, so the existing waiting
					// time is kept unchanged.
					delayWaitNecessary = true; // impossible to try => no delay
				}
			}
			finally
			{
				if (!ok)
				{
					// After a real failed attempt, at least 5 seconds must pass before the next
					// one.
					if (!delayWaitNecessary && data.Delay < 5)
					{
						data.Delay = 5;
					}
					StopSecurity ();
					// force asking for password until successfull
					data.UserPassword = new SecureString ();
				}
			}
			return ok;
		}

		internal void StopSecurity ()
		{
			try
			{
				if (securityService != null)
				{
					securityService.StopSecurity ();
				}
			}
			catch (Exception) // ignore any error
			{
			}
			finally
			{
				securityService = null;
			}
		}

		internal bool IsSecureLoggedIn
		{
			get
			{
				return !IsEmpty (data.UserPassword) && securityService != null;
			}
		}

		internal string UserName
		{
			get
			{
				return data.user;
			}
		}

		internal void SecureLogout ()
		{
			data.UserPassword = new SecureString ();
			// Forces a 3 second pause before logging in again, which is under the limit that
			// allows the automatic retry.
			data.Delay = 3;
		}

		internal bool IsReady ()
		{
			bool ok = true;
			if (data != null)
			{
				ok = data.IsReady;
			}
			return ok;
		}

		internal void ResetDelay ()
		{
			if (data != null)
			{
				data.Delay = 0;
			}
		}
	}
}
