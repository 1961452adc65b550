using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace ALROTRA.Wizard
{
    /// <summary>
    /// Gives the wizard the DTMs of the FDT container's catalog: the device DTMs, and the
    /// communication DTMs that reach a device's bus.
    /// </summary>
    public class DtmCatalogSupport
    {
        /// <summary>
        /// The list section of <see cref="WizardProgIdFilterConfigurationList"/> items: the ProgIds
        /// (or their beginnings) of the communication DTMs that the wizard offers for going online.
        /// </summary>
        public const string ProgIdFilterSectionName = "LE.Wizard.ProgIdFilter";

        private ISite m_site;

        public DtmCatalogSupport( ISite site )
        {
            m_site = site;
        }

        /// <summary>
        /// The communication DTMs (true) or the device DTMs (false) of the catalog.
        /// </summary>
        public IList<IDtmProxy> getDtmList( bool communicationDtms )
        {
            List<IDtmProxy> dtms = new List<IDtmProxy>();
            ISyritiaFdtContainer fdtContainer = m_site.GetService( typeof( ISyritiaFdtContainer ) ) as ISyritiaFdtContainer;
            if( fdtContainer == null || fdtContainer.DtmCatalog == null )
            {
                return dtms;
            }

            DtmType wanted = communicationDtms ? DtmType.CommunicationDtm : DtmType.DeviceDtm;
            foreach( IDtmProxy dtm in fdtContainer.DtmCatalog.DtmTypes )
            {
                if( dtm.DtmType == wanted )
                {
                    dtms.Add( dtm );
                }
            }
            return dtms;
        }

        /// <summary>
        /// The DTMs that offer one of the buses that the device requires, as offered for going online.
        /// </summary>
        public IList<IDtmProxy> getDtmList( bool communicationDtms, ReadOnlyCollection<IBusCategory> busCategories )
        {
            bool showingReducedList;
            return getDtmList( communicationDtms, busCategories, true, out showingReducedList );
        }

        /// <summary>
        /// The DTMs that offer one of the buses that the device requires. Online, only those that the
        /// ProgId filter names are kept; showingReducedList tells that the filter left some out.
        /// </summary>
        public IList<IDtmProxy> getDtmList( bool communicationDtms, ReadOnlyCollection<IBusCategory> busCategories, bool online, out bool showingReducedList )
        {
            showingReducedList = false;
            List<IDtmProxy> dtms = new List<IDtmProxy>();
            WizardProgIdFilterConfigurationList[] filter = online ? readProgIdFilter() : null;

            foreach( IDtmProxy dtm in getDtmList( communicationDtms ) )
            {
                if( !offersBus( dtm, busCategories ) )
                {
                    continue;
                }
                if( filter != null && !passesFilter( dtm.ProgId, filter ) )
                {
                    showingReducedList = true;
                    continue;
                }
                dtms.Add( dtm );
            }
            return dtms;
        }

        /// <summary>
        /// True when the DTM supports a bus category that one of the device's categories requires.
        /// </summary>
        private static bool offersBus( IDtmProxy dtm, ReadOnlyCollection<IBusCategory> busCategories )
        {
            if( busCategories == null || dtm.BusCategories == null )
            {
                return false;
            }
            foreach( IBusCategory required in busCategories )
            {
                if( !required.Required )
                {
                    continue;
                }
                foreach( IBusCategory offered in dtm.BusCategories )
                {
                    if( offered.Supported && offered.BusCategoryValue == required.BusCategoryValue )
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The configured filter, or null when it names no ProgId (then every DTM passes).
        /// </summary>
        private WizardProgIdFilterConfigurationList[] readProgIdFilter()
        {
            ISyritiaConfigurationService configurationService = m_site.GetService( typeof( ISyritiaConfigurationService ) ) as ISyritiaConfigurationService;
            if( configurationService == null )
            {
                return null;
            }
            WizardProgIdFilterConfigurationList[] filter = configurationService.ReadConfiguration( ProgIdFilterSectionName ) as WizardProgIdFilterConfigurationList[];
            if( filter == null || Array.TrueForAll( filter, item => String.IsNullOrEmpty( item.ProgIdFilterProperty ) ) )
            {
                return null;
            }
            return filter;
        }

        /// <summary>
        /// A ProgId passes when it begins with one of the filter's entries (letter case aside).
        /// </summary>
        private static bool passesFilter( string progId, WizardProgIdFilterConfigurationList[] filter )
        {
            foreach( WizardProgIdFilterConfigurationList item in filter )
            {
                if( !String.IsNullOrEmpty( item.ProgIdFilterProperty ) && progId != null &&
                    progId.StartsWith( item.ProgIdFilterProperty, StringComparison.OrdinalIgnoreCase ) )
                {
                    return true;
                }
            }
            return false;
        }
    }
}
