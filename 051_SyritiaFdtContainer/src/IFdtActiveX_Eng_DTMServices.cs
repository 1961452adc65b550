namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Handles the opening of an ActiveX control
    /// </summary>
    public interface IFdtActiveX_Eng_DTMServices
    {
        /// <summary>
        /// Opens the ActiveX control
        /// </summary>
        void OpenActiveXControl(IDtmProxy dtmProxy, out string invokeId, out string errorMessage);
    }
}
