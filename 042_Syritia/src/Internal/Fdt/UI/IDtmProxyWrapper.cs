namespace Syritia.Internal.Fdt.UI
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using Syritia.Fdt.Container;
    using Syritia.Fdt.Container.XmlWrapper;
    /// <summary>
    /// Wrapper for IDtmProxy to influence the Properties panel
    /// </summary>
    public class IDtmProxyWrapper
    {
        /// <summary>
        /// IDtmProxy instance to wrap
        /// </summary>
        private IDtmProxy wrappedObject;

        /// <summary>
        /// Gets wrapped object
        /// </summary>
        /// <value>The proxy.</value>
        [Browsable(false)]
        public IDtmProxy Proxy
        {
            get { return this.wrappedObject; }
        }

        /// <summary>
        /// Gets the Name to show in the Properties panel
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            // Each display property reads through to the wrapped proxy on every access. A wrapper
            // built with a null proxy throws on the first read, not at construction.
            get { return this.wrappedObject.Name; }
        }

        /// <summary>
        /// Gets the BusCategories list to show in the Properties panel
        /// </summary>
        /// <value>The bus categories.</value>
        public IList<string> BusCategories
        {
            get
            {
                // Collects only non-empty names, so a category with a null or zero-length name is
                // left out of the panel instead of showing a blank entry. A fresh list is built on
                // every read, so changing it does not touch the proxy.
                IList<string> categories = new List<string>(5);
                foreach (IBusCategory category in this.wrappedObject.BusCategories)
                {
                    if (category.BusCategoryName != null && category.BusCategoryName.Length > 0)
                    {
                        categories.Add(category.BusCategoryName);
                    }
                }

                return categories;
            }
        }

        /// <summary>
        /// Gets the Vendor to show in the Properties panel
        /// </summary>
        /// <value>The vendor.</value>
        public string Vendor
        {
            get { return this.wrappedObject.Vendor; }
        }

        /// <summary>
        /// Gets the Version to show in the Properties panel
        /// </summary>
        /// <value>The version.</value>
        public string Version
        {
            get { return this.wrappedObject.Version; }
        }

        /// <summary>
        /// Gets the Date to show in the Properties panel
        /// </summary>
        /// <value>The date.</value>
        public string Date
        {
            get { return this.wrappedObject.Date; }
        }

        /// <summary>
        /// Gets the DeviceType to show in the Properties panel
        /// </summary>
        /// <value>The DeviceType.</value>
        public string DeviceType
        {
            get { return this.wrappedObject.DeviceTypeInfo; }
        }

        /// <summary>
        /// Gets the SubDeviceType to show in the Properties panel
        /// </summary>
        /// <value>The SubDeviceType.</value>
        public string SubDeviceType
        {
            get { return this.wrappedObject.SubDeviceType; }
        }

        /// <summary>
        /// Gets the SupportedLanguages to show in the Properties panel
        /// </summary>
        /// <value>The SupportedLangues.</value>
        public IList<string> SupportedLanguages
        {
            // Hands back the proxy's own list rather than a copy.
            get { return this.wrappedObject.SupportedLanguages; }
        }

        /// <summary>
        /// Gets the ProgId to show in the Properties panel
        /// </summary>
        /// <value>The ProgId.</value>
        public string ProgId
        {
            get { return this.wrappedObject.ProgId; }
        }

        /// <summary>
        /// Gets the ThreadingModel to show in the Properties panel
        /// </summary>
        /// <value>The ThreadingModel.</value>
        public string ThreadingModel
        {
            get { return this.wrappedObject.ThreadingModel; }
        }

        /// <summary>
        /// Initializes a new instance of the IDtmProxyWrapper
        /// </summary>
        /// <param name="proxy">Proxy to wrap</param>
        public IDtmProxyWrapper(IDtmProxy proxy)
        {
            // No null check here; the wrapper stores whatever it is given.
            this.wrappedObject = proxy;
        }
    }
}
