using System;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace Syritia.Solvador.Common.Sfc
{
	[XmlRoot("ProjectInformation")]public class ProjectInformation
	{
		// Collection class to represent a collection of SFCWorksheet objects in the structure
        [XmlArrayItem("SFC")]
        [XmlArray("SFCs")]public List<SfcWorksheet> Worksheets
		{
			get
			{
				return this.worksheets;
			}
		}

		/// <summary>
		/// The hash depends on the order of the worksheets. Reordering the same worksheets gives a
		/// different value.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = HelperClass.HashStart;
			foreach (SfcWorksheet element in worksheets)
				hash = hash * HelperClass.HashMultiplier + element.GetHashCode();
			return hash;
		}

		List<SfcWorksheet> worksheets = new List<SfcWorksheet>();
	} // End of Class ProjectInformation

	//Class to represent a single SFC POU in the XML file
	[XmlRoot("SFCProgramOrganizationUnit")]public class SfcProgramOrganizationUnit
	{
		// Accessors for the name of the POU
		[XmlAttribute]public string Name
		{
			set
			{
				this.name = value;
			}
			get
			{
				return this.name;
			}
		} // End of Name (Property)


		// Collection class to represent a collection of SFCWorksheet objects in the structure
        [XmlArrayItem("SFCWorksheet")]
        [XmlArray("Worksheets")]public List<SfcWorksheet> Worksheets
		{
			get
			{
				return this.worksheets;
			}
		}
		public override int GetHashCode()
		{
			int hash = HelperClass.HashStart;
			// The multiply runs even when name is null, so a null name and an empty name differ
			// only by the string hash of the empty string.
			hash = hash * HelperClass.HashMultiplier;
			if(name != null)
				hash = hash + name.GetHashCode();
			foreach (SfcWorksheet element in worksheets)
				hash = hash * HelperClass.HashMultiplier + element.GetHashCode();
			return hash;
		}

		string name = string.Empty;
		List<SfcWorksheet> worksheets = new List<SfcWorksheet>();
	} // End of Class SFCProgramOrganizationUnit


	/*This is a class to represent multiple SFC POU's in the XML */
	[XmlRoot("ProgramOrganizationUnits")]public class SfcProgramOrganizationUnitList
	{
		// Collection class to represent a collection of SFCProgramOrganizationUnit objects in the structure
		[XmlElement("SFCProgramOrganizationUnit")]public List<SfcProgramOrganizationUnit> ProgramOrganizationUnits
		{
			get
			{
				return this.programOrganizationUnits;
			}
		}
		/// <summary>
		/// The hash depends on the order of the units, and each unit hashes its name together with
		/// its worksheets.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = HelperClass.HashStart;
			foreach (SfcProgramOrganizationUnit element in programOrganizationUnits)
				hash = hash * HelperClass.HashMultiplier + element.GetHashCode();
			return hash;
		}

		// Collection instance to represent a collection of SFCProgramOrganizationUnit objects in the structure
		List<SfcProgramOrganizationUnit> programOrganizationUnits = new List<SfcProgramOrganizationUnit>();
	} // End of Class SFCProgramOrganizationUnitList

	//Class to represent SFC Worksheet in the XML file
	[XmlRoot("SFC")]public class SfcWorksheet
	{
		// Accessors for the name of the Worksheet
		[XmlAttribute]public string Name
		{
			set
			{
				this.name = value;
			}
			get
			{
				return this.name;
			}
		} // End of Name (Property)


		// Collection member to represent a collection of SFCStep objects in the structure
		[XmlElement("SFCStep")]public List<SfcStep> Steps
		{
			get
			{
				return this.steps;
			}
		}
		/// <summary>
		/// The name goes in first, then each step in list order. Overflow wraps silently in an
		/// unchecked context.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = HelperClass.HashStart;
			hash = hash * HelperClass.HashMultiplier;
			if(name != null)
				hash = hash + name.GetHashCode();
			foreach (SfcStep element in steps)
				hash = hash * HelperClass.HashMultiplier + element.GetHashCode();
			return hash;
		}

		string name = string.Empty;
		List<SfcStep> steps = new List<SfcStep>();
	} // End of SFCWorksheet Class

	//Class to represent an SFC Action Block
	[XmlRoot("SFCActionBlock")]public class SfcActionBlock
	{
		// Property for the action block's name
		[XmlAttribute]public string Name
		{
			set
			{
				this.name = value;
			}
			get
			{
				return this.name;
			}
		}

        [XmlAttribute]
        public bool IsVariable
        {
            set
            {
                this.isVariable = value;
            }
            get
            {
                return this.isVariable;
            }
        }
        [XmlAttribute]
        public string Time
        {
            set
            {
                this.time = value;
            }
            get
            {
                return this.time;
            }
        }
        [XmlAttribute]
        public int Qualifier
        {
            set
            {
                this.qualifier = value;
            }
            get
            {
                return this.qualifier;
            }
        }

		/// <summary>
		/// The fields are mixed in a fixed order: isVariable, qualifier, name, then time.
		/// Reordering them changes every hash. Each null string only skips its own addition.
		/// </summary>
		public override int GetHashCode() 
		{
			int hash = HelperClass.HashStart;
			hash = hash * HelperClass.HashMultiplier + isVariable.GetHashCode();
			hash = hash * HelperClass.HashMultiplier + qualifier;
			hash = hash * HelperClass.HashMultiplier;
			if(name != null)
				hash = hash + name.GetHashCode();
			hash = hash * HelperClass.HashMultiplier;
			if(time != null)
				hash = hash + time.GetHashCode();
			return hash;
		}

        string name = string.Empty;
        string time = string.Empty;
		bool isVariable = false;
		int qualifier = 0;
	} // End of Class SFCActionBlock

	//Class to represent SFC Steps in the XML file
	[XmlRoot("SFCStep")]public class SfcStep
	{
	/// <summary>
	/// Accessors for the name of the Step
	/// </summary>
		[XmlAttribute]public string Name
		{
			set
			{
				this.name = value;
			}
			get
			{
				return this.name;
			}
		} // End of Name (Property)
	/// <summary>
	/// Accessors for the type of the Step ( 0,1,2,3..)
	/// </summary>
		[XmlAttribute]public int Type
		{
			set
			{
				this.type = value;
			}
			get
			{
				return this.type;
			}
		} // End of Type (Property)
		// Collection member to represent a collection of SFCActionBlock objects in the structure
        [XmlArray("ActionBlocks")]
        [XmlArrayItem("SFCActionBlock")]public List<SfcActionBlock> ActionBlocks
		{
			get
			{
				return this.actionBlocks;
			}
		}
		// Collection member to represent a collection of SFCTransition objects in the structure
        [XmlArrayItem("SFCTransition")]
        [XmlArray("Transitions")]public List<SfcTransition> Transitions
		{
			get
			{
				return this.transitions;
			}
		}
		/// <summary>
		/// Type and name go in before all action blocks, and all action blocks go in before all
		/// transitions. Moving an item between the two lists therefore changes the hash.
		/// </summary>
		public override int GetHashCode() 
		{
			int hash = HelperClass.HashStart;
			hash = hash * HelperClass.HashMultiplier + type;
			hash = hash * HelperClass.HashMultiplier;
			if(name != null)
				hash = hash + name.GetHashCode();
			foreach (SfcActionBlock element in actionBlocks)
				hash = hash * HelperClass.HashMultiplier + element.GetHashCode();
			foreach (SfcTransition element in transitions)
				hash = hash * HelperClass.HashMultiplier + element.GetHashCode();
			return hash;
		}

		string name = string.Empty;

	/// <summary>
	/// Step type value
	/// </summary>
		int type = 0;
		List<SfcActionBlock> actionBlocks = new List<SfcActionBlock>();
		List<SfcTransition> transitions = new List<SfcTransition>();
	} // End of SFCStep Class


	//Class to represent a SFC Step Id in the XML
	[XmlRoot("SFCStepId")]public class SfcStepId
	{
		// Accessors for the name of the StepID
		[XmlAttribute]public string Name
		{
			set
			{
				this.name = value;
			}
			get
			{
				return this.name;
			}
		} // End of Name (Property)
		/// <summary>
		/// The hash depends only on the name.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = HelperClass.HashStart;
			hash = hash * HelperClass.HashMultiplier;
			if(name != null)
				hash = hash + name.GetHashCode();
			return hash;
		}

		string name = string.Empty;
	} // End of Class SFCStepID


	//Class to represent a SFC transition in the XML
	[XmlRoot("SFCTransition")]public class SfcTransition
	{
		// Accessors for the name of the transition
		[XmlAttribute]public string Name
		{
			set
			{
				this.name = value;
			}
			get
			{
				return this.name;
			}
		} // End of Name (Property)

		// Collection member to represent a collection of SFCStepId objects in the structure
		[XmlElement("SFCStepId")]public List<SfcStepId> Steps
		{
			get
			{
				return this.steps;
			}
		}
		/// <summary>
		/// The hash depends on the name and on the order of the referenced step ids.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = HelperClass.HashStart;
			hash = hash * HelperClass.HashMultiplier;
			if(name != null)
				hash = hash + name.GetHashCode();
			foreach (SfcStepId element in steps)
				hash = hash * HelperClass.HashMultiplier + element.GetHashCode();
			return hash;
		}

		string name = string.Empty;
		List<SfcStepId> steps = new List<SfcStepId>();
	} // End of Class SFCTransition
}
