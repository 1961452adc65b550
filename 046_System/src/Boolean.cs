/*
 * Boolean value type with text parsing. Parse wraps TryParse and turns its failure into a
 * FormatException. TryParse accepts the true and false strings in any letter case, trying the
 * input as given first and then with surrounding white space trimmed.
 */
namespace System
{
    public struct Boolean : IComparable, IConvertible, IComparable<bool>, IEquatable<bool>
    {
        private bool m_value;
        public static readonly string TrueString = "True";
        public static readonly string FalseString = "False";

        public string ToString(IFormatProvider provider)
        {
            return this.ToString();
        }
        
        public unsafe static bool Parse(string input)
        {
            // Null is rejected here with ArgumentNullException; otherwise TryParse would return
            // false for it, and the code below would raise a FormatException instead.
            if (input == null) {
                throw new ArgumentNullException();
            }

            bool result = false;

            if (TryParse(input, out result) == false)
            {
                throw new FormatException();
            }
            return result;
        }

        public static bool TryParse(string input, out bool result)
        {
            // The result stays false on every failing path, including null input.
            result = false;

            if (input == null) {
                return false;
            }

            // Checked before trimming; for example, " true " fails here but matches after the Trim
            // below.
            if (true == TrueString.Equals(input, StringComparison.OrdinalIgnoreCase))
            {
                result = true;
                return true;
            }
            if (true == FalseString.Equals(input, StringComparison.OrdinalIgnoreCase))
            {
                result = false;
                return true;
            }

            input = input.Trim();

            if (true == TrueString.Equals(input, StringComparison.OrdinalIgnoreCase))
            {
                result = true;
                return true;
            }
            if (true == FalseString.Equals(input, StringComparison.OrdinalIgnoreCase))
            {
                result = false;
                return true;
            }

            // string could not be parsed into a boolean 
            return false;
        }

        public TypeCode GetTypeCode()
        {
            return TypeCode.Boolean;
        }

        /// <summary>
        /// Boolean has no char or date conversion, so these IConvertible members throw.
        /// </summary>
        char IConvertible.ToChar(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        DateTime IConvertible.ToDateTime(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        string IConvertible.ToString(IFormatProvider provider)
        {
            return ToString();
        }
    }
}
