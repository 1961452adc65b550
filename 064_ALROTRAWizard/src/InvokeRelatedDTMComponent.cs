using System.ComponentModel;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.UIFramework;

namespace ALROTRA.Wizard
{
    /// <summary>
    /// Behind the command Device.InvokeRelatedDTM: opens the DTM related to the selected device, that
    /// is the communication DTM through which the device is reached.
    /// </summary>
    internal class InvokeRelatedDTMComponent
    {
        private ISite m_site;

        public InvokeRelatedDTMComponent( ISite site )
        {
            m_site = site;
        }

        /// <summary>
        /// The communication DTM above the selected device DTM, or null.
        /// </summary>
        private IDtmProxy getRelatedDtm()
        {
            IUIFramework2 uiFramework = m_site.GetService( typeof( IUIFramework2 ) ) as IUIFramework2;
            SelectionObject selection = uiFramework == null ? null : uiFramework.SelectedObject as SelectionObject;
            IDtmProxy device = selection == null ? null : selection.SelectedObject as IDtmProxy;
            if( device == null || device.DtmType != DtmType.DeviceDtm )
            {
                return null;
            }
            return device.ParentDtm;
        }

        /// <summary>
        /// With stateOnly, only tells whether the command can run; else opens the related DTM.
        /// </summary>
        internal CommandStates invokeCommand( bool stateOnly )
        {
            IDtmProxy related = getRelatedDtm();
            if( related == null )
            {
                return CommandStates.Disabled;
            }
            if( !stateOnly )
            {
                related.InvokeDefaultStandardFunction();
            }
            return CommandStates.Enabled;
        }
    }
}
