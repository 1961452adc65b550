namespace Syritia.Internal.Fdt.Container
{
    /// <summary>
    /// Definition of Interbus Process Data Information
    /// </summary>
    public class InterbusProcessDataInfo : Syritia.Internal.Fdt.Container.DtmProcessDataInfo, Syritia.Fdt.Container.IInterbusProcessDataInfo
    {
        /// <summary>
        /// Both lengths default to 0 and any int, including a negative one, is accepted unchecked.
        /// </summary>
        private int inputLength;
        private int outputLength;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="systemTag">system tag</param>
        public InterbusProcessDataInfo(string systemTag)
            : base(systemTag, Syritia.Fdt.Container.ChannelType.InterbusCyclicData)
        {
        }

        /// <summary>
        /// get/set input length
        /// </summary>
        public int InputLength
        {
            get
            {
                return this.inputLength;
            }

            set
            {
                this.inputLength = value;
            }
        }

        /// <summary>
        /// get/set output length
        /// </summary>
        public int OutputLength
        {
            get
            {
                return this.outputLength;
            }

            set
            {
                this.outputLength = value;
            }
        }
    }
}
