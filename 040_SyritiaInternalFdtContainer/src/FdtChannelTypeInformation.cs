/*
 * Bundles a channel type with its bus category and two optional strings, the channel parameters
 * and an FdtXXX channel schema, into an object whose values are fixed at construction and exposed
 * through getter-only properties. The two shorter constructors chain to the four-argument one and
 * pass null for each string they leave out, so either string property can return null.
 */
namespace Syritia.Internal.Fdt.Container

{
    using Syritia.Components;
    using Syritia.Fdt.Container.XmlWrapper;
    using Syritia.Fdt.Container;

    public class FdtChannelTypeInformation
    {
        private ChannelType channelType;

        private string fdtXXXChannelSchema;
        private IBusCategory busCategory;
        private string channelParameters; 

        public ChannelType ChannelType
        {
            get
            {
                return channelType;
            }
        }

        public string FdtXXXChannelSchema
        {
            get
            {
                return fdtXXXChannelSchema;
            }
        }

        public IBusCategory BusCategory
        {
            get
            {
                return busCategory;
            }
        }

        public string ChannelParameters
        {
            get
            {
                return channelParameters;
            }
        }

        /// <summary>
        /// No argument is checked here; null values, including a null bus category, are stored and
        /// returned unchanged.
        /// </summary>
        public FdtChannelTypeInformation(ChannelType channelType, IBusCategory busCategory, string channelParameters, string fdtXXXChannelSchema)
        {
            this.busCategory = busCategory;
            this.channelType = channelType;
            this.fdtXXXChannelSchema = fdtXXXChannelSchema;
            this.channelParameters = channelParameters;
        }

        public FdtChannelTypeInformation(ChannelType channelType, IBusCategory busCategory, string channelParameters)

            : this(channelType, busCategory, channelParameters, null)
        {
        }

        public FdtChannelTypeInformation(ChannelType channelType, IBusCategory busCategory)

            : this(channelType, busCategory, null, null)
        {
        }
    }
}
