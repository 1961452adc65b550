using System;

namespace Solvador.Pcos
{
	/// <summary>
	/// This attribute describes an elementary data type. It is used in conjunction with AXL dependency check.
	/// AXL itself defines elementary data types.
	/// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    [PlcVisible(false)]
    public class ElementaryDataTypeAttribute : Attribute
    {
        public ElementaryDataTypeAttribute(string dataTypeName)
        {
            this.Name = dataTypeName;
        }
		
		public ElementaryDataTypeAttribute(string dataTypeName, bool isSafety) : this (dataTypeName)
		{
			this.IsSafety = isSafety;						
		}
		
		public string Name { get; private set; } 
		
		public bool IsSafety { get; private set; } 
    }
}
