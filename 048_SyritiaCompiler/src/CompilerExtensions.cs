/*
 * Converts between a source label's line and column span and a document position. GetPosition
 * builds a text position from the label's start and end line and column. The private parser reads
 * those four numbers back out of a position's location fragment.
 */
using System.Text.RegularExpressions;
using Syritia.Compiler.Model;
using Syritia.Compiler.Model.Statements;
using Syritia.Documents;
namespace Syritia.Compiler
{
    /// <summary>
    /// Provides extensions methods.
    /// </summary>
    public static class CompilerExtensions
    {
        #region private fields

        /// <summary>
        /// Matches a '#' followed by four comma-separated digit runs; for example "#3,5,3,12" gives
        /// the groups 3, 5, 3 and 12. A run may be empty, so a match can still fail to parse later.
        /// </summary>
        private static readonly Regex FragmentRegex = new Regex(@"#(\d*),(\d*),(\d*),(\d*)", RegexOptions.Compiled);

        #endregion // private fields

        #region public static methods

        /// <summary>
        /// Returns the location of the source label as <see cref="DocumentPosition"/>.
        /// </summary>
        /// <param name="label">The source label to convert.</param>
        /// <returns>The <see cref="DocumentPosition"/> that represents the source label.</returns>
        public static DocumentPosition GetPosition(this SourceLabel label)
        {
            return new TextDocumentPosition(label.StartLine, label.StartColumn, label.EndLine, label.EndColumn);
        }

        #endregion // public static methods

        #region private methods

        private static bool TryParse(DocumentPosition position, out int startLine, out int startColumn, out int endLine, out int endColumn)
        {
            startLine = 0;
            startColumn = 0;
            endLine = 0;
            endColumn = 0;
            Match match = FragmentRegex.Match(position.LocationFragment);
            // Parsing stops at the first group that is empty or too large for an int, and then the
            // method returns false. Outputs parsed before that group keep their values: "#3,,4,5"
            // leaves startLine at 3 and startColumn at 0.
            if (match.Success
                && int.TryParse(match.Groups[1].Value, out startLine)
                && int.TryParse(match.Groups[2].Value, out startColumn)
                && int.TryParse(match.Groups[3].Value, out endLine)
                && int.TryParse(match.Groups[4].Value, out endColumn))
            {
                return true;
            }
            return false;
        }

        #endregion // private methods
    }
}
