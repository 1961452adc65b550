/*
 * Holds the data for one EtherCAT cyclic process data item. The base class keeps the system tag
 * and fixes the channel type to EthercatCyclicData. This class adds plain get/set storage for a
 * bit offset, a channel name, a full PDO name and a process channel proxy. No setter checks or
 * converts its value.
 */
namespace Syritia.Internal.Fdt.Container
{
    /// <summary>
    /// Definition of EtherCAT Process Data Information
    /// </summary>
    public class EthercatProcessDataInfo : Syritia.Internal.Fdt.Container.DtmProcessDataInfo, Syritia.Fdt.Container.IEtherCatProcessDataInfo
    {
        /// <summary>
        /// The constructor sets none of this class's own fields, so the names stay null and the
        /// offset stays 0 until a caller sets them.
        /// </summary>
        private string fullPdoName;

        /// <summary>
        /// Unsigned, so a negative offset cannot be stored.
        /// </summary>
        private uint bitOffset;

        private string chName;

        #region ProcessChannel
        /// <summary>
        /// Holds the same proxy object the caller passed in; nothing here creates or disposes it.
        /// </summary>
        private Syritia.Fdt.Container.IProcessChannelProxy processChProxy;
        #endregion

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="systemTag">system tag</param>
        public EthercatProcessDataInfo(string systemTag)
            : base(systemTag, Syritia.Fdt.Container.ChannelType.EthercatCyclicData)
        {
        }

        /// <summary>
        /// get/set bit offset
        /// </summary>
        public uint BitOffset
        {
            get
            {
                return this.bitOffset;
            }

            set
            {
                this.bitOffset = value;
            }
        }

        /// <summary>
        /// get/set channel name
        /// </summary>
        public string ChannelName
        {
            get
            {
                return this.chName;
            }

            set
            {
                this.chName = value;
            }
        }

        /// <summary>
        /// get/set full pdo name
        /// </summary>
        public string FullPdoName
        {
            get
            {
                return this.fullPdoName;
            }

            set
            {
                this.fullPdoName = value;
            }
        }

        /// <summary>
        /// get/set process channel proxy
        /// </summary>
        public Syritia.Fdt.Container.IProcessChannelProxy ProcessChProxy
        {
            get
            {
                return this.processChProxy;
            }

            set
            {
                this.processChProxy = value;
            }
        }
    }
}
