/*
 * A named, typed value that belongs to an automation object, with an optional unit and an option
 * that constrains accepted values. The value is either a plain value or a localized
 * GlobalString/GlobalImage. Each public setter applies its change directly while a transaction is
 * active, otherwise it wraps the change in a SetPropertyValueCommand and executes it. Values are
 * cloned on the way in and out when ICloneable. An option that is an automation object is held as
 * an ObjectReference, stored as an id by persistence and serialization, and rebuilt as an
 * ObjectReference when read.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.Model.Design;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using CommonCultureString = Syritia.Internal.ObjectStore.Common.CultureString;
using CommonCultureImage = Syritia.Internal.ObjectStore.Common.CultureImage;

namespace Syritia.Internal.ObjectStore.Model
{
	[Serializable]
	public class Property : AutomationValue, IProperty
	{
		/// <summary>
		/// Its runtime type is what ValueType reports, and Value setters must keep that type.
		/// </summary>
		private object paramValue;
		private string unit;
		/// <summary>
		/// Either an IPropertyOption itself or an ObjectReference to one. The Option getter unwraps
		/// both forms.
		/// </summary>
		private object option;

		#region Constructors

		public Property(AutomationRoot root, string name, InitializeArgs args) : base(root, name, args)
		{
		}
		
		public Property()
		{ 
		}

		public Property(AutomationRoot root, AutomationComposite container, int instanceId, string name, int index, short switches, AutomationComposite parent) : base(root, container, instanceId, name, index, switches, parent)
		{
		}

		public Property(Property original, AutomationComposite parent, CopyArguments args) : base(original, parent, args)
		{
			// The base state is copied first; this class's own fields then come from the private
			// SetState(Property).
			SetState(original);
		}

		public Property(Property original) : base(original)
		{
			SetState(original);
		}

		protected Property(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			if (info == null)
				throw new ArgumentNullException("info");

			paramValue = info.GetValue("paramValue", typeof(object));

			// Serialized culture data comes back as the common types and is rewrapped bound to
			// this property. Only a StringId option is turned back into an ObjectReference here.
			if (paramValue is CommonCultureString)
				paramValue = new GlobalString(this, paramValue as CommonCultureString);

			if (paramValue is CommonCultureImage)
				paramValue = new GlobalImage(this, paramValue as CommonCultureImage);
			
			unit = info.GetString("unit");
			option = info.GetValue("option", typeof(object));

			if (option is Common.StringId)
				option = new ObjectReference(this, (Common.StringId)option);
		}

		#endregion

		#region Properties

		[Localizable(true)]
		[DefaultName]
		public string DisplayName
		{
			get 
			{
				string dispName = GlobalString.GetVirtual(this, "DisplayName");

				// A missing or empty localized display name falls back to Name.
				if (string.IsNullOrEmpty(dispName))
					dispName = Name;

				return dispName;
			}

			set { GlobalString.SetVirtual(this, "DisplayName", value); }
		}
		
		[Localizable(true)]
		public string Description
		{
			get { return GlobalString.GetVirtual(this, "Description"); }
			set { GlobalString.SetVirtual(this, "Description", value); }
		}

		/// <summary>
		/// Bit index of the constant flag in the object's switches.
		/// </summary>
		private const int CONSTANT = 0;

		public bool Constant
		{
			get { return GetSwitch(CONSTANT); }
			set
			{
				// Inside a transaction the switch is set without a memento; outside one the change
				// runs as a command.
				if (ObjectStore.IsTransactionActive)
				{
					SetSwitch(CONSTANT, value);
					OnPropertyChanged("Constant");
				}
				else
				{
					SetPropertyValueCommand cmd = new SetPropertyValueCommand(ObjectStore, this, "Constant", value);
					cmd.Execute();
				}
			}
		}

		[TypeConverter(typeof(PropertyValueConverter))]
		public override object Value
		{
			// Callers get a clone when the value is ICloneable, so they cannot change the stored
			// value.
			get { return CloneValue(paramValue); }
			set
			{
				if (ObjectStore.IsTransactionActive)
				{
					// Checks run in order: constant flag, supported type, exact runtime type
					// match, then the option. For example, a stored int 5 rejects the long 5L.
					// Null passes the type match on either side.
					if (Constant)
						throw new InvalidOperationException("Property is constant.");

					CheckValueType(value);

					if (paramValue != null && value != null && paramValue.GetType() != value.GetType())
						throw new ArgumentException("Invalid type.", "value");

					if (Option != null && !Option.Validate(value))
						throw new ArgumentException("Invalid value.");

					// The memento is created while the old value is still in place.
					CreateMemento();
					paramValue = CloneValue(value);
					OnPropertyChanged("Value");
				}
				else
				{
					SetPropertyValueCommand cmd = new SetPropertyValueCommand(ObjectStore, this, "Value", value);
					cmd.Execute();
				}
			}
		}

		[TypeConverter(typeof(PropertyValueConverter))]
		public object DefaultValue
		{
			get 
			{
				// When Subject is a Property, its current Value is the default. Otherwise this
				// property's own value is cloned.
				Property prop = Subject as Property;

				if (prop != null)
					return prop.Value;

				return CloneValue(paramValue);
			}
		}

		public string Unit
		{
			get { return unit; }
			set
			{
				if (ObjectStore.IsTransactionActive)
				{
					CreateMemento();
					unit = value;
					OnPropertyChanged("Unit");
				}
				else
				{
					SetPropertyValueCommand cmd = new SetPropertyValueCommand(ObjectStore, this, "Unit", value);
					cmd.Execute();
				}
			}
		}

		[TypeConverter(typeof(PropertyOptionConverter))]
		public IPropertyOption Option
		{
			get
			{
				ObjectReference or = option as ObjectReference;

				// Yields null when the referenced object is not an IPropertyOption.
				if (or != null)
					return or.Object as IPropertyOption;

				return option as IPropertyOption;
			}

			set
			{
				if (ObjectStore.IsTransactionActive)
				{
					AutomationObject obj = value as AutomationObject;
					CreateMemento();

					// Automation objects are wrapped in an ObjectReference. Anything else,
					// including null, is stored as given.
					if (obj != null)
						option = new ObjectReference(this, obj);
					else
						option = value;

					OnPropertyChanged("Option");
				}
				else
				{
					SetPropertyValueCommand cmd = new SetPropertyValueCommand(ObjectStore, this, "Option", value);
					cmd.Execute();
				}
			}
		}

		[Browsable(false)]
		[Bindable(false)]
		public override Type InterfaceType
		{
			get { return typeof(IProperty); }
		}
		
		#endregion
		#region ISerializable Members

		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
				throw new ArgumentNullException("info");

			base.GetObjectData(info, context);

			info.AddValue("paramValue", paramValue);
			info.AddValue("unit", unit);
			info.AddValue("option", option);
		}

		#endregion

		#region IPersistable Members

		protected override void OnWriting(IFieldWriter writer)
		{
			if (writer == null)
				throw new ArgumentNullException("writer");

			base.OnWriting(writer);

			// Localized values and references use their own writers. OnReading must read the same
			// keys in matching form.
			if (paramValue is GlobalString)
				GlobalString.Write(writer, "paramValue", paramValue as GlobalString);
			else if (paramValue is GlobalImage)
				GlobalImage.Write(writer, "paramValue", paramValue as GlobalImage);
			else
				writer.Write("paramValue", paramValue);

			writer.Write("unit", unit);

			if (option is ObjectReference)
				ObjectReference.Write(writer, "option", option as ObjectReference);
			else
				writer.Write("option", option);
		}

		protected override void OnReading(IFieldReader reader)
		{
			if (reader == null)
				throw new ArgumentNullException("reader");

			base.OnReading(reader);

			paramValue = reader.ReadValue<object>("paramValue");

			// Mirrors OnWriting: culture data is rewrapped, and string or integer option ids both
			// become ObjectReferences.
			if (paramValue is CommonCultureString)
				paramValue = new GlobalString(this, paramValue as CommonCultureString);
			else if (paramValue is CommonCultureImage)
				paramValue = new GlobalImage(this, paramValue as CommonCultureImage);
			
			unit = reader.ReadValue<string>("unit");
			option = reader.ReadValue<object>("option");

			if (option is Common.StringId)
				option = new ObjectReference(this, (Common.StringId)option);
			else if (option is Common.Int32Id)
				option = new ObjectReference(this, (Common.Int32Id)option);
		}
		
		#endregion

		#region IdentifiableObject Members

		public override AutomationObject Clone()
		{
			return new Property(this);
		}

		public static void CheckValueType(object value)
		{
			if (!IsValidType(value))
				throw new NotSupportedException("Invalid type!");
		}
		
		public static object CloneValue(object value)
		{
			// How deep the copy goes depends on the value's own Clone. Values that are not
			// ICloneable are returned as they are.
			ICloneable colnable = value as ICloneable;

			if (colnable != null)
				return colnable.Clone();

			return value;
		}

		/// <summary>
		/// AutomationObject is rejected first even if serializable. Null is accepted. Anything else
		/// must be one of the listed types or marked serializable, for example an int[].
		/// </summary>
		public static bool IsValidType(object value)
		{
			if (value is AutomationObject)
				return false;

			if (value == null ||
				value.GetType().IsPrimitive ||
				value is string ||
				value is Enum ||
				value is Guid ||
				value is decimal ||
				value is DateTime ||
				value is GlobalString ||
				value is GlobalImage ||
				value.GetType().IsSerializable)
				return true;

			return false;
		}

		/// <summary>
		/// Skips the constant, transaction, exact-type and option checks and raises no change
		/// notification. Only the supported-type check and the memento apply.
		/// </summary>
		public void Reset(object value)
		{
			Property.CheckValueType(value);
			CreateMemento();
			paramValue = Property.CloneValue(value);
		}

		public void RestoreDefaultValue()
		{
			// Goes through the Value setter, so all of its checks and the command path apply.
			Value = DefaultValue;
		}

		#endregion

		#region Object Members

		public override string ToString()
		{
			return DisplayName;
		}

		public override string ToString(System.Globalization.CultureInfo culture)
		{
			return GetDisplayName(culture);
		}

		#endregion

		#region AutomationObject Members

		protected override void SetState(AutomationObject memento)
		{
			base.SetState(memento);
			// The cast selects the private overload that copies this class's fields.
			SetState(memento as Property);
		}

		protected override void OnRemoved(AutomationComposite removeRoot)
		{
			ObjectReference or = option as ObjectReference;

			// The referenced object is told about the removal before the base removal runs.
			if (or != null)
				ObjectReference.OnSourceRemoved(or, removeRoot);

			base.OnRemoved(removeRoot);
		}

		protected override void OnSupplierRemoved(AutomationObject supplier)
		{
			base.OnSupplierRemoved(supplier);
			ObjectReference or = option as ObjectReference;

			// When the option's target is removed, the option is cleared with a memento and a
			// change notification.
			if (or != null && or.Object == supplier)
			{
				CreateMemento();
				option = null;
				OnPropertyChanged("Option");
			}
		}

		/// <summary>
		/// After a copy, rebinds an automation-object option. A target inside the copied subtree
		/// maps to the object at the same relative path in the copy. A target in this root, or a
		/// catalog object, is kept. In any other case, the option copied by SetState is left in
		/// place.
		/// </summary>
		protected override void OnResolveReferences(AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject original)
		{
			if (copyRoot == null)
				throw new ArgumentNullException("copyRoot");

			if (originalRoot == null)
				throw new ArgumentNullException("originalRoot");

			base.OnResolveReferences(copyRoot, originalRoot, original);

			Property originalProp = (Property)original;

			if (originalProp.Option != null)
			{
				AutomationObject newObj = null;
				AutomationObject objRef = originalProp.Option as AutomationObject;

				if (objRef != null)
				{
					if (originalRoot.IsDescendant(objRef))
					{
						string[] objPath = originalRoot.GetRelativePath(objRef);
						newObj = copyRoot.Select(objPath);
					}
					else if (objRef.Root == Root || objRef.IsCatalogObject)
					{
						newObj = objRef;
					}

					if (newObj != null)
						option = new ObjectReference(this, newObj);
				}
			}
		}

		protected override void OnOverride(AutomationObject target)
		{
			base.OnOverride(target);

			Property prop = target as Property;

			// Only the value is taken from the target; unit and option keep their current values.
			if (prop != null)
				paramValue = CloneValue(prop.paramValue);
		}
		#endregion

		private void SetState(Property original)
		{
			paramValue = CloneValue(original.paramValue);
			unit = original.unit;

			// A reference option is cloned and bound to this property. Other cloneable options are
			// cloned, and anything else is shared.
			if (original.option is ObjectReference)
				option = ObjectReference.Clone(original.option as ObjectReference, this);
			else if (original.option is ICloneable)
				option = (original.option as ICloneable).Clone();
			else
				option = original.option;
		}

		#region IProperty Members

		IObject IProperty.Object
		{
			get { return Parent; }
		}

		[Category("Property")]
		[TypeConverter(typeof(PropertyValueTypeConverter))]
		public override Type ValueType
		{
			get
			{
				// An empty value reports object as its type.
				if (paramValue == null)
					return typeof(object);

				return paramValue.GetType();
			}

			set
			{
				if (value == null)
					throw new ArgumentNullException("value");

				if (ObjectStore.IsTransactionActive)
				{
					SetValueType(value);
					OnPropertyChanged("ValueType");
				}
				else
				{
					SetPropertyValueCommand cmd = new SetPropertyValueCommand(ObjectStore, this, "ValueType", value);
					cmd.Execute();
				}
			}
		}

		/// <summary>
		/// Works only on localized values. An empty value starts a GlobalString from a string, or a
		/// GlobalImage from an Image, Icon or ImageItem. An existing GlobalString is replaced by a
		/// new one that adds this culture. An existing GlobalImage gets this culture's image added
		/// in place. Any other stored value throws NotSupportedException.
		/// </summary>
		public void SetValue(System.Globalization.CultureInfo culture, object value, params  object[] args)
		{
			if (culture == null)
				throw new ArgumentNullException("culture");

			if (value == null)
				throw new ArgumentNullException("value");

			if (paramValue == null)
			{
				if (value is string)
				{
					CreateMemento();
					paramValue = new GlobalString(this, culture, value as string);
				}
				else if (value is ImageItem || value is Image || value is Icon)
				{
					CreateMemento();
					GlobalImage global = paramValue as GlobalImage;
					int imageId = global != null ? global.ImageId : 0;
					ImageItem item = value as ImageItem;
					if (item == null)
						item = new ImageItem(value, (args != null && args.Length != 0 && args[0] is string) ? args[0] as string : Name, culture);
					paramValue = new GlobalImage(this, imageId, culture, item);
				}
				else
				{
					throw new ArgumentException("Must be of type String, Image or Icon.", "value");
				}
			}
			else if (paramValue is GlobalString)
			{
				if (!(value is string))
					throw new ArgumentException("Invalid type.", "value");

				GlobalString cultures = paramValue as GlobalString;
				CreateMemento();
				paramValue = new GlobalString(cultures, culture, value.ToString());
			}
			else if (paramValue is GlobalImage)
			{
				GlobalImage img = paramValue as GlobalImage;

				if (value is Image)
				{
					string imageName;

					if (args != null && args.Length != 0 && args[0] is string)
						imageName = args[0] as string;
					else
						imageName = this.Name;

					CreateMemento();
					img.AddImage(culture, new ImageItem(value, imageName, culture));
				}
				else if (value is Icon)
				{
					string fileName;

					if (args != null && args.Length != 0 && args[0] is string)
						fileName = args[0] as string;
					else
						fileName = Name;

					CreateMemento();
					img.AddImage(culture, new ImageItem(value, fileName, culture));
				}
				else
				{
					throw new ArgumentException("Invalid type.", "value");
				}
			}
			else
			{
				throw new NotSupportedException();
			}
		}

		public object GetValue(System.Globalization.CultureInfo culture, params object[] args)
		{
			if (culture == null)
				throw new ArgumentNullException("culture");

			// Only localized values can be read per culture. Null reaches the final throw.
			if (paramValue != null && !(paramValue is GlobalString) && !(paramValue is GlobalImage))
				throw new InvalidOperationException("The property value has an invalid type.");

			if (paramValue is GlobalString)
			{
				return (paramValue as GlobalString).ToString(culture);
			}
			else if (paramValue is GlobalImage)
			{
				// A bool in args[0] is passed on to GetImage; otherwise false is used.
				if (args != null && args.Length != 0 && args[0] is bool)
					return (paramValue as GlobalImage).GetImage(culture, (bool)args[0]);
				else
					return (paramValue as GlobalImage).GetImage(culture, false);
			}
			else
			{
				throw new InvalidOperationException("The property value has an invalid type.");
			}
		}

		public void SetDescription(System.Globalization.CultureInfo culture, string value)
		{
			GlobalString.SetVirtual(this, "Description", culture, value);
		}

		public string GetDescription(System.Globalization.CultureInfo culture)
		{
			return GlobalString.GetVirtual(this, "Description", culture);
		}

		public void SetDisplayName(System.Globalization.CultureInfo culture, string value)
		{
			GlobalString.SetVirtual(this, "DisplayName", culture, value);
		}

		public string GetDisplayName(System.Globalization.CultureInfo culture)
		{
			return GlobalString.GetVirtual(this, "DisplayName", culture);
		}

		/// <summary>
		/// An existing value is converted with Convert.ChangeType under invariant culture, so "42"
		/// becomes 42 for int, and a failed conversion throws. An empty value gets a fresh
		/// instance: an empty string, a zero-length array, an empty GlobalString or GlobalImage
		/// bound to this property, or Activator.CreateInstance, which gives 0 for int.
		/// </summary>
		private void SetValueType(Type value)
		{
			CreateMemento();

			if (paramValue != null)
			{
				paramValue = Convert.ChangeType(paramValue, value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else
			{
				if (value == typeof(string))
					paramValue = string.Empty;
				else if (value.IsArray)
					paramValue = Array.CreateInstance(value.GetElementType(), 0);
				else if (value == typeof(GlobalString))
					paramValue = new GlobalString(this);
				else if (value == typeof(GlobalImage))
					paramValue = new GlobalImage(this);
				else
					paramValue = Activator.CreateInstance(value);
			}

			OnPropertyChanged("Value");
			OnPropertyChanged("ValueType");
		}

		/// <summary>
		/// These factory overloads mirror the constructors, so callers holding an AutomationObject
		/// can create new Property instances.
		/// </summary>
		public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int instanceId, string name, int index, short switches, AutomationComposite parent)
		{
			return new Property(root, container, instanceId, name, index, switches, parent);
		}
		public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
		{
			return new Property((Property)original, parent, args);
		}
		public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
		{
			return new Property(root, name, args);
		}
		#endregion
	}
}
