/*
 * Tag type that reports RTF as its build format and also holds a device name.
 */
namespace LorveZo
{
    public class RTFTag : BaseTag
    {
        
        /// <summary>
        /// Backing field for DeviceName; it stays null until set, and values are stored without
        /// checks.
        /// </summary>
        private string mDeviceName;
        
        private void InitializeFormulaCB()
        {
        }
        
        public string DeviceName
        {
            get
            {
                return this.mDeviceName;
            }
            set
            {
                this.mDeviceName = value;
            }
        }
        
        /// <summary>
        /// Sealed, so RTFTag and any subclass always report BF_RTF.
        /// </summary>
        protected sealed override CTagBuilderForM.BuildFormats GetTargetFormat()
        {
            return CTagBuilderForM.BuildFormats.BF_RTF;
        }
        
        /// <summary>
        /// Passes the disposing flag unchanged to BaseTag, so base disposal runs for either value.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                base.Dispose(true);
            }
            else {
                base.Dispose(false);
            }
        }
    }
}
