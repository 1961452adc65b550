using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IIdElement
    /// description: Provides necessary IIdElement Element.
    public interface IIdElement : IAbstractBaseElement, System.ICloneable
    {
        string Value { get; }

        string ProtocolSpecificName { get; }

        /// <summary>
        /// The regular expressions given for this id.
        /// </summary>
        IList<IRegExpr> RegExprList { get; }
    }
}
