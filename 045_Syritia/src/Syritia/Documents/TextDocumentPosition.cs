using System;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace Syritia.Documents
{
	/// <summary>
	/// Defines a <see cref="DocumentPosition"/> location in a text resource
	/// </summary>
	public class TextDocumentPosition : DocumentPosition
	{
	    private int startLine;
		private int startColumn;
		private int endLine;
		private int endColumn;

        /// <summary>
        /// Gets or sets the end column.
        /// </summary>
		public int EndColumn
		{
			get { return endColumn; }
			set { endColumn = value; }
		}

        /// <summary>
        /// Gets or sets the end line.
        /// </summary>
		public int EndLine
		{
			get { return endLine; }
			set { endLine = value; }
		}

        /// <summary>
        /// Gets or sets the start column.
        /// </summary>
		public int StartColumn
		{
			get { return startColumn; }
			set { startColumn = value; }
		}

        /// <summary>
        /// Gets or sets the start line.
        /// </summary>
		public int StartLine
		{
			get { return startLine; }
			set { startLine = value; }
		}

        /// <summary>
        /// Overriden LocationFragment gives a string that represents the row and column positions in format: #startline,startcol,endline,endcol.
        /// </summary>
        public override string LocationFragment
        {
            // Always yields four numbers, e.g. "#39,19,39,47"; a default instance gives
            // "#0,0,0,0".
            get { return "#" + startLine.ToString() + "," + startColumn.ToString() + "," + endLine.ToString() + "," + endColumn.ToString(); }
            set
            {
                this.ParseLocationFragment(value);
            }
        }

        /// <summary>
        /// Pattern to define text location (e.g. #39,19,39,47)
        /// </summary>
        /// <value>The fragment regex.</value>
        private static Regex FragmentRegex = new Regex(@"#(\d*),(\d*),(\d*),(\d*)", RegexOptions.Compiled);
        private void ParseLocationFragment(string fragment)
        {
            var fragmentopts = FragmentRegex.Match(fragment);
            if (fragmentopts.Success)
            {
                // Fields are written in order as each parse succeeds, so on failure earlier fields
                // already hold new values when the exception is thrown.
                if ((int.TryParse(fragmentopts.Groups[1].Value, out this.startLine) == false) || (int.TryParse(fragmentopts.Groups[2].Value, out this.startColumn) == false) || (int.TryParse(fragmentopts.Groups[3].Value, out this.endLine) == false) || (int.TryParse(fragmentopts.Groups[4].Value, out this.endColumn) == false))
                    throw new ArgumentException("The Location Fragment is not valid.");
            }
            else
                throw new ArgumentException("The Location Fragment is not valid.");
        }

        /// <summary>Constructor for <see cref="TextDocumentPosition"/> from Uri.</summary>
        /// <param name="rangeUri">Uri that represents the Document Range.
        /// <para>E.g. file:///E:/Application/CalcOps.cs#630,6,630,31</para></param>
        public TextDocumentPosition(Uri rangeUri)
        {
            if (rangeUri != null)
            {
                // A uri without a fragment gives an empty string, which fails the pattern and
                // throws.
                this.ParseLocationFragment(rangeUri.Fragment);
            }
        }

        /// <summary>Constructor for <see cref="TextDocumentPosition"/> from string.</summary>
        /// <param name="locationFragment">String that represents the Document Range.
        /// <para>E.g. #630,6,630,31</para></param>
        public TextDocumentPosition(string locationFragment)
        {
            // Unlike the base class, a null or invalid fragment is rejected with an exception
            // rather than stored.
            this.ParseLocationFragment(locationFragment);
        }

	    /// <summary>Constructor for <see cref="TextDocumentPosition"/> from 4 ints.</summary>
	    /// <param name="startLine">Starting line.</param>
	    /// <param name="startColumn">Starting column.</param>
        /// <param name="endLine">Ending line.</param>
        /// <param name="endColumn">Ending coloumn.</param>
        public TextDocumentPosition(int startLine, int startColumn,
                                    int endLine, int endColumn)
        {
            this.startLine = startLine;
            this.startColumn = startColumn;
            this.endLine = endLine;
            this.endColumn = endColumn;
        }

        /// <summary>
        /// Adds an offset to this TextDocumentPosition.
        /// </summary>
        /// <param name="lineOffset">Offset on the line.</param>
        /// <param name="columnOffset">Offset on the column.</param>
        /// <returns>(new <see cref="TextDocumentPosition"/>.</returns>
        public TextDocumentPosition Offset(int lineOffset, int columnOffset)
        {
            // Shifts start and end by the same amounts and leaves this instance unchanged, e.g.
            // (3,5,4,2) offset by (10,1) gives (13,6,14,3).
            return new TextDocumentPosition(
                this.startLine + lineOffset,
                this.startColumn + columnOffset,
                this.endLine + lineOffset,
                this.endColumn + columnOffset);
        }
    }
}
