using System;
using System.Resources;
using Solvador.Internal;

namespace System.Globalization
{
	// NumberFormatInfo encapsulates the format used when displaying numbers.
	public class NumberFormatInfo: IFormatProvider, ICloneable
	{
		/// <summary>
		/// Pattern indexes start at zero. The setters limit most of them to 0–15, and
		/// CurrencyPositivePattern to 0–3.
		/// </summary>
		private int m_iPercentNegativePattern = 0;
		private int m_iPercentPositivePattern = 0;
		private int m_iCurrNegativePattern = 0;
		private int m_iCurrPositivePattern = 0;

		/// <summary>
		/// The three decimal separators have getters only, so they stay "." unless this class
		/// changes them itself.
		/// </summary>
		private string m_strCurrDecSeparator = ".";
		private string m_strCurrGroupSeparator = ",";

		/// <summary>
		/// Internal so that code in this assembly can mark an instance read-only after building it.
		/// Every public setter checks this flag first.
		/// </summary>
		internal bool m_bIsReadOnly = false;
		/// <summary>
		/// Group sizes of { 3 } split the integer digits in threes, for example 1234567 becomes
		/// "1,234,567".
		/// </summary>
		private int[] m_arCurrGroupSizes = new int[] { 3 };

		private string m_strPerMilleSymbol = "‰";
		private string m_strPercentSymbol = "%";
		private string m_strPositiveSign = "+";

		private string m_strCurrSymbol = "¤";
		private string m_strNaNSymbol = "NaN";
		
		/// <summary>
		/// NativeDigits has no working setter, so these ten digit strings are fixed.
		/// </summary>
		private string[] m_arNativeDigits = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };
		private string m_strNegativeInfinitySymbol = "-Infinity";
		private string m_strPositiveInfinitySymbol = "Infinity";
		private string m_strNegativeSign = "-";

		private string m_strNumberDecSeparator = ".";
		private string m_strNumberGroupSeparator = ",";
		private int[] m_arNumberGroupSizes = new int[] { 3 };

		private string m_strPercentDecSeparator = ".";
		private string m_strPercentGroupSeparator = ",";
		private int[] m_arPercentGroupSizes = new int[] { 3 };

		private int m_iNumberDecDigits = 2;
		private int m_iNumberNegativePattern = 1;
		private int m_iPercentDecDigits = 2;
		private int m_iCurrDecDigits = 2;

		/// <summary>
		/// None is the only digit shape the DigitSubstitution setter accepts.
		/// </summary>
		private DigitShapes m_DigitSubst = DigitShapes.None;

		public NumberFormatInfo() { }

		/// <summary>
		/// Used by InvariantInfo to build an instance that rejects every setter.
		/// </summary>
		internal NumberFormatInfo(bool bIsReadOnly)
		{
			m_bIsReadOnly = bIsReadOnly;
		}

		/// <summary>
		/// Copy constructor used by Clone. The read-only flag is copied too, so a clone of a
		/// read-only instance is also read-only.
		/// </summary>
		internal NumberFormatInfo(NumberFormatInfo arg)
		{
			// Copy all of the members in here
			m_iCurrDecDigits = arg.m_iCurrDecDigits;
			m_strCurrDecSeparator = arg.m_strCurrDecSeparator;
			m_strCurrGroupSeparator = arg.m_strCurrGroupSeparator;
			m_arCurrGroupSizes = arg.m_arCurrGroupSizes;
			m_iCurrNegativePattern = arg.m_iCurrNegativePattern;
			m_iCurrPositivePattern = arg.m_iCurrPositivePattern;
			m_strCurrSymbol = arg.m_strCurrSymbol;
			m_bIsReadOnly = arg.m_bIsReadOnly;
			m_DigitSubst = arg.m_DigitSubst;
			m_strNaNSymbol = arg.m_strNaNSymbol;
			m_arNativeDigits = (String[])m_arNativeDigits.Clone();
			m_strNegativeInfinitySymbol = arg.m_strNegativeInfinitySymbol;
			m_strPositiveInfinitySymbol = arg.m_strPositiveInfinitySymbol;
			m_strNegativeSign = arg.m_strNegativeSign;
			m_iNumberDecDigits = arg.m_iNumberDecDigits;
			m_strNumberDecSeparator = arg.m_strNumberDecSeparator;
			m_strNumberGroupSeparator = arg.m_strNumberGroupSeparator;
			// NumberGroupSizes is cloned, so changing an element in the copy does not change the
			// source.
			m_arNumberGroupSizes = (int[])arg.m_arNumberGroupSizes.Clone();
			m_iNumberNegativePattern = arg.m_iNumberNegativePattern;
			m_iPercentDecDigits = arg.m_iPercentDecDigits;
			m_strPercentDecSeparator = arg.m_strPercentDecSeparator;
			m_strPercentGroupSeparator = arg.m_strPercentGroupSeparator;
			m_arPercentGroupSizes = arg.m_arPercentGroupSizes;
			m_iPercentNegativePattern = arg.m_iPercentNegativePattern;
			m_iPercentPositivePattern = arg.m_iPercentPositivePattern;
			m_strPerMilleSymbol = arg.m_strPerMilleSymbol;
			m_strPercentSymbol = arg.m_strPercentSymbol;
			m_strPositiveSign = arg.m_strPositiveSign;			
		}

