/*
 * Read-only contract for a user message. It has variables, text lines, a type, buttons, a default,
 * a title and help references.
 */
using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IFdtUserMessage
    /// description: Provides necessary IFdtUserMessage Element.
    public interface IFdtUserMessage : IAbstractBaseElement, System.ICloneable
    {
        IList<IDtmVariable> DtmVariables { get; }

        IList<ITextLine> TextLines { get; }

        MessageType MessageType { get; }

        MessageButtons MessageButtons { get; }

        MessageDefault MessageDefault { get; }

        // Optional
        ResultMessage? ResultMessage { get; set; }

        /// <summary>
        /// Like ResultMessage, this is settable and nullable, unlike the read-only members around
        /// it.
        /// </summary>
        ResultStatus? ResultStatus { get; set; }

        string Title { get; }

        string HelpFile { get; }

        /// <summary>
        /// Nullable, so a message may have no help context.
        /// </summary>
        double? HelpContext { get; }
    }
}
