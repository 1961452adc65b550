using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Linq;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator.Configuration;

namespace Syritia.Fdt.Mediator.Configuration
{
	/// <summary>
	/// StartupAction
	/// </summary>
	[XmlRoot("StartupAction")]
	public class StartUpAction : Syritia.Components.SyritiaComponentConfigurationListItem
	{
		#region StartupAction constants

		/// <summary>
		/// Shared instances handed out by the constructor mapping and DefaultActionList. They are
		/// mutable, so their properties must not be changed.
		/// </summary>
		[XmlIgnore]
		public static readonly StartUpAction None = new StartUpAction { EnumId = StartUpAction.NoneEnumId, DisplayName = "StartupAction.None" };
		[XmlIgnore]
		public static readonly StartUpAction LoadEmptyProject = new StartUpAction { EnumId = StartUpAction.LoadEmptyProjectEnumId, DisplayName = "StartupAction.LoadEmptyProject" };
		[XmlIgnore]
		public static readonly StartUpAction LoadLastProject = new StartUpAction { EnumId = StartUpAction.LoadLastProjectEnumId, DisplayName = "StartupAction.LoadLastProject" };
		[XmlIgnore]
		public static readonly StartUpAction LoadTemplateProject = new StartUpAction { EnumId = StartUpAction.LoadTemplateProjectEnumId, DisplayName = "StartupAction.LoadTemplateProject" };

		[XmlIgnore]
		public const string NoneEnumId = "";
		/// <summary>
		/// Legacy numeric indexes are still accepted on input. GetStartupActionByString maps each
		/// one to its current id.
		/// </summary>
		[XmlIgnore]
		public const string OldCompatibilityIndexForNone = "-1";
		[XmlIgnore]
		public const string LoadEmptyProjectEnumId = "LoadEmptyProject";
		[XmlIgnore]
		public const string OldCompatibilityIndexForLoadEmptyProject = "0";
		[XmlIgnore]
		public const string LoadLastProjectEnumId = "LoadLastProject";
		[XmlIgnore]
		public const string OldCompatibilityIndexForLoadLastProject = "1";
		[XmlIgnore]
		public const string LoadTemplateProjectEnumId = "LoadTemplateProject";
		[XmlIgnore]
		public const string OldCompatibilityIndexForLoadTemplateProject = "2";

		#endregion

		/// <summary>
		/// XmlAttribute for enum field string representation.
		/// </summary>
		[XmlAttribute("EnumId")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("EnumId is a enum-unique string that represent a specific enum type field")]
		public string EnumId { get; set; }

		/// <summary>
		/// XmlAttribute for representing localized enum description.
		/// </summary>
		[XmlAttribute("DisplayName")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("DisplayName is a link to a resource string representing localized title of current enum field")]
		public string DisplayName { get; set; }

		/// <summary>
		/// Constructor to use when creating an instance during deserializing XML file.
		/// </summary>
		public StartUpAction() { }

		/// <summary>
		/// Constructor to use when creating an instance
		/// </summary>
		/// <param name="enumId">This parameter can be enum new value (NoneEnumId, LoadEmptyProjectEnumId, ...) or
		/// old compatibility index (OldCompatibilityIndexForNone)</param>
		public StartUpAction(string enumId)
		{
			// Known ids and legacy indexes are normalized to the EnumId and DisplayName of the
			// shared constant.
			var action = GetStartupActionByString(enumId);

			if (action != null)
			{
				EnumId = action.EnumId;
				DisplayName = action.DisplayName;
			}
			else
			{
				// An unknown id is kept in both fields so it survives a round trip. A null id also
				// lands here and leaves EnumId null.
				EnumId = enumId;
				DisplayName = enumId;
			}
		}

		/// <summary>
		/// Function to get StartupAction field by string representation
		/// </summary>
		/// <param name="value">This parameter can be enum new value (NoneEnumId, LoadEmptyProjectEnumId, ...) or
		/// old compatibility index (OldCompatibilityIndexForNone)</param>
		/// <returns>StartupAction constant or if parameter is unknown null</returns>
		private static StartUpAction GetStartupActionByString(string value)
		{
			// A null string matches no case and returns null.
			switch (value)
			{
				case StartUpAction.OldCompatibilityIndexForNone:
				case StartUpAction.NoneEnumId:
					return StartUpAction.None;
				case StartUpAction.OldCompatibilityIndexForLoadEmptyProject:
				case StartUpAction.LoadEmptyProjectEnumId:
					return StartUpAction.LoadEmptyProject;
				case StartUpAction.OldCompatibilityIndexForLoadLastProject:
				case StartUpAction.LoadLastProjectEnumId:
					return StartUpAction.LoadLastProject;
				case StartUpAction.OldCompatibilityIndexForLoadTemplateProject:
				case StartUpAction.LoadTemplateProjectEnumId:
					return StartUpAction.LoadTemplateProject;
				default:
					return null;
			}
		}

		/// <summary>
		/// Default list with all possible options for Start-up Action
		/// </summary>
		[XmlIgnore]
		public static StartUpAction[] DefaultActionList
		{
			// None is left out. A new array is built on each call, so a caller changing it does
			// not affect others.
			get { return new[] { (StartUpAction.LoadEmptyProject), (StartUpAction.LoadLastProject), (StartUpAction.LoadTemplateProject) }; }
		}

		/// <summary>
		/// Compare method.
		/// </summary>
		public static bool operator ==(StartUpAction left, StartUpAction right)
		{
			// Casting to object avoids recursing into this operator. Equality rests on EnumId
			// alone; DisplayName is ignored.
			if (((object)left == null) && ((object)right == null))
            {
                return true;
            }
            if (((object)left == null) || ((object)right == null))
            {
                return false;
            }

			return (left.EnumId == right.EnumId);
		}

		/// <summary>
		/// Compare method.
		/// </summary>
		public static bool operator !=(StartUpAction left, StartUpAction right)
		{
			// Must stay the exact negation of the == operator.
			if (((object)left == null) && ((object)right == null))
			{
				return false;
			}
			if (((object)left == null) || ((object)right == null))
			{
				return true;
			}

			return (left.EnumId != right.EnumId);
		}

		/// <summary>
		/// Compare method.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			// Instances of derived types also pass this check.
			if (obj is StartUpAction == false)
			{
				return false;
			}

			return ((StartUpAction)obj).EnumId == EnumId;
		}

		/// <summary>
		/// Compare method.
		/// </summary>
		public override int GetHashCode()
		{
			// The hash comes from EnumId only, matching Equals. Changing EnumId while the instance
			// sits in a hashed collection makes it unreachable there.
			if (this.EnumId == null)
			{
				return 0;
			}
			return this.EnumId.GetHashCode();
		}
	}
}
