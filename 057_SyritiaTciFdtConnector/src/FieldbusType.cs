namespace Syritia.Tci.FdtConnector
{
	///<summary>
	/// Represent the Fieldbus type Profibus or Profinet.
	/// </summary>
	public enum FieldbusType
	{
		/// <summary>
		/// ProfibusDP.
		/// </summary>
		Profibus,
        
		/// <summary>
		/// Profinet.
		/// </summary>
		Profinet
	}
}
