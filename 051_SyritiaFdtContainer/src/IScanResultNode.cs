using Syritia.Fdt.Container.XmlWrapper;
using System.Collections.Generic;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// A scanned device with its candidate DTMs. The selection falls back to AutoMatchResult unless
    /// a manual choice is made.
    /// </summary>
    public interface IScanResultNode
    {
        IList<IMatchResult> MatchResults { get; }
        IMatchResult AutoMatchResult { get; }
        IMatchResult SelectedMatchResult { get; set; }
        IScanIdentification ScanIdentification { get; }

        /// <summary>
        /// Marks the corresponding match as selected
        /// </summary>
        /// <param name="index">Index of the selected result</param>
        void SelectMatchResult(int index);
        /// <summary>
        /// Sets the match that is used when the user makes no selection of their own.
        /// </summary>
        void SetAutoMatchResult(IMatchResult autoMatchResult);
        /// <summary>
        /// Resets the values which where marked as selected
        /// </summary>
        void ResetManualSelectedResult();
    }
}
