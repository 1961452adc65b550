using System;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace Syritia.Compiler.Model
{
    /// <summary>
    /// Represents a enumerated value. This implementation target the IEC Standard published
    /// as IEC 61131-3 First edition 1993-12.
    /// </summary>
    [Serializable]
    public struct EnumerationValue : IEquatable<EnumerationValue>
    {
        #region Constructors


        /// <summary>
        /// Initializes a new instance of the <see cref="EnumerationValue"/> structure.
        /// </summary>
        /// <param name="name">The name of the enumeration.</param>
        /// <param name="value">The value of the enumeration.</param>
        public EnumerationValue(string name, string value)
        {
            this.name = name;
            this.value = value;
            this.sourceLabel = SourceLabel.Empty;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the name of the enumeration.
        /// </summary>
        /// <value>The name of the enumeration.</value>
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        /// <summary>
        /// Gets or sets the value of the enumeration.
        /// </summary>
        /// <value>The value of the enumeration.</value>
        public string Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }

        /// <summary>
        /// Gets or sets source label.
        /// </summary>
        public SourceLabel SourceLabel
        {
            get
            {
                return this.sourceLabel;
            }
            set
            {
                this.sourceLabel = value;
            }
        }

        #endregion

        #region Public operators

        /// <summary>
        /// Indicates the "is equal" operator between two objects.
        /// </summary>
        /// <param name="enumerationValue1">Object that is on the left side of the "is equal" operator.</param>
        /// <param name="enumerationValue2">Object that is on the right side of the "is equal" operator.</param>
        /// <returns>boolean value indicating if the "is equal" operator between the two objects is true or false.</returns>
        public static bool operator ==(EnumerationValue enumerationValue1, EnumerationValue enumerationValue2)
        {
            bool result = false;
            // Null and empty names count as equal, so a default value and one built with empty
            // strings compare equal when the labels match.
            if ((enumerationValue1.name == enumerationValue2.name) || (String.IsNullOrEmpty(enumerationValue1.name) && String.IsNullOrEmpty(enumerationValue2.name)))
            {
                // Values follow the same rule: null and empty are the same.
                if ((enumerationValue1.value == enumerationValue2.value) || (String.IsNullOrEmpty(enumerationValue1.value) && String.IsNullOrEmpty(enumerationValue2.value)))
                {
                    // The source label takes part too, so the same name and value at different
                    // source positions are not equal.
                    if (enumerationValue1.sourceLabel == enumerationValue2.sourceLabel)
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Indicates the "is not equal" operator between two objects.
        /// </summary>
        /// <param name="enumerationValue1">Object that is on the left side of the "is not equal" operator.</param>
        /// <param name="enumerationValue2">Object that is on the right side of the "is not equal" operator.</param>
        /// <returns>boolean value indicating if the "is not equal" operator between the two objects is true or false.</returns>
        public static bool operator !=(EnumerationValue enumerationValue1, EnumerationValue enumerationValue2)
        {
            return !(enumerationValue1 == enumerationValue2);
        }

        /// <summary>
        /// Determines whether the specified Object is equal to the current Object.
        /// </summary>
        /// <param name="obj">Object to compare with the current Object.</param>
        /// <returns>when true indicates the specified Object is equal to the current Object;
        ///          otherwise Equals returns false.
        /// </returns>
        public override bool Equals(object obj)
        {
            bool result = false;
            if (obj is EnumerationValue)
            {
                EnumerationValue otherEnum = (EnumerationValue)obj;
                result = this == otherEnum;
            }
            return result;
        }

        /// <summary>
        /// Calculates hash value for the enumeration value.
        /// </summary>
        /// <returns>
        ///  hash code for the current Object.
        /// </returns>
        public override int GetHashCode()
        {
            // Null or empty name and value add nothing to the hash, matching the equality rule
            // that treats them as the same, so equal values hash alike.
            int hashCode = sourceLabel.GetHashCode();
            if (!string.IsNullOrEmpty(name))
            {
                hashCode ^= name.GetHashCode();
            }
            if (!string.IsNullOrEmpty(value))
            {
                hashCode ^= value.GetHashCode();
            }
            return hashCode;
        }

        /// <summary>
        /// Determines if the specified enumeration value is equal to the current value.
        /// </summary>
        /// <param name="other">Enumeration value to compare with the current Object.</param>
        /// <returns>when true indicates the specified value is equal to the current Object;
        ///          otherwise Equals returns false.
        /// </returns>
        public bool Equals(EnumerationValue other)
        {
            return this == other;
        }
        #endregion

        #region Private fields for properties

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string name;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string value;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SourceLabel sourceLabel;

        #endregion
    }
}
