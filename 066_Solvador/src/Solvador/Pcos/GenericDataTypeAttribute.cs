using System;

namespace Solvador.Pcos
{
	/// <summary>
	/// This attribute describes a generic data type, i.e. one variable can have multiple possible types.
	/// It is used in conjunction with AXL dependency check. AXL itself may define generic data types.
	/// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    [PlcVisible(false)]
    public class GenericDataTypeAttribute : Attribute
    {
        public GenericDataTypeAttribute(string dataTypeName, params string[] includeDataTypes)
        {
            this.Name = dataTypeName;
			this.DataTypes = includeDataTypes;
			if (this.DataTypes == null)
			{
				// params can be null when an explicit null is passed, so DataTypes is normalized
				// to an empty array.
				this.DataTypes = new string[0];
			}
        }
		
		public GenericDataTypeAttribute(string dataTypeName, bool isSafety, params string[] includeDataTypes) : this (dataTypeName, includeDataTypes)
		{
			this.IsSafety = isSafety;						
		}
		
		public string Name { get; private set; }
		
		public bool IsSafety { get; private set; }
		
		public string[] DataTypes { get; private set; }
    }
}
