using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using Syritia.Internal.Compiler;

namespace Syritia.Compiler.Model
{
    /// <summary>
    /// Represents an element which contains code which is called by methods being elements of
    /// this its structure.
    /// </summary>
    [Serializable]
    public sealed class CodeWorksheet : CompilerProjectNode, IDeserializationCallback
    {
        #region Fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CompilerProjectNodeCollection<Statement> statements;
        /// <summary>
        /// Optional so that streams written before this field existed still deserialize; in that
        /// case it keeps the default DateTime value.
        /// </summary>
        [OptionalField(VersionAdded = (int)CompilerProjectVersion.SecondVersion)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime timeStamp;

        #endregion

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="name">
        /// The name of this listing.
        /// </param>
        public CodeWorksheet(string name)
        {
            Name = name;
            // DateTime.MinValue is the starting value, the same one an older stream leaves in this
            // field.
            timeStamp = DateTime.MinValue;
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public CodeWorksheet() : this(string.Empty) { }

        #region Properties

        /// <summary>
        /// Gets a collection of statements which have been defined in this listing.
        /// </summary>
        public CompilerProjectNodeCollection<Statement> Statements
        {
            get
            {
                // Created lazily and owned by this worksheet, so each statement added gets this
                // worksheet as its parent.
                if (statements == null)
                {
                    statements = new CompilerProjectNodeCollection<Statement>(this);
                }
                return statements;
            }
        }

        /// <summary>
        /// Gets or sets the time stamp.
        /// </summary>
        public DateTime TimeStamp
        {
            get { return timeStamp; }
            set { timeStamp = value; }
        }

        #endregion

        /// <summary>
        /// Executes the visitor action to visit this instance of this class.
        /// </summary>
        /// <param name="visitor">
        /// The visitor object. May not be null.
        /// </param>
        public override void Accept(CompilerProjectNodeVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");

            // The statements are visited before the worksheet itself, so a visitor sees the
            // children first; a null collection is passed on as null.
            ExecuteVisitorActions(
                temp => VisitItemHelper(statements, temp),
                temp => temp.VisitCodeWorksheet(this),
                visitor);
        }

        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            CodeWorksheet codeWorksheet = (CodeWorksheet)sourceNode;

            // Source and target must have the same number of statements in the same order, since
            // they are matched by index; a source with fewer statements throws.
            if (statements != null)
            {
                for (int i = 0; i < statements.Count; i++)
                {
                    statements[i].CopyUserData(codeWorksheet.statements[i]);
                }
            }

            // The children are copied first, then this worksheet's own user data.
            StaticCopyUserData(this, sourceNode);
        }

        #region IDeserializationCallback Members

        /// <summary>
        /// The parent links are set up again after deserialization, both on the collection and on
        /// each statement, so every child points back to this worksheet.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            if (statements != null)
            {
                statements.Parent = this;

                foreach (Statement item in statements)
                {
                    item.Parent = this;
                }
            }
        }

        #endregion
    }
}
