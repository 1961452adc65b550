namespace Syritia.Fdt.Mediator
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Interface for doing FDT function.
    /// </summary>
    public interface IFdtMediatorDeactivatedMenuEntry
    {
        /// <summary>
        /// Method to get the functions of the context menu of a Dtm that must not be executed.
        /// See also IDTMContextMenu How to do that.
        /// </summary>
        /// <param name="progId">ProgId of the Dtm for which the context menu should be received from.</param>
        /// <returns>List of function names wich must not be executed for the device with this Dtm.</returns>
        IList<string> GetDeactivatedMenuEntriesforDtm(string progId);
    }
}