		// For currency, the number of the fraction digits.
		public int CurrencyDecimalDigits
		{
			get { return m_iCurrDecDigits; }

			set
			{
				// The read-only check comes before the range check, so a read-only instance always
				// throws InvalidOperationException, even for an out-of-range value.
				if (m_bIsReadOnly)
				{
					throw new InvalidOperationException();
				}
				// Verify that it's in the correct range.
				if (value < 0 || value > 99)
				{
					throw new ArgumentOutOfRangeException();
				}

				// If it's ok, set the numFormatInfo.m_iCurrDecDigits.
				m_iCurrDecDigits = value;
			}
		}

		// For currency, the decimal separator.
		public String CurrencyDecimalSeparator
		{
			get { return m_strCurrDecSeparator; }
		}

		//
		// Return/set the group separator used for currency
		//
		public String CurrencyGroupSeparator
		{
			get { return m_strCurrGroupSeparator; }
			set
			{
				if (m_bIsReadOnly)
				{
					throw new InvalidOperationException();
				}

				if (value == null) throw new ArgumentNullException();

				m_strCurrGroupSeparator = value;
			}
		}

		// The array of Int32 which dictates the group size for currency.
		public int[] CurrencyGroupSizes
		{
			get { return m_arCurrGroupSizes; }
			set
			{
				if (m_bIsReadOnly)
				{
					throw new InvalidOperationException();
				}

				if (value == null)
				{
					throw new ArgumentNullException();
				}

				// Each size must be between 0 and 9. A zero is allowed only as the last entry. For
				// example, { 3, 2 } and { 3, 0 } pass, but { 0, 3 } throws. An empty array passes.
				for (int i = 0; i < value.Length; i++)
				{
					if (value[i] < 0 || value[i] > 9)
					{
						throw new ArgumentException();
					}
					else if (value[i] == 0)
					{
						if (i != value.Length - 1)
						{
							throw new ArgumentException();
						}
					}
				}
				// The caller's array is stored by reference, not copied.
				m_arCurrGroupSizes = value;
			}
		}

		public int CurrencyNegativePattern
		{
			get
			{
				return m_iCurrNegativePattern;
			}

			set
			{
				if (m_bIsReadOnly)
					throw new InvalidOperationException();

				// Verify that the attribute is in the correct values
				if ((value < 0) || (value > 15))
					throw new ArgumentOutOfRangeException();

				m_iCurrNegativePattern = value;
			}
		}

		public int CurrencyPositivePattern
		{
			get
			{
				return m_iCurrPositivePattern;
			}

			set
			{
				if (m_bIsReadOnly)
					throw new InvalidOperationException();

				// Verify that the attribute is in the correct values
				if ((value < 0) || (value > 3))
					throw new ArgumentOutOfRangeException();

				m_iCurrPositivePattern = value;
			}
		}

		// Get the currency symbol.
		public String CurrencySymbol
		{
			get { return m_strCurrSymbol; }

			set
			{
				if (m_bIsReadOnly)
					throw new InvalidOperationException();

				// Verify input
				if (value == null) throw new ArgumentNullException();

				// Remember the new string
				m_strCurrSymbol = value;
			}
		}

		//
		// Default format for the Number type.
		//
		public DigitShapes DigitSubstitution
		{
			get { return m_DigitSubst; }

			set { 
				if (m_bIsReadOnly)
				{
					throw new InvalidOperationException();
				}

				// We do not yet support any other digit shapes than None
				if (value != DigitShapes.None) throw new NotSupportedException();

				m_DigitSubst = value; 
			}
		}

