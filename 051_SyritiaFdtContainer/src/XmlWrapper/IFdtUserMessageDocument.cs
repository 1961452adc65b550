/*
 * Wraps one settable user message and has no other members.
 */
namespace Syritia.Fdt.Container.XmlWrapper
{
    public interface IFdtUserMessageDocument
    {
        IFdtUserMessage FdtUserMessage { get; set; }
    }
}
