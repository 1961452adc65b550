using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using Syritia.Internal.Compiler;

namespace Syritia.Compiler.Model
{
    /// <summary>
    /// Represents an element which contains data type definitions which may be referenced by any
    /// other element of this its structure.
    /// </summary>
    [Serializable]
    public sealed class DataTypeWorksheet : CompilerProjectNode, IDeserializationCallback
    {
        #region Fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CompilerProjectNodeCollection<DataType> dataTypes;
        /// <summary>
        /// Optional so that older streams without this field still load.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [OptionalField(VersionAdded = (int)CompilerProjectVersion.SecondVersion)]
        private DateTime timeStamp;

        #endregion

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="name">
        /// The name of this element.
        /// </param>
        public DataTypeWorksheet(string name)
        {
            Name = name;
            timeStamp = DateTime.MinValue;
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public DataTypeWorksheet() : this(string.Empty) { }

        #region Properties

        /// <summary>
        /// Gets a collection of data types which have been defined in this element.
        /// </summary>
        public CompilerProjectNodeCollection<DataType> DataTypes
        {
            get
            {
                if (dataTypes == null)
                {
                    // Created lazily and owned by this worksheet, so each data type added gets
                    // this worksheet as its parent.
                    dataTypes = new CompilerProjectNodeCollection<DataType>(this);
                }
                return dataTypes;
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

            // The data types are visited before the worksheet itself.
            ExecuteVisitorActions(
                temp => VisitItemHelper(dataTypes, temp),
                temp => temp.VisitDataTypeWorksheet(this),
                visitor);
        }

        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            DataTypeWorksheet dataTypeWorksheet = (DataTypeWorksheet)sourceNode;

            // Matches children by index; the source worksheet must hold at least as many data
            // types, in the same order.
            if (dataTypes != null)
            {
                for (int i = 0; i < dataTypes.Count; i++)
                {
                    dataTypes[i].CopyUserData(dataTypeWorksheet.dataTypes[i]);
                }
            }

            // This worksheet's own user data is copied after its children.
            StaticCopyUserData(this, sourceNode);
        }

        #region IDeserializationCallback Members

        /// <summary>
        /// Parent references are rebuilt after deserialization, for the collection and for every
        /// data type it holds.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            if (dataTypes != null)
            {
                dataTypes.Parent = this;

                foreach (DataType item in dataTypes)
                {
                    item.Parent = this;
                }
            }
        }

        #endregion
    }
}
