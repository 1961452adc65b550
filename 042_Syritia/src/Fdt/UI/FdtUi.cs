using System;
using Syritia.Fdt.Container;
using Syritia.Fdt.UILib;

namespace Syritia.Fdt.UI
{
	#region Delegates
	/// <summary>
	/// Function delegate. Returns the FDT channel proxy selected for the request.
	/// </summary>
	public delegate IFdtChannelProxy FdtChannelProxySelectionRequiredEventHandler(object sender, FdtChannelProxySelectionRequiredEventArgs e);

    /// <summary>
    /// Action delegate. Indicates that last operation (or action) was aborted.
    /// </summary>
    public delegate void AbortOperationDelegate();
	#endregion

	#region Enums
    /// <summary>
    /// Values are explicit, so reordering the members leaves each member's number unchanged.
    /// </summary>
    enum FilterTypes
    {
        VENDOR	    = 0,
        PROTOCOL	= 1,
        TYPE	    = 2,
        GROUP	    = 3
    };

    enum EventAttachStatus
    {
        /// <summary>
        /// NoEventsAttached is zero, so a default value of this type means no events are attached.
        /// </summary>
        NoEventsAttached = 0,
        EventsAttached = 1
    }
    #endregion
}
