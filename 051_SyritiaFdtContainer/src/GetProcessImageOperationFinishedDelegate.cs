namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Raised when reading a process image has finished
    /// </summary>
    public delegate void GetProcessImageOperationFinishedDelegate(string senderSystemTag, bool success, XmlWrapper.FdtFa.IFdtFaProcessImage processImage);
}
