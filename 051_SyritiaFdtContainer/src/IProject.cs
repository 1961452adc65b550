/*
 * The root node of a project tree. On top of IProjectNode it adds installation and user state, a
 * change flag, unique-name rules, and Add overloads that place DTM proxies at an optional position
 * with one or more id tags.
 */
using Syritia.Fdt.Container.XmlWrapper;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Project interface abstracts the FDT Container
    /// </summary>
    public interface IProject : IProjectNode
    {
        bool IsExternalSynchronized { get; set; }
        IDtmProxy ParentDtm { get; }
        ReadOnlyCollection<IDtmProxy> DtmChildren { get; }

        bool IsInstalled { get; }
        IFdtUserInformation UserInformation { get; }
        bool ProjectChanged { get; set; }
        bool IsUniqueNames { get; set; }
        string UniqueNamesPattern { get; set; }

        /// <summary>
        /// The reason parameter is passed by ref, so the method can return an explanation alongside
        /// the bool, and the caller must assign it before the call.
        /// </summary>
        bool CanBeReplaced(ref string reason);
        bool CanReloadDtm(ref string reason);

        /// <summary>
        /// Returns the proxies that need an id tag before they can be added. These match the Add
        /// overloads that take idTag or idTags.
        /// </summary>
        IList<IDtmProxy> GetListOfDtmProxyRequiringIdTagForAddOperation();
        void Add(IDtmProxy child, int position, IList<object> idTags, bool isNewInstance);
        void Add(IDtmProxy child, int position, object idTag, bool isNewInstance);
        void Add(IDtmProxy child, IList<object> idTags, bool isNewInstance);
        void Add(IDtmProxy child, object idTag, bool isNewInstance);
        void Add(IDtmProxy child, int position, bool isNewInstance);
        void Add(IDtmProxy child, bool isNewInstance);

        void EnforceUniqueNames();
        bool IsUnique(string name);

        bool Diagnosis();
    }
}
