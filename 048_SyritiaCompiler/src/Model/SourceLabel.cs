using System;
using System.Diagnostics;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Syritia.Internal.Compiler;

namespace Syritia.Compiler.Model
{
    /// <summary>
    /// Label containing information about a specific section in the source code. Can be used to
    /// link debug information to source code.
    /// </summary>
    [Serializable]
    public struct SourceLabel : IEquatable<SourceLabel>
    {
        /// <summary>
        /// The worksheetName.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string worksheetName;

        /// <summary>
        /// The start line.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int startLine;

        /// <summary>
        /// The start column.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int startColumn;

        /// <summary>
        /// The end line.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int endLine;

        /// <summary>
        /// The end column.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int endColumn;

        /// <summary>
        /// For ST debug: indicates that no SydePoint has to be generated because this source label points to
        /// for example to a ST source label without executable code (dataBlock, workspaceelement and so on)
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [OptionalField(VersionAdded = (int)CompilerProjectVersion.ThirdVersion)]
        private bool noSequencePoint;

        /// <summary>
        /// Initializes a new instance of the <see cref="SourceLabel"/> class.
        /// </summary>
        /// <param name="worksheetName">Name of the worksheet.</param>
        /// <param name="startLine">The start line.</param>
        /// <param name="startColumn">The start column.</param>
        /// <param name="endLine">The end line.</param>
        /// <param name="endColumn">The end column.</param>
        public SourceLabel(string worksheetName, int startLine, int startColumn, int endLine, int endColumn)
        {
            // Nothing is checked: the name may be null, and the positions are stored as given with
            // no ordering enforced between start and end.
            this.worksheetName = worksheetName;
            this.startLine = startLine;
            this.startColumn = startColumn;
            this.endLine = endLine;
            this.endColumn = endColumn;
            // A struct constructor must assign every field; new labels default to generating a
            // sequence point.
            this.noSequencePoint = false;
        }

        /// <summary>
        /// Gets the worksheetName.
        /// </summary>
        /// <value>The name of the worksheet.</value>
        public string WorksheetName
        {
            get { return this.worksheetName; }
        }

        /// <summary>
        /// Gets the start line.
        /// </summary>
        /// <value>The start line.</value>
        public int StartLine
        {
            get { return this.startLine; }
        }

        /// <summary>
        /// Gets the start column.
        /// </summary>
        /// <value>The start column.</value>
        public int StartColumn
        {
            get { return this.startColumn; }
        }

        /// <summary>
        /// Gets the end line.
        /// </summary>
        /// <value>The end line.</value>
        public int EndLine
        {
            get { return this.endLine; }
        }

        /// <summary>
        /// Gets the end column.
        /// </summary>
        /// <value>The end column.</value>
        public int EndColumn
        {
            get { return this.endColumn; }
        }

        /// <summary>
        /// Gets or sets whether a sequence point has to be generated for this source label.
        /// </summary>
        /// <remarks>
        /// For ST debug: indicates that no SydePoint has to be generated because this source label points to
        /// for example to a ST source label without executable code (dataBlock, workspaceelement and so on)
        /// </remarks>
        public bool NoSequencePoint
        {
            get { return noSequencePoint; }
            set { noSequencePoint = value; }
        }

        /// <summary>
        /// The source label is presented in the following layout: [WorksheetName#StartLine,StartColumn,EndLine,EndColumn].
        /// </summary>
        /// <returns>String representation.</returns>
        public override string ToString()
        {
            // The invariant culture keeps the numbers free of locale separators, so the text is
            // stable for Uri and for comparisons; for example "Main#3,1,3,10".
            return string.Format(CultureInfo.InvariantCulture, "{0}#{1},{2},{3},{4}", this.WorksheetName, this.StartLine, this.StartColumn, this.EndLine, this.EndColumn);
        }

        /// <summary>
        /// Returns a URI for the given source label.
        /// </summary>
        public Uri Uri
        {
            get {
                Uri uri;
                // When the label text does not parse as a URI the property returns null, so
                // callers must handle null.
                if (!Uri.TryCreate(this.ToString(), UriKind.RelativeOrAbsolute, out uri))
                {
                    uri = null;
                }
                return uri;
            }
        }

        /// <summary>
        /// An empty source label.
        /// </summary>
        public static readonly SourceLabel Empty = new SourceLabel(null, 0, 0, 0, 0);

        /// <summary>
        /// Compare two <see cref="SourceLabel"/>.
        /// </summary>
        /// <param name="sourceLabel1">The first label.</param>
        /// <param name="sourceLabel2">The second label.</param>
        /// <returns>This can either be true (indicating equality) or false (indicating unequality)</returns>
        public static bool operator ==(SourceLabel sourceLabel1, SourceLabel sourceLabel2)
        {
            bool returnValue = false;
            // Positions and the sequence-point flag must all match before the names are compared.
            if (sourceLabel1.startLine == sourceLabel2.startLine &&
                sourceLabel1.startColumn == sourceLabel2.startColumn &&
                sourceLabel1.endLine == sourceLabel2.endLine &&
                sourceLabel1.endColumn == sourceLabel2.endColumn &&
                sourceLabel1.noSequencePoint == sourceLabel2.noSequencePoint)
            {
                if (sourceLabel1.worksheetName == sourceLabel2.worksheetName)
                {
                    returnValue = true;
                }
                else if (String.IsNullOrEmpty(sourceLabel1.worksheetName) && String.IsNullOrEmpty(sourceLabel2.worksheetName))
                {
                    returnValue = true;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Compares two <see cref="SourceLabel"/>.
        /// </summary>
        /// <param name="sourceLabel1">The first label.</param>
        /// <param name="sourceLabel2">The second label.</param>
        /// <returns>This can either be true (indicating inequality) or false (indicating equality).</returns>
        public static bool operator !=(SourceLabel sourceLabel1, SourceLabel sourceLabel2)
        {
            return !(sourceLabel1 == sourceLabel2);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare the current object with.</param>
        /// <returns>
        /// true if the specified object is equal to the current object; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            bool returnValue = false;
            if (obj is SourceLabel)
            {
                SourceLabel sourceLabel = (SourceLabel)obj;
                returnValue = this == sourceLabel;
            }
            return returnValue;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A 32-bit signed integer that is the hash code for this instance.
        /// </returns>
        public override int GetHashCode()
        {
            // XOR of the fields means swapped values hash alike, such as start line 2 with column
            // 5 against line 5 with column 2; this only causes collisions, never wrong equality.
            int hashCode =
                startLine.GetHashCode() ^
                startColumn.GetHashCode() ^
                endLine.GetHashCode() ^
                endColumn.GetHashCode() ^
                noSequencePoint.GetHashCode();
            // A null or empty name adds nothing to the hash, which keeps the hash consistent with
            // equality treating null and "" alike.
            if (!String.IsNullOrEmpty(worksheetName))
            {
                hashCode ^= worksheetName.GetHashCode();
            }
            return hashCode;
        }

        #region IEquatable<SourceLabel> Members

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="other">The object to compare the current object with.</param>
        /// <returns>
        ///   <br>true</br> if the specified object is equal to the current object; otherwise, <br>false</br>.
        /// </returns>
        public bool Equals(SourceLabel other)
        {
            return this == other;
        }

        #endregion
    }
}
