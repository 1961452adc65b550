namespace Syritia.Internal.Fdt.Container
{
    using System.Collections;
    using System.Collections.Generic;
    using Jigfdt.Fdt100;
    using Syritia.Fdt.Container;
    using Syritia.Fdt.Container.XmlWrapper;

    public static partial class FdtMethodWrapper
    {
        /// <summary>
        /// Gives the DTM its communication channels (IDtmChannel.GetChannels): a channel that
        /// offers bus access (IFdtCommunication) becomes a channel proxy below the DTM, offering
        /// the bus categories that the DTM supports. A channel proxy saved with the project gets
        /// its channel object back by its path.
        /// </summary>
        internal static bool CreateChannels(DtmProxy dtmProxy, bool isNewInstance)
        {
            IDtmChannel dtmChannel = dtmProxy.EncapsulatedObject as IDtmChannel;
            IList channels = dtmChannel == null ? null : dtmChannel.GetChannels();
            if (channels == null)
            {
                return true;
            }
            List<IBusCategory> offeredCategories = new List<IBusCategory>();
            foreach (IBusCategory busCategory in dtmProxy.BusCategories)
            {
                if (busCategory.Supported)
                {
                    offeredCategories.Add(busCategory);
                }
            }
            foreach (object channel in channels)
            {
                IFdtChannel fdtChannel = channel as IFdtChannel;
                if (fdtChannel == null || !(channel is IFdtCommunication))
                {
                    continue;
                }
                string channelPath = fdtChannel.GetChannelPath();
                FdtChannelProxy channelProxy = null;
                foreach (IProjectNode child in dtmProxy.Children)
                {
                    FdtChannelProxy existing = child as FdtChannelProxy;
                    if (existing != null && existing.ChannelPath == channelPath)
                    {
                        channelProxy = existing;
                    }
                }
                if (channelProxy == null)
                {
                    channelProxy = new FdtChannelProxy(dtmProxy.SyritiaFdtContainer, dtmProxy, fdtChannel, offeredCategories);
                    dtmProxy.children.Add(channelProxy);
                }
                else
                {
                    channelProxy.FdtChannel = fdtChannel;
                }
            }
            return true;
        }
    }
}