		//
		// IsReadOnly
		//
		public bool IsReadOnly
		{
			get { return m_bIsReadOnly; }
		}

		// Get/set the NaN symbol.
		public String NaNSymbol
		{
			get { return m_strNaNSymbol; }

			set
			{
				if (m_bIsReadOnly)
					throw new InvalidOperationException();

				if (value == null) throw new ArgumentNullException();

				m_strNaNSymbol = value;
			}
		}

		public String[] NativeDigits
		{
			get { return m_arNativeDigits; }
			set {
				// This setter always throws, whether or not the instance is read-only.
				throw new NotSupportedException();
			}
		}
	
		// Get/set the symbol for negative infinity.
		public String NegativeInfinitySymbol
		{
			get { return m_strNegativeInfinitySymbol; }

			set
			{
				if (m_bIsReadOnly)
					throw new InvalidOperationException();

				// These need to be non-null
				if (value == null) throw new ArgumentNullException();
				
				// Remember the new info
				m_strNegativeInfinitySymbol = value;
			}
		}

		// Get/set the string denoting that a number is negative
		public String NegativeSign
		{
			get { return m_strNegativeSign; }

			set
			{
				if (m_bIsReadOnly)
					throw new InvalidOperationException();

				if (value == null) throw new ArgumentNullException();

				m_strNegativeSign = value;
			}
		}

		// For numbers, the number of decimal digits.
		public int NumberDecimalDigits
		{
			get { return m_iNumberDecDigits; }

			set
			{
				if (m_bIsReadOnly)
				{
					throw new InvalidOperationException();
				}
				// Verify that it's in the correct range.
				if (value < 0 || value > 99)
				{
					throw new ArgumentOutOfRangeException();
				}
				// If it's ok, set the numFormatInfo.m_iNumberDecDigits.
				m_iNumberDecDigits = value;
			}
		}

		// For numbers, the decimal separator.
		public String NumberDecimalSeparator
		{
			get { return m_strNumberDecSeparator; }
		}

		//
		// Return/set the group separator used for numbers
		//
		public String NumberGroupSeparator
		{
			get { return m_strNumberGroupSeparator; }

			set
			{
				if (m_bIsReadOnly)
					throw new InvalidOperationException();

				if (value == null) throw new ArgumentNullException();

				m_strNumberGroupSeparator = value;
			}
		}

		//
		// Return/set the array of Int32 which dictates the group size for numbers.
		//
		public int[] NumberGroupSizes
		{
			get { return m_arNumberGroupSizes; }

			set
			{
				if (m_bIsReadOnly)
				{
					throw new InvalidOperationException();
				}

				if (value == null)
				{
					throw new ArgumentNullException();
				}

				// Same rule as CurrencyGroupSizes: each size 0–9, and zero only in the last
				// position.
				for (int i = 0; i < value.Length; i++)
				{
					if (value[i] < 0 || value[i] > 9)
					{
						throw new ArgumentException();
					}
					if (value[i] == 0)
					{
						if (i != value.Length - 1)
						{
							throw new ArgumentException();
						}
					}
				}
				m_arNumberGroupSizes = value;
			}
		}

		public int NumberNegativePattern
		{
			get
			{
				return m_iNumberNegativePattern;
			}

			set
			{
				if (m_bIsReadOnly)
				{
					throw new InvalidOperationException();
				}

				// Verify that the attribute is in the correct values
				if ((value < 0) || (value > 15))
					throw new ArgumentOutOfRangeException();
				
				m_iNumberNegativePattern = value;
			}
		}

		// For percent, the number of decimal digits.
		public int PercentDecimalDigits
		{
			get { return m_iPercentDecDigits; }

			set
			{
				if (m_bIsReadOnly)
				{
					throw new InvalidOperationException();
				}

				// Verify that it's in the correct range.
				if (value < 0 || value > 99)
				{
					throw new ArgumentOutOfRangeException();
				}
				// If it's ok, set the numFormatInfo.m_iPercentDecDigits.
				m_iPercentDecDigits = value;
			}
		}

		// For percent, the decimal separator.
		public String PercentDecimalSeparator
		{
			get { return m_strPercentDecSeparator; }
		}

		// For percent, the group separator.
		public String PercentGroupSeparator
		{
			get { return m_strPercentGroupSeparator; }

			set
			{
				if (m_bIsReadOnly)
					throw new InvalidOperationException();

				if (value == null) throw new ArgumentNullException();
				
				m_strPercentGroupSeparator = value;
			}
		}

