namespace Syritia.Application
{
    /// <summary>
    /// A version of Windows, by its major version times 256 plus its minor version.
    /// </summary>
    public enum OSVersion
    {
        Windows7 = 0x0601,
        Windows8 = 0x0602,
        Windows81 = 0x0603,
        Windows10 = 0x0A00
    }
}
