/*
 * Interface for the DTM type catalog. It holds the type list and a table from hash key to proxy,
 * loads from a list, finds types by vendor and product code, raises changing and changed events,
 * and is disposable.
 */
using System;
using System.Collections.Generic;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Catalog of installed DTMs
    /// </summary>
    public interface IDtmCatalog : IDisposable
    {
        event EventHandler<CatalogChangingEventArgs> CatalogChanging;
        event EventHandler<CatalogChangedEventArgs> CatalogChanged;

        IList<IDtmProxy> DtmTypes { get; }
        IDictionary<string, IDtmProxy> DtmHashKeyToDtmProxyTable { get; }

        bool LoadCatalog(IList<IDtmProxy> dtmTypes);
        bool Contains(IDtmProxy dtmProxy);
        IDtmProxy FindDevice(string vendor, string productCode, string revisionNo);
        IEnumerable<IDtmProxy> FindDevices(string vendor, string productCode);
    }
}
