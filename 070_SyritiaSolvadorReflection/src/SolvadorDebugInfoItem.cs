using System.Runtime.CompilerServices;
using Syritia.Solvador.ExternalInterface;

namespace Syritia.Solvador.Reflection
{
	/// <summary>
	/// Represents a debug info item of an Solvador method
	/// </summary>
	public class SolvadorDebugInfoItem
	{
        /// <summary>
        /// Constructs the object given the pointer to unmanaged structures solvaDorMethod and solvaDorDebugInfoItem
        /// </summary>
        public unsafe SolvadorDebugInfoItem(solvaDorMethod *pMethod, solvaDorDebugInfoItem *pDebugInfo)
		{
			// Both pointers are stored without checks; no MetaData is held, so nothing here guards
			// their lifetime.
			m_pMethod = pMethod;
			m_pDebugInfo = pDebugInfo;
		}

		private unsafe solvaDorMethod * m_pMethod;			//! Method that has the debug info
		private unsafe solvaDorDebugInfoItem * m_pDebugInfo;//! Debug info item
	}
}
