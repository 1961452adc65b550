using System;
using System.Xml.Serialization;

namespace Syritia.SignalConnection
{
	/// <summary>
	/// Signalreference of a connected ConnectableSignal.
	/// </summary>
	public class ConnectedSignal
	{
		/// <summary>
		/// Plain fields with a parameterless constructor so XmlSerializer can recreate the
		/// reference from its attributes.
		/// </summary>
		string signalProviderSystemName;
		string signalSystemName;
		string displayName;

		/// <summary>
		/// Needed by XmlSerializer, and it leaves all members null.
		/// </summary>
		public ConnectedSignal()
		{
		}

		/// <summary>
		/// Initializes ConnectedSignal.
		/// </summary>
		/// <param name="displayName">Display name of the connected signal.</param>
		/// <param name="signalSystemName">SystemName of the connected signal. May be null.</param>
		/// <param name="providerSystemName">SystemName of the signal provider owning the connected signal. May be null.</param>
		/// <param name="displayPath">Hierarchical display path of the signal.</param>
		public ConnectedSignal( string displayName, string signalSystemName, string providerSystemName, string displayPath )
		{
			this.displayName = displayName;
			this.signalSystemName = signalSystemName;
			this.signalProviderSystemName = providerSystemName;
			// Only the ConnectableSignal argument is null-checked. The string values are stored as
			// given.
			DisplayPath = displayPath;
		}

		/// <summary>
		/// Initializes ConnectedSignal.
		/// </summary>
		/// <param name="signal">Connectable signal.</param>
		/// <param name="displayPath">Hierarchical display path of the signal.</param>
		public ConnectedSignal( ConnectableSignal signal, string displayPath )
		{
			// The signal must not be null. The display path, however, may be null.
			if( signal == null )
			{
				throw new ArgumentNullException( "signal" );
			}
            
			// Takes a snapshot of the signal's values. Later renames of the signal are not
			// reflected in this object.
			this.displayName = signal.DisplayName;
			DisplayPath = displayPath;
			this.signalSystemName = signal.SystemName;
			this.signalProviderSystemName = signal.SignalProviderSystemName;
		}

		/// <summary>
		/// Gets the SystemName of the ISignalProvider owning the connected signal.
		/// </summary>
		[XmlAttribute]
		public string SignalProviderSystemName
		{
			get { return signalProviderSystemName; }
			set { signalProviderSystemName = value; }
		}

		/// <summary>
		/// Gets the system name of the connected signal. May be null.
		/// </summary>
		[XmlAttribute]
		public string SignalSystemName
		{
			get { return signalSystemName; }
			set { signalSystemName = value; }
		}

		/// <summary>
		/// Display name of the connected signal.
		/// </summary>
		[XmlAttribute]
		public string DisplayName
		{
			get { return displayName; }
			set { displayName = value; }
		}
		
		
		/// <summary>
		/// Gets the hierarchical display path of the signal.
		/// </summary>
		[XmlAttribute]
		public string DisplayPath
		{
			get;
			set;
		}
	}
}
