namespace Syritia.Internal.Fdt.Container
{
    /// <summary>
    /// Definition of the class DtmProcessDataInfoImpl
    /// </summary>
    public class DtmProcessDataInfo : Syritia.Fdt.Container.IDtmProcessDataInfo
    {
        #region private/protected:

        private string sysTag;
        private Syritia.Fdt.Container.ChannelType chType;
        #endregion

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="systemTag">system tag</param>
        /// <param name="channelType">channel type</param>
        public DtmProcessDataInfo(string systemTag, Syritia.Fdt.Container.ChannelType channelType)
        {
            // Null or duplicate tags are accepted as given.
            this.sysTag = systemTag;
            this.chType = channelType;
        }

        /// <summary>
        /// get/set system tag
        /// </summary>
        public string SystemTag
        {
            get
            {
                return this.sysTag;
            }

            set
            {
                this.sysTag = value;
            }
        }

        /// <summary>
        /// get/set process channel type
        /// </summary>
        public Syritia.Fdt.Container.ChannelType ProcessChannelType
        {
            get
            {
                return this.chType;
            }

            set
            {
                this.chType = value;
            }
        }
    }
}
