/*
 * Represents a domain property whose Name may carry a prefix ending in '#', and exposes the part
 * after the first '#' as ActualName. Changing either name raises a change notification for
 * ActualName. The Create overrides are factory methods that produce new DomainProperty instances
 * from construction arguments or from an original.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;

namespace Syritia.Internal.ObjectStore.DomainObjects
{
    [Serializable]
	public class DomainProperty : Property, IDomainProperty
	{
		#region IDomainProperty Interface Members

        [Browsable(false), Bindable(false)]
        public override Type InterfaceType
        {
            get { return typeof(IDomainProperty); }
        }

		/// <summary>
		/// Name is appended with FunctionBlock Usage if applicable - use ActualName to get the true name of the 
		/// property.
		/// </summary>
		public override string Name
		{
			get { return base.Name; }
			set 
			{ 
				// ActualName is derived from Name, so any rename also announces ActualName as
				// changed.
				base.Name = value;
				OnPropertyChanged("ActualName");
			}
		}

		/// <summary>
		/// ActualName is the actual name of the property if it has been prefixed with the
		/// FunctionBlock Usage followed by a '#'.
        /// </summary>
		public string ActualName
		{
			get
			{
				// Only the first '#' counts: "Usage#Speed" gives "Speed", "A#B#C" gives "B#C", and
				// "Speed" is returned as is.
				int ndx = Name.IndexOf('#');
				if(ndx >= 0)
					return Name.Substring(ndx + 1);

				return Name;
			}
			set
			{
				if(value == null)
					throw new ArgumentNullException("value");

				// The prefix is kept: with Name "Usage#Speed", assigning "Rate" gives
				// "Usage#Rate". The change goes through the Name setter, so the same notifications
				// are raised.
				int ndx = this.Name.IndexOf('#');
				if(ndx >= 0)
				{
					// Keep everything up to and including the '#'
					this.Name = this.Name.Substring(0, ndx + 1) + value;
				}
				else
				{
					this.Name = value;
				}
			}
		}

        #endregion

		#region IDomainObject members

		IDomainObject IDomainObject.Parent
		{
			// Returns null when the parent is not an IDomainObject.
			get { return Parent as IDomainObject; }
		}

		#endregion

		#region Constructors

		public DomainProperty(AutomationRoot root, string name, InitializeArgs args)
			: base(root, name, args)
		{

		}

        public DomainProperty()
		{}

		public DomainProperty(
			AutomationRoot root, 
			AutomationComposite container,
			int instanceId,
			string name, 
			int index, 
			short switches, 
			AutomationComposite parent)
			: base(root, container, instanceId, name, index, switches, parent)
		{

		}

        public DomainProperty(Property original, AutomationComposite parent, CopyArguments args)
            : base(original, parent, args)
        {}

        public DomainProperty(Property original)
            : base(original)
        {}

		#endregion

        protected DomainProperty(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

		public override AutomationObject Create(
			AutomationRoot root, 
			AutomationComposite container, 
			int instanceId, 
			string name, 
			int index, 
			short switches, 
			AutomationComposite parent)
		{
			return new DomainProperty(root, container, instanceId, name, index, switches, parent);
		}

        public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
        {
            // The cast throws InvalidCastException when the original is not a DomainProperty.
            return new DomainProperty((DomainProperty)original, parent, args);
        }

		public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
		{
			return new DomainProperty(root, name, args);
		}
	}
}
