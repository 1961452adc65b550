namespace Syritia.Fdt.Mediator
{
    using System.Collections.Generic;
    using Syritia.Fdt.Container;

    /// <summary>
    /// IDtmSelectionService.
    /// </summary>
    public interface IDtmSelectionService
    {
        /// <summary>
        /// SelectDTM that can be used by a DTM when they want to open another DTM.
        /// </summary>
        /// <param name="fdtContainer">Container.</param>
        /// <param name="projectNode">projectNode.</param>
        /// <returns>selected DTM.</returns>
        IDtmProxy SelectDtm(ISyritiaFdtContainer fdtContainer, IProjectNode projectNode);

        /// <summary>
        /// SelectDTM that can be used by a DTM when they want to open another DTM.
        /// </summary>
        /// <param name="devices">Lists of devices.</param>
        /// <returns>selected DTM.</returns>
        IDtmProxy SelectDtm(IEnumerable<IDtmProxy> devices);
    }
}
