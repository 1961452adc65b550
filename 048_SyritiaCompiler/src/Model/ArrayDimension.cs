using System;
using System.Diagnostics;

namespace Syritia.Compiler.Model
{
	/// <summary>
	/// An array dimension consisting of a lower and an upper bound.
	/// </summary>
	/// <remarks>
	/// Do not use this class within your code. Use IecArrayType instead.
	/// </remarks>
	[Serializable]
	public struct ArrayDimension : IEquatable<ArrayDimension>
	{
		#region Private fields
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32 lowerBound;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32 upperBound;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SourceLabel sourceLabel;
		#endregion

		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		/// <remarks>
		/// Do not use this constructor within your code. Use IecArrayType instead.
		/// </remarks>
		public ArrayDimension( Int32 lowerBound, Int32 upperBound )
		{
			this.lowerBound = lowerBound;
			this.upperBound = upperBound;

			this.sourceLabel = SourceLabel.Empty;
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// The array's lower bound.
		/// </summary>
		public Int32 LowerBound
		{
			get { return this.lowerBound; }
			// A struct copy held in a collection or returned by a property does not see changes
			// made through this setter.
			set {this.lowerBound = value;}
		}
		
		/// <summary>
		/// The array's upper bound.
		/// </summary>
		public Int32 UpperBound
		{
			get { return this.upperBound; }
			set { this.upperBound = value; }
		}
		
		/// <summary>
		/// Reference of this array dimension within the compiler source.
		/// </summary>
		public SourceLabel SourceLabel
		{
			get { return this.sourceLabel; }
			set { this.sourceLabel = value; }
		}
		
		#endregion
		
		#region Operators
		/// <summary>
		/// Checks whether two array dimensions are equal or not.
		/// </summary>
		/// <param name="arrayDimension1">First array dimension.</param>
		/// <param name="arrayDimension2">Second array dimension.</param>
		/// <returns><code>true</code> if both array dimensions are equal, otherwise <code>false</code>.</returns>
		public static Boolean operator == ( ArrayDimension arrayDimension1, ArrayDimension arrayDimension2 )
		{
			Boolean result = false;
			
			// The source label counts toward equality, so dimensions with the same bounds but
			// different labels are unequal.
			if ( arrayDimension1.lowerBound == arrayDimension2.lowerBound &&
			     arrayDimension1.upperBound == arrayDimension2.upperBound &&
			     arrayDimension1.sourceLabel == arrayDimension2.sourceLabel )
			{
				result = true;
			}

			return result;
		}
		
		/// <summary>
		/// Checks whether two array dimensions are unequal or not.
		/// </summary>
		/// <param name="arrayDimension1">First array dimension.</param>
		/// <param name="arrayDimension2">Second array dimension.</param>
		/// <returns><code>true</code> if both array dimensions are unequal, otherwise <code>false</code>.</returns>
		public static Boolean operator != ( ArrayDimension arrayDimension1, ArrayDimension arrayDimension2 )
		{
			return !( arrayDimension1 == arrayDimension2 );
		}
		#endregion
		
		#region Public Methods

		/// <summary>
		/// Checks whether two array dimensions are equal or not.
		/// </summary>
		/// <param name="obj">First array dimension.</param>
		/// <returns><code>true</code> if both array dimensions are equal, otherwise <code>false</code>.</returns>
		public override Boolean Equals( Object obj )
		{
			Boolean result = false;
			
			if ( obj is ArrayDimension )
			{
				ArrayDimension other = (ArrayDimension)obj;
				// Equals defers to the == operator, so both always agree. A boxed value of any
				// other type gives false.
				result = this == other;
			}

			return result;
		}

		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		/// <returns>A 32-bit signed integer hash code.</returns>
		public override Int32 GetHashCode()
		{
			// The XOR includes the label, matching ==. Swapped bounds collide: (1,5) and (5,1)
			// both give 1^5=4 before the label is mixed in.
			return this.lowerBound ^ this.upperBound ^ this.sourceLabel.GetHashCode(); 
		}
		
		/// <summary>
		/// Checks whether the specified array dimension is equal to the current instance or not.
		/// </summary>
		/// <param name="other">The array dimenion to compare.</param>
		/// <returns><code>true</code> if both array dimensions are equal, otherwise <code>false</code>.</returns>
		public Boolean Equals( ArrayDimension other )
		{
			return this == other;
		}
		#endregion
	}
}
