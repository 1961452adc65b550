/*
 * Forwards variable list reads and writes to the MPOnlineAdapter it was built with; CreateList
 * only returns a new empty VariableList.
 */
using Syritia.Remoting;
using Syritia.Remoting.Services;

namespace Syritia.MPOnline
{
    public class VariableListManager
    {
        #region Private member
		private MPOnlineAdapter onlineAdapter;
        #endregion

		#region Constructor
		public VariableListManager(MPOnlineAdapter adapter)
		{
			onlineAdapter = adapter;
		}
		#endregion

        #region Public methods
        public byte[] ReadRawList(VariableList varList)
        {
            return onlineAdapter.ReadRawVariablesList(varList);
        }
        
        /// <summary>
        /// Returns the adapter's result unchanged; RetainManager stops restoring at the first
        /// false.
        /// </summary>
        public bool WriteRawList(VariableList varList, byte[] values)
        {
        	return onlineAdapter.OverwriteRawVariablesList(varList, values);
        }
		
		public VariableList CreateList()
		{
			return new VariableList();
		}
		#endregion
    }
}
