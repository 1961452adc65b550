/*
 * Exception carrying an application name, platform version, solution name and solution version.
 * The four-value constructor builds its message from a resource pattern. GetObjectData and the
 * protected constructor carry the four values across serialization, so the two must use the same
 * keys.
 */
using System;
using System.Security.Permissions;
using System.Runtime.Serialization;
using System.Globalization;

namespace Syritia.ObjectStore.Model
{
	[Serializable]
	public class SolutionVersionException : Exception
	{
		string applicationName;
		Version platformVersion;
		string solutionName;
		Version solutionVersion;

		public string ApplicationName
		{
			get { return this.applicationName; }
		}

		public Version PlatformVersion
		{
			get { return this.platformVersion; }
		}

		public string SolutionName
		{
			get { return this.solutionName; }
		}

		public Version SolutionVersion
		{
			get { return this.solutionVersion; }
		}

		/// <summary>
		/// This and the next two standard constructors leave all four fields null.
		/// </summary>
		public SolutionVersionException()
			: base()
		{
		}

		public SolutionVersionException(string message)
			: base(message)
		{
		}

		public SolutionVersionException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		/// <summary>
		/// The pattern receives its arguments in this order: solution name, solution version,
		/// application name, platform version. So {0} to {3} map in that order, and the text is
		/// formatted with the current UI culture.
		/// </summary>
		public SolutionVersionException(string applicationName, Version platformVersion, string solutionName, Version solutionVersion)
			: base(string.Format(CultureInfo.CurrentUICulture, Properties.Resources.SolutionVersionException, solutionName, solutionVersion, applicationName, platformVersion))
		{
			this.applicationName = applicationName;
			this.platformVersion = platformVersion;
			this.solutionName = solutionName;
			this.solutionVersion = solutionVersion;
		}

		/// <summary>
		/// Keys must match those written in GetObjectData; a missing key makes deserialization
		/// throw SerializationException.
		/// </summary>
		protected SolutionVersionException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			this.applicationName = info.GetString("applicationName");
			this.platformVersion = (Version)info.GetValue("platformVersion", typeof(Version));
			this.solutionName = info.GetString("solutionName");
			this.solutionVersion = (Version)info.GetValue("solutionVersion", typeof(Version));
		}

		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		public override void  GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The base call stores the message and other Exception data before the four extra
			// values are added.
			base.GetObjectData(info, context);
			info.AddValue("applicationName", this.applicationName);
			info.AddValue("platformVersion", this.platformVersion);
			info.AddValue("solutionName", this.solutionName);
			info.AddValue("solutionVersion", this.solutionVersion);
		}
	}
}
