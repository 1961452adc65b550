using System;
using System.Diagnostics;

namespace Syritia.Compiler.Model.Pragma
{
    /// <summary>
    /// Represents a parameter.
    /// </summary>
    [Serializable]
    public struct PragmaDefinitionParameter
    {
        /// <summary>
        /// The name of the parameter.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string name;

        /// <summary>
        /// The type of the parameter.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string type;

        /// <summary>
        /// Initializes a new instance of the <see cref="PragmaDefinitionParameter"/> struct.
        /// </summary>
        /// <param name="name">The name of the parameter.</param>
        /// <param name="type">The type of the parameter.</param>
        public PragmaDefinitionParameter(string name, string type)
        {
            // No validation is done, so the name and type may be null; the default struct value
            // also leaves both null.
            this.name = name;
            this.type = type;
        }

        /// <summary>
        /// Gets the name of the parameter.
        /// </summary>
        /// <value>The name of the parameter.</value>
        public string Name
        {
            get { return this.name; }
        }

        /// <summary>
        /// Gets the type of the parameter.
        /// </summary>
        /// <value>The type of the parameter.</value>
        public string ParameterType
        {
            get { return this.type; }
        }

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="pragmaDefinitionParameter1">The pragma definition parameter1.</param>
        /// <param name="pragmaDefinitionParameter2">The pragma definition parameter2.</param>
        /// <returns>Indicates wether the operator is satisfied with both properties.</returns>
        public static bool operator ==(PragmaDefinitionParameter pragmaDefinitionParameter1, PragmaDefinitionParameter pragmaDefinitionParameter2)
        {
            var result = false;
            // Names match when they are equal or when both are null or empty, so a default
            // instance with a null name equals one created with an empty name.
            if (pragmaDefinitionParameter1.Name == pragmaDefinitionParameter2.Name || string.IsNullOrEmpty(pragmaDefinitionParameter1.Name) && string.IsNullOrEmpty(pragmaDefinitionParameter2.Name))
            {
                // Types follow the same rule as names: equal strings match, and a null type
                // matches an empty one.
                if (pragmaDefinitionParameter1.ParameterType == pragmaDefinitionParameter2.ParameterType || string.IsNullOrEmpty(pragmaDefinitionParameter1.ParameterType) && string.IsNullOrEmpty(pragmaDefinitionParameter2.ParameterType))
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="pragmaDefinitionParameter1">The pragma definition parameter1.</param>
        /// <param name="pragmaDefinitionParameter2">The pragma definition parameter2.</param>
        /// <returns><c>true</c> if they don't match, <c>false</c> otherwise.</returns>
        public static bool operator !=(PragmaDefinitionParameter pragmaDefinitionParameter1, PragmaDefinitionParameter pragmaDefinitionParameter2)
        {
            return !(pragmaDefinitionParameter1 == pragmaDefinitionParameter2);
        }

        /// <summary>
        /// Overrides for Equals.
        /// </summary>
        /// <param name="obj">Equals parameter.</param>
        /// <returns>Indicates wether obj equals this.</returns>
        public override bool Equals(object obj)
        {
            var result = false;

            if (obj is PragmaDefinitionParameter)
            {
                var token = (PragmaDefinitionParameter) obj;
                // Equals defers to ==, so it follows the same rule that null matches empty.
                result = this == token;
            }
            return result;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            var result = 0;

            // Null and empty names add nothing to the hash, so values that == treats as equal,
            // such as null and empty, still hash alike.
            if (!string.IsNullOrEmpty(this.Name))
            {
                // Combining with XOR means swapping the name and type strings gives the same hash,
                // which is allowed because equality still tells the two apart.
                result ^= this.Name.GetHashCode();
            }
            if (!string.IsNullOrEmpty(this.ParameterType))
            {
                result ^= this.ParameterType.GetHashCode();
            }

            return result;
        }
    }
}
