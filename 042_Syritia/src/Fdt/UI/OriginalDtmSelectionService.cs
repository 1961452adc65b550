namespace Syritia.Fdt.UI
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    using Syritia.Fdt.Container;
    using Syritia.Fdt.Container.XmlWrapper;
    using Syritia.Fdt.Mediator;
    using Syritia.Fdt.UI.Controls;

    /// <summary>
    /// Implementation for the AddDTMDialog
    /// </summary>
    public class OriginalDtmSelectionService : IDtmSelectionService
    {
        /// <summary>
        /// Show the dtm selection dialog.
        /// </summary>
        /// <param name="fdtContainer">
        /// The fdt container to retrieve <see cref="IDtmProxy"/>s from.
        /// </param>
        /// <param name="projectNode">Node of other DTM that wants to see dialog</param>
        /// <returns>
        /// Returns the selected <see cref="IDtmProxy"/> or
        /// null, if the user canceled the selection process.
        /// </returns>
        public IDtmProxy SelectDtm(ISyritiaFdtContainer fdtContainer, IProjectNode projectNode)
        {
            AddDTMSelectionDialog dialog = new AddDTMSelectionDialog(fdtContainer, projectNode);

            // Anything other than OK, including closing the window, counts as a cancel and returns
            // null.
            dialog.ShowDialog();
            if (dialog.DialogResult == DialogResult.OK)
            {
                // A clone of the selected proxy is returned, so the caller does not share the
                // instance the dialog holds.
                return dialog.SelectedDtm.Clone() as IDtmProxy;
            }

            return null;
        }

        /// <summary>
        /// Selection from a given list of devices is not supported by this service.
        /// </summary>
        /// <param name="devices">The devices.</param>
        /// <returns>Never returns.</returns>
        public IDtmProxy SelectDtm(IEnumerable<IDtmProxy> devices)
        {
            // This service only supports selection through the dialog.
            throw new NotSupportedException();
        }
    }
}
