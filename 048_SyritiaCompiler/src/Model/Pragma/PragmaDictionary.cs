using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Syritia.Compiler.Model.Pragma
{
    /// <summary>
    /// The pragmas attached to a node, by pragma name. The keys are case sensitive.
    /// </summary>
    [Serializable]
    public class PragmaDictionary : Dictionary<string, PragmaValue>
    {
        /// <summary>
        /// Initializes a new, empty instance of the <see cref="PragmaDictionary"/> class.
        /// </summary>
        public PragmaDictionary()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PragmaDictionary"/> class from serialization info.
        /// </summary>
        protected PragmaDictionary(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// The value of an attached pragma: the values of its parameters, in order.
    /// </summary>
    [Serializable]
    public class PragmaValue
    {
        private List<PragmaParameterValue> parameters;

        /// <summary>
        /// Initializes a new instance of the <see cref="PragmaValue"/> class.
        /// </summary>
        /// <param name="parameters">The parameter values.</param>
        public PragmaValue(params PragmaParameterValue[] parameters)
        {
            this.parameters = new List<PragmaParameterValue>(parameters ?? new PragmaParameterValue[0]);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PragmaValue"/> class with one untyped value.
        /// </summary>
        /// <param name="value">The value.</param>
        public PragmaValue(string value)
            : this(new PragmaParameterValue(value))
        {
        }

        /// <summary>
        /// Gets the parameter values.
        /// </summary>
        public IList<PragmaParameterValue> Parameters
        {
            get { return this.parameters; }
        }

        /// <summary>
        /// Returns the values, separated by commas.
        /// </summary>
        public override string ToString()
        {
            return string.Join(",", this.parameters.Select(temp => temp.Value));
        }
    }
}
