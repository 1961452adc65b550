using System;
using System.Diagnostics;

namespace Syritia.Compiler.Model.Pragma
{
    /// <summary>
    /// Pragma parameter value.
    /// </summary>
    [Serializable]
    public class PragmaParameterValue
    {
        /// <summary>
        /// The parameter value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string value;

        /// <summary>
        /// The parameter type.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string type;

        /// <summary>
        /// Initializes a new instance of the <see cref="PragmaParameterValue"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="type">The type.</param>
        public PragmaParameterValue(string value, string type)
        {
            // A null value is stored as an empty string and any other value is trimmed, so Value
            // never returns null or surrounding whitespace.
            this.value = value != null ? value.Trim() : string.Empty;
            // The type is stored unchanged and may stay null, because the one-argument constructor
            // passes null.
            this.type = type;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PragmaParameterValue"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public PragmaParameterValue(string value) : this(value, null)
        {               
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public string Value
        {
            get { return this.value; }
            // The setter repeats the constructor's rule so the trimmed, non-null value holds after
            // every assignment.
            set { this.value = value != null ? value.Trim() : string.Empty; }
        }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The parameter type.</value>
        public string ParameterType
        {
            get { return this.type; }
            set { this.type = value; }
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // A null type prints as nothing, so a value of "x" with no type prints as "x:" with
            // the colon still present.
            return Value + ":" + ParameterType;
        }
    }
}