		// The array of Int32 which dictates the group size for percents.
		public int[] PercentGroupSizes
		{
			get
			{
				return m_arPercentGroupSizes;
			}

			set
			{
				if (m_bIsReadOnly)
				{
					throw new InvalidOperationException();
				}

				if (value == null)
				{
					throw new ArgumentNullException();
				}

				// Same rule as the other group-size setters: each size 0–9, and zero only in the
				// last position.
				for (int i = 0; i < value.Length; i++)
				{
					if (value[i] < 0 || value[i] > 9)
					{
						throw new ArgumentException();
					}
					if (value[i] == 0)
					{
						if (i != value.Length - 1)
						{
							throw new ArgumentException();
						}
					}
				}
				m_arPercentGroupSizes = value;
			}
		}

		public int PercentNegativePattern
		{
			get
			{
				return m_iPercentNegativePattern;
			}

			set
			{
				if (m_bIsReadOnly)
				{
					throw new InvalidOperationException();
				}

				// Verify that the attribute is in the correct values
				if ((value < 0) || (value > 15))
					throw new ArgumentOutOfRangeException();

				m_iPercentNegativePattern = value;
			}
		}

		public int PercentPositivePattern
		{
			get
			{
				return m_iPercentPositivePattern;
			}

			set
			{
				if (m_bIsReadOnly)
				{
					throw new InvalidOperationException();
				}

				// Verify that the attribute is in the correct values
				if ((value < 0) || (value > 15))
					throw new ArgumentOutOfRangeException();

				m_iPercentPositivePattern = value;
			}
		}

		public String PercentSymbol
		{
			get { return m_strPercentSymbol; }

			set
			{
				if (m_bIsReadOnly)
					throw new InvalidOperationException();
				if (value == null) throw new ArgumentNullException();

				m_strPercentSymbol = value;
			}
		}

		public String PerMilleSymbol
		{
			get { return m_strPerMilleSymbol; }

			set
			{
				if (m_bIsReadOnly)
					throw new InvalidOperationException();
				if (value == null) throw new ArgumentNullException();

				m_strPerMilleSymbol = value;
			}
		}

		// Get/set the symbol for positive infinity.
		public String PositiveInfinitySymbol
		{
			get { return m_strPositiveInfinitySymbol; }

			set
			{
				if (m_bIsReadOnly)
					throw new InvalidOperationException();

				// These need to be non-null
				if (value == null) throw new ArgumentNullException();

				// Remember the new info
				m_strPositiveInfinitySymbol = value;
			}
		}

		// Get/set the string denoting that a number is positive
		public String PositiveSign
		{
			get { return m_strPositiveSign; }

			set
			{
				if (m_bIsReadOnly)
					throw new InvalidOperationException();

				if (value == null) throw new ArgumentNullException();

				m_strPositiveSign = value;
			}
		}

		//
		// Get the current NumberFormatInfo based upon the current culture.
		//
		public static NumberFormatInfo CurrentInfo
		{
			// This resolves through the current culture on every access, so nothing is cached
			// here.
			get { return CultureInfo.CurrentCulture.NumberFormat; }
		}

		//
		// Read-only version of the default NumberFormatInfo
		//
		public static NumberFormatInfo InvariantInfo
		{
			// Each access builds a new read-only instance with the default values.
			get { return new NumberFormatInfo(true); }
		}

		//
		// GetFormat
		//
		public object GetFormat(Type formatType)
		{
			object format = null;
			// Only a request for NumberFormatInfo returns this instance. Any other type returns
			// null.
			if (formatType == typeof(NumberFormatInfo))
			{
				format = this;
			}
			return format;
		}

		//
		// Clone
		//
		public object Clone()
		{
			return new NumberFormatInfo(this);
		}

		// Gets the NumberFormatInfo of a format provider, falling back to the current one.
		internal static NumberFormatInfo GetInstance(IFormatProvider formatProvider)
		{
			if (formatProvider != null) {
				// The cast throws InvalidCastException if a provider returns a non-null object of
				// another type for this request.
				NumberFormatInfo nfi = (NumberFormatInfo)formatProvider.GetFormat(typeof(NumberFormatInfo));
				if (nfi != null) {
					return nfi;
				}
			}

			return CurrentInfo;
		}
	}
}
