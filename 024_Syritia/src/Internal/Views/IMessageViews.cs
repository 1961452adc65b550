using Syritia.Components;
using System.Collections.Generic;

namespace Syritia.Internal.Views {
    /// <summary>
    /// Each view is held per system name; once created, a view is kept until the program ends.
    /// </summary>
    internal interface IMessageViews {

        /// <summary>
        /// Liefert die IMessageView-Implementierung (UserControl) zum gegebenen System.<br/>
        /// Falls das View noch nicht existiert, besteht eine Referenz darauf bis zum Ende des Programms.
        /// </summary>
        IMessageLog2 GetMessageView(string systemName);

        /// <summary>
        /// Liefert alle IMessageView-Implementierungen die bisher erzeugt wurden.
        /// </summary>
        IEnumerable<IMessageView> MessageViews { get; }

        /// <summary>
        /// Bring das zugehoerige OutputWindow mit dem systemName in den Vordergrund
        /// </summary>
        /// <param name="systemName"></param>
        void BringToFront(string systemName);

        /// <summary>
        /// Liefert die IMessageView mit der hoechsten Messagecount-Anzahl.
        /// </summary>
        IMessageView GetTopMostMessageView();

    }


}
