using System;
using System.ComponentModel;

namespace Syritia.SignalConnection
{
    /// <summary>
    /// Class whose instances define how data are displayed in 
    /// ConnectionControl columns. The class is used by the ConnectionControl, users
    /// of the ConnectionControl must not create instances of this class.
    /// </summary>
    public class ConnectionControlColumn
    {
        /// <summary>
        /// Column content types.
        /// </summary>
        [Flags]
        public enum ColumnContentTypes
        {
            /// <summary>
            /// Nothing is displayed in the column.
            /// </summary>
            None = 0, 
            
            /// <summary>
            /// Text is displayed in the column.
            /// </summary>
            Text = 1, 
            
            /// <summary>
            /// Images are displayed in the column (in addition to text).
            /// </summary>
            Image = 2,
        };
        
        /// <summary>
        /// Horizontal column content alignements.
        /// </summary>
        public enum Alignment
        {
            /// <summary>
            /// Left aligned content.
            /// </summary>
            Left,
            
            /// <summary>
            /// Centered content.
            /// </summary>
            Center,
            
            /// <summary>
            /// Right aligned content.
            /// </summary>
            Right,
        };

        /// <summary>
        /// Types of size of a column
        /// </summary>
        public enum ColumnSizeType
        {
            /// <summary>
            /// Absolut value given in pixels.
            /// </summary>
            Absolute,

            /// <summary>
            /// Obsolete: HWC will not calculate percent values.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            Percent,
        }

        string name;
        string headerText;
        /// <summary>
        /// Defaults to a left-aligned, text-only, visible column 100 wide in absolute units.
        /// </summary>
        Alignment alignment = ConnectionControlColumn.Alignment.Left;
        ColumnContentTypes contentTypes  = ConnectionControlColumn.ColumnContentTypes.Text;

        bool visible = true;
        int width = 100;
        /// <summary>
        /// Absolute is the default because Percent is hidden from the editor and treated as
        /// obsolete.
        /// </summary>
        ConnectionControlColumn.ColumnSizeType sizeType = ConnectionControlColumn.ColumnSizeType.Absolute;

        /// <summary>
        /// Returns a copy of the <see cref="ConnectionControlColumn" /> instance.
        /// </summary>
        /// <returns>Copy.</returns>
        public virtual ConnectionControlColumn Clone()
        {
            // Makes a field-by-field copy. A subclass that adds state has to override this method,
            // or the clone loses that state and is a base instance.
            ConnectionControlColumn column = new ConnectionControlColumn();
            
            column.alignment = alignment;
            column.contentTypes = contentTypes;
            column.headerText = headerText;
            column.name = name;
            column.visible = visible;
            column.width = width;
            column.sizeType = sizeType;
            
            return column;
        }
        
        /// <summary>
        /// Returns the name of the <see cref="ConnectionControlColumn" />.
        /// </summary>
        /// <remarks>
        /// Do not confuse this with the header text, both can be used independent of each
        /// other. The name usually is some sort of a unique ID (e.g. "Count") or maybe a
        /// full class name (e.g. "Syritia.SignalConnection.ConnectionControlColumn").
        /// </remarks>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Returns the text that is used for the column header.
        /// </summary>
        /// <remarks>
        /// See <see cref="Name" /> remarks for additional information.
        /// </remarks>
        public string HeaderText
        {
            get { return headerText; }
            set { headerText = value; }
        }
                
        /// <summary>
        /// Returns whether a signal column is visible.
        /// </summary>
        /// <remarks>
        /// A column is visible if the Visible property is true. A column modification is visible
        /// if the property is false.
        /// </remarks>
        public bool Visible
        {
            // The visibility flag is stored only. No redraw or other effect happens here.
            get { return visible; }
            set { visible = value; }
        }

        /// <summary>
        /// Returns the horizontal alignment of column contents..
        /// </summary>
        public Alignment HorizontalAlignment
        {
            get { return alignment; }
            set { alignment = value; }
        }
        
        
        /// <summary>
        /// Returns the content types that apply to this column.
        /// </summary>
        public ColumnContentTypes ContentTypes
        {
            get { return contentTypes; }
            set { contentTypes = value; }
        }

        /// <summary>
        /// Returns the width of the column.
        /// </summary>
        public int Width
        {
            // With the default Absolute size type this value is a pixel count. Nothing checks for
            // negative values.
            get { return width; }
            set { width = value; }
        }

        /// <summary>
        /// Gets or sets the type of the width.
        /// </summary>
        public ColumnSizeType SizeType
        {
            get { return sizeType; }
            set { sizeType = value; }
        }
    }
}
