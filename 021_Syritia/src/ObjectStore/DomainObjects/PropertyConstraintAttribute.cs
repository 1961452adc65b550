using System;
using System.Runtime.Serialization;

namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>
	/// The kinds of rule a property value may be held to.
	/// </summary>
	public enum PropertyConstraintType
	{
		/// <summary>The value's text matches RegularExpression.</summary>
		RegularExpression,
		/// <summary>No sibling has the same value.</summary>
		UniqueInContext,
		/// <summary>Every character of the value's text is below 256.</summary>
		ByteCharacter,
		/// <summary>MinValue &lt;= value &lt;= MaxValue.</summary>
		MinMax,
		/// <summary>The value is one of ValueList.</summary>
		ValueList
	}

	/// <summary>
	/// A rule on the value of a domain interface's property, checked before the value is set.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
	public sealed class PropertyConstraintAttribute : Attribute
	{
		private readonly PropertyConstraintType type;
		private string regularExpression;
		private object minValue;
		private object maxValue;
		private Array valueList;

		public PropertyConstraintAttribute(PropertyConstraintType type)
		{
			this.type = type;
		}

		public PropertyConstraintAttribute(string regularExpression)
			: this(PropertyConstraintType.RegularExpression)
		{
			this.regularExpression = regularExpression;
		}

		public PropertyConstraintAttribute(object minValue, object maxValue)
			: this(PropertyConstraintType.MinMax)
		{
			this.minValue = minValue;
			this.maxValue = maxValue;
		}

		public PropertyConstraintType Type
		{
			get { return this.type; }
		}

		public string RegularExpression
		{
			get { return this.regularExpression; }
			set { this.regularExpression = value; }
		}

		public object MinValue
		{
			get { return this.minValue; }
			set { this.minValue = value; }
		}

		public object MaxValue
		{
			get { return this.maxValue; }
			set { this.maxValue = value; }
		}

		public Array ValueList
		{
			get { return this.valueList; }
			set { this.valueList = value; }
		}

		/// <summary>A message to show when the rule fails.</summary>
		public string Message { get; set; }
	}

	/// <summary>
	/// Thrown when a value breaks the constraints of its property.
	/// </summary>
	[Serializable]
	public class PropertyConstraintException : ArgumentException
	{
		[NonSerialized]
		private readonly PropertyConstraintAttribute[] failedConstraints;

		public PropertyConstraintException(PropertyConstraintAttribute[] failedConstraints)
			: base("The value breaks a constraint of the property.")
		{
			this.failedConstraints = failedConstraints;
		}

		protected PropertyConstraintException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public PropertyConstraintAttribute[] FailedConstraints
		{
			get { return this.failedConstraints; }
		}
	}
}
