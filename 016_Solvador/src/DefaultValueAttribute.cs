using System;

namespace Solvador {
	/// <summary>
	///   Specifies the default value of a field.
	/// </summary>
	/// <remarks>
	///   This attribute only serves as an information for the programmer who can make use of it 
	///   by setting class fields to the corresponding value in the class constructor.
	/// </remarks>
	[Managed]
	[AttributeUsage (AttributeTargets.Field, AllowMultiple = false)]
	public class DefaultValueAttribute : Attribute
	{
	}

}
