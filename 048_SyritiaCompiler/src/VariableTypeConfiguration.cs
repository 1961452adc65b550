using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

using Syritia.Components;
using Syritia.Compiler.Model;

namespace Syritia.Compiler
{
	/// <summary>
	/// Specifies the configuration for a predefined variable.
	/// </summary>
	[XmlRoot("VariableTypeConfiguration")]
	public class VariableTypeConfiguration : SyritiaComponentConfigurationListItem
	{
		/// <summary>
		/// Fields start empty so that XML serialization with DefaultValue("") omits unset
		/// attributes; Validate treats any empty field as invalid.
		/// </summary>
		private string name = "";
		private string displayName = "";
		private string dataType = "";
		private string nameStructure = "";
		private int maxNumber;
		private VariableKind kind = VariableKind.Global;

		/// <summary>
		/// Gets or sets the system name of the predefined variable.
		/// </summary>
		[XmlAttribute]
		[DefaultValue("")]
		[Description("The system name of the predefined variable.")]
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// Gets or sets the locatable display name of the predefined variable.
		/// </summary>
		[XmlAttribute]
		[DefaultValue("")]
		[Description("The locatable display name of the predefined variable.")]
		public string DisplayName
		{
			get { return displayName; }
			set { displayName = value; }
		}

		/// <summary>
		/// Gets or sets the datatype of the predefined variable.
		/// </summary>
		[XmlAttribute]
		[DefaultValue("")]
		[Description("The datatype of the predefined variable.")]
		public string DataType
		{
			get { return dataType; }
			set
			{
				CheckDataType(value);
				dataType = value;
			}
		}

		/// <summary>
		/// Gets or sets the name structure of the predefined variable.
		/// </summary>
		[XmlAttribute]
		[DefaultValue("")]
		[Description("The name structure of the predefined variable.")]
		public string NameStructure
		{
			get { return nameStructure; }
			set
			{
				CheckNameStructure(value);
				nameStructure = value;
			}
		}

		/// <summary>
		/// Gets or sets the maximum number of the predefined variable. -1 for int.MaxValue
		/// </summary>
		[XmlAttribute]
		[DefaultValue(0)]
		[Description("The maximum number of the predefined variable. -1 for int.MaxValue")]
		public int MaxNumber
		{
			get
			{
				return maxNumber;
			}
			set
			{
				CheckMaxNumber(value);
				// -1 is accepted as a shorthand and stored as int.MaxValue, so the getter never
				// returns -1 and a round trip writes int.MaxValue back out.
				if (value == -1)
				{
					maxNumber = int.MaxValue;
					return;
				}
				maxNumber = value;
			}
		}

		/// <summary>
		/// Gets or sets the variable kind of this template. It must be either
		/// "Global" or "Local".
		/// </summary>
		[XmlAttribute]
		[DefaultValue(VariableKind.Global)]
		[Description("The variable kind of this template. It must be either 'Global' or 'Local'")]
		public VariableKind Kind
		{
			get { return kind; }
			set
			{
				// The incoming value is checked before it is stored, so an undefined value is
				// rejected.
				CheckVariableKind(value);
				kind = value;
			}
		}

		private static void CheckDataType(string value)
		{
			// \W matches any non-word character, so a data type must be a single run of letters,
			// digits or underscores; "ARRAY[1..2]" or "MY TYPE" is rejected.
			if (string.IsNullOrEmpty(value) || new Regex(@"\W").Match(value).Success)
				throw new System.ArgumentException(value + " is no valid data type.");
		}

		private static void CheckNameStructure(string value)
		{
			// The structure must contain a {0} placeholder, optionally with a format after a colon
			// such as "{0:D3}", because the variable number is formatted into it.
			if (string.IsNullOrEmpty(value) || !new Regex(@"\{0(\:\w+)?\}").Match(value).Success)
				throw new System.ArgumentException("The name structure is invalid.");
		}

		private static void CheckMaxNumber(int value)
		{
			// Zero and negative limits are rejected, with -1 as the only exception meaning
			// unlimited.
			if (value <= 0 && value != -1)
				throw new System.ArgumentException("The maximum number can not be less or equal than zero, except -1.");
		}

		private static void CheckVariableKind(VariableKind kind)
		{
			if (kind != VariableKind.Global && kind != VariableKind.Local)
				throw new System.ArgumentException("The variable kind must be either 'Global' or 'Local'.");
		}

		public override void Validate()
		{
			// Only emptiness is checked here; the setters already reject malformed data types and
			// name structures, but fields never assigned stay empty and fail this check.
			IsValid = !string.IsNullOrEmpty(dataType) &&
			          !string.IsNullOrEmpty(nameStructure) &&
			          !string.IsNullOrEmpty(name) &&
			          !string.IsNullOrEmpty(displayName);
		}
	}
}
