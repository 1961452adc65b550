using System;

namespace Solvador {
	/// <summary>
	/// Dynamic Configuration Management class.
	/// </summary>
	/// <remarks>
	///	This class can be used to implement application
	/// self-configuration. Network node creates an instance
	/// of child class of Nordetra and registers it by using NordetraAgent,
	/// and calls <see cref="Prolog"/> first time. After that, it calls <see cref="Change"/> on every
	/// change of OPC variables within the range of Nordetra instance.
	///	</remarks>	
	[Managed]
	public class NordetraNonGeneric {

		/// <summary>
		/// Dynamic Configuration Management routine to initialize
		/// the functionality.
		/// </summary>
		/// <param name="o">
		/// The instance which is bound to the configure agent.
    /// </param>
    [Export]
    public virtual bool Prolog(Object o) { return true; }
		/// <summary>
		/// Dynamic Configuration Management routine to check whether
		/// undesired change occurs in OPC variables.
		/// </summary>
		/// <param name="o">
		/// The instance which is bound to the configure agent. Altered
		/// when the configure agent is executed next time.
    /// </param>
    [Export]
    public virtual void Change(Object o) { }
		/// <summary>
		/// Dynamic Configuration Management routine to return data base.
		/// </summary>
		/// <param name="o">
		/// The instance which is bound to the configure agent.
    /// </param>
    [Export]
    public virtual void Epilog(Object o) { }
	}
}
