/*
 * Read-only contract for parent references: a system tag list, a primary parent system tag, and
 * XML text output of the instance.
 */
namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDtmParentList
    /// description: Provides necessary IDtmParentList Element.
    public interface IDtmParentList : IAbstractBaseElement, System.ICloneable
    {
        IDtmSystemTagList DtmSystemTagList { get; }

        IDtmPrimaryParentSystemTag DtmPrimaryParentSystemTag { get; }

        string ReturnInstanceAsXml();
   }
}
