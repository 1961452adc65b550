/*
 * Read-only user session information. It has a level, user and project names, logon time and
 * location as strings, a session description, administrator and OEM service flags, and XML text
 * output.
 */
namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IFdtUserInformation
    /// description: Provides necessary IFdtUserInformation Element.
    public interface IFdtUserInformation : IAbstractBaseElement, System.ICloneable
    {
        UserLevel UserLevel { get; }

        string UserName { get; }

        string ProjectName { get; }

        string LogOnTime { get; }

        string LogOnLocation { get; }
        string SessionDescription { get; }

        bool Administrator { get; }

        bool OemService { get; }

        string ReturnInstanceAsXml();
    }
}
