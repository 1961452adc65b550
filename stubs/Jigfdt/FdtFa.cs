// Stand-in for the FDT interop interfaces of factory automation (outside code that can't be had):
// only the members the container calls.
namespace Jigfdt.FdtFa
{
    public interface IDtmProcessImage
    {
        bool GetProcessImageParameterRequest(string systemTag);
        bool SetProcessImageParameterRequest(string systemTag, string processImage);
        bool CancelRequest();
    }

    public interface IFdtProcessImageEvents
    {
    }
}
