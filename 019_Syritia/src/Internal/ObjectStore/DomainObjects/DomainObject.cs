/*
 * Serves as the base implementation of domain objects and holds the static helpers that both this
 * class and DomainModule forward to. Field and supplier writes take one of two routes. If the
 * store already has an active transaction, the helper records a memento, applies the change itself
 * and raises a property change. Otherwise it builds SetPropertyValueCommand or SetSupplierCommand
 * and executes it. Compositions always go through SetCompositionCommand. Field values are cloned
 * by CloneValue on both read and write, so cloneable values are copied rather than shared.
 * Composition children are named after their property, optionally followed by '#' and a suffix,
 * and RemoveDomainObject uses that scheme to find the owning property.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStore;
using ObjectManager = Syritia.Internal.ObjectStore.Model.ObjectManager;

namespace Syritia.Internal.ObjectStore.DomainObjects
{
    [Serializable()]
    public class DomainObject : AutomationComposite, IDomainObject, IDomainObjectExtra
    {
        #region Properties

		public override string Name
		{
			get { return base.Name; }
			// Leading and trailing blanks are trimmed, so "  Pump  " is stored as "Pump". Null, or
			// a name that is empty after trimming, is rejected.
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				value = value.Trim();
				if (value.Length == 0)
				{
					throw new ArgumentException("Empty string.", "value");
				}

				// A rename is accepted only when there is no parent, the parent is an IFolder, or
				// the new name contains '#'. Under a non-folder parent, "Pump" throws but
				// "Items#Pump12" is accepted. The name of a composition child encodes its
				// property, and RemoveDomainObject splits it on '#' to find that property again.
				AutomationComposite parent = this.Parent;
				if (parent == null || (parent as IFolder) != null || value.IndexOf('#') >= 0)
				{
					base.Name = value;
				}
				else
				{
					throw new InvalidOperationException("Renaming not allowed in this context.");
				}
			}
		}

		#region IDomainObject

        IDomainObject IDomainObject.Parent
        {
            get { return Parent as IDomainObject; }
        }

        /// <summary>
        /// GetConsumer, RemoveDomainObject and SetCompositionCommand look up property names on this
        /// interface type, not on the concrete class.
        /// </summary>
        public override Type InterfaceType
        {
            get { return typeof(IDomainObject); }
        }
                
        #endregion // IDomainObject

        #endregion // Properties

        #region Public Constructor

        public DomainObject()
		{
		}

		public DomainObject(AutomationRoot root, AutomationComposite container,
			int instanceId, string name, int index, short switches,
            AutomationComposite parent)
			: base(root, container, instanceId, name,
			index, switches, parent)
		{
		}

        public DomainObject(AutomationRoot root,
            string name,
            InitializeArgs args)
            : base(root, name, args)
        {

        }

		public DomainObject(DomainObject original,
			AutomationComposite parent, 
			CopyArguments args) :
			base(original, parent, args)
		{
		}

		public DomainObject(DomainObject original)
			: base(original)
		{
		}

        #endregion // Public Constructor

        public override void Remove()
        {
            DomainObject.RemoveDomainObject(this);
        }

        #region Protected Constructor

        protected DomainObject(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion // Protected Constructor

        #region Public Methods

        public override AutomationObject Clone()
        {
            return new DomainObject(this);
        }

        #endregion // Public Methods

        #region Protected Methods

        protected void SetComposition<T>(string propertyName, T value) where T : class, IDomainObject
        {
            DomainObject.SetComposition<T>(this, propertyName, value);
        }

        /// <summary>
        /// domainObj must be an AutomationComposite because the command needs a composite parent. A
        /// value that is not an AutomationObject reaches the command as null, the same as clearing
        /// the property. Unlike SetField and SetSupplier, there is no branch for an already active
        /// transaction; the command always runs.
        /// </summary>
        internal static void SetComposition<T>(IDomainObject domainObj, string propertyName, T value) where T : class, IDomainObject
        {
            if (domainObj == null)
            {
                throw new ArgumentNullException("domainObj");
            }
            AutomationComposite automationObject = domainObj as AutomationComposite;
            if (automationObject == null)
            {
                throw new ArgumentException("Invalid implementation class.", "domainObj");
            }
            SetCompositionCommand command = new SetCompositionCommand(automationObject.ObjectStore);
            command.Parent = automationObject;
            command.PropertyName = propertyName;
            command.Child = value as AutomationObject;
            command.Execute();
        }

        /// <summary>
        /// Unlike the DomainModule version, this uses 'as', so a missing child and a child of
        /// another type both give null.
        /// </summary>
        protected T GetComposition<T>(string propertyName) where T : class, IDomainObject
        {
            return this[propertyName] as T;
        }

        protected T GetSupplier<T>(ObjectReference objRef) where T : class, IDomainObject
        {
            return (T)(object)ObjectReference.Get(objRef);
        }

        protected void SetSupplier<T>(string propertyName, ref ObjectReference objRef, T newValue) where T : class, IDomainObject
        {
            SetSupplier<T>(this, propertyName, ref objRef, newValue);
        }

        protected T GetConsumer<T>(string propertyName) where T : class, IDomainObject
        {
            return GetConsumer<T>(this, propertyName);
        }

        protected AssociationList<T> GetConsumers<T>(string propertyName) where T : class, IDomainObject
        {
            return GetConsumers<T>(this, propertyName);
        }

        protected void SetField<T>(string name, ref T field, T value)
        {
            SetField<T>(this, name, ref field, value);
        }

        protected T GetField<T>(T value)
        {
            return GetField<T>(this, value);
        }

        protected T CloneField<T>(T value)
        {
            return CloneField<T>(this, value);
        }

        protected T SelectSingleObject<T>(string expression)
        {
            return SelectSingleObject<T>(this, expression);
        }

        protected SelectionList<T> Select<T>(string name) where T : class, IDomainObject
        {
            return Select<T>(this, name);
        }

        protected T SetDefaultValue<T>(T value)
        {
            return value;
        }

        protected T SetDefaultValue<T>(Type type, string value)
        {
            try
            {
                return (T)TypeDescriptor.GetConverter(type).ConvertFrom(
                    this, CultureInfo.InvariantCulture, value);
            }
            catch
            {
                try
                {
                    return (T)Activator.CreateInstance(type, new object[] { value });
                }
                catch
                {
                    return default(T);
                }
            }
        }
        protected void InitializeComposition(string name, Type type, int lowerMultiplicity)
        {
            InitializeComposition(this, name, type, lowerMultiplicity);
        }

        #endregion // Protected Methods

        #region AutomationComposite Members

        public override AutomationObject Create(AutomationRoot root, AutomationComposite container, 
            int instanceId, string name, int index, short switches, AutomationComposite parent)
        {
            return new DomainObject(root, container, instanceId, name, index, switches, parent);
        }

        public override AutomationObject Create(AutomationObject original, AutomationComposite parent,
            CopyArguments args)
        {
            return new DomainObject((DomainObject)original, parent, args);
        }

        public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
        {
            return new DomainObject(root, name, args);
        }

        #endregion // AutomationComposite Members

        #region Internal Static Methods

        /// <summary>
        /// Returns a clone of the stored value, so a caller that mutates the result does not change
        /// the field.
        /// </summary>
        internal static T GetField<T>(AutomationObject context, T value)
        {
            return CloneValue<T>(context, value);
        }

        internal static T CloneField<T>(AutomationObject context, T value)
        {
            return CloneValue<T>(context, value);
        }
        /// <summary>
        /// Object.Equals skips writes that change nothing, so no memento, validation or event
        /// happens. For example, writing 5 over 5 does nothing. Arrays compare by reference, so a
        /// new array with equal contents still counts as a change.
        /// </summary>
        internal static void SetField<T>(AutomationObject obj, string name, ref T field, T value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            if (!Object.Equals(field, value))
            {
                if (obj.ObjectStore.IsTransactionActive)
                {
                    // Validation runs with throwException set to true before the memento. A
                    // rejected value therefore leaves both the field and the recorded history
                    // untouched.
                    Validate(obj, name, value, true);

                    // Records the object's state before the field is overwritten.
                    obj.CreateMemento();
                    // Stores a clone, so later changes to the caller's instance do not reach the
                    // field.
                    field = CloneValue<T>(obj, value);
                    obj.OnPropertyChanged(name);
                }
                else
                {
                    // Outside a transaction, the uncloned value is handed to the command.
                    SetPropertyValueCommand command = new SetPropertyValueCommand(obj.ObjectStore,
                        obj, name, value);
                    command.Execute();
                }
            }
        }

        /// <summary>
        /// domainObj must be an AutomationObject. A newValue that is not an AutomationObject
        /// becomes null and clears the reference. Unlike SetField, this path neither checks for an
        /// unchanged value nor validates.
        /// </summary>
        internal static void SetSupplier<T>(IDomainObject domainObj, string propertyName, ref ObjectReference objRef, T newValue) where T : class, IDomainObject
        {
            if (domainObj == null)
            {
                throw new ArgumentNullException("domainObj");
            }
            AutomationObject automationObject = domainObj as AutomationObject;

            if (automationObject == null)
            {
                throw new ArgumentException("Invalid implementation.", "domainObj");
            }

            AutomationObject newAutomationValue = newValue as AutomationObject;

            if (automationObject.ObjectStore.IsTransactionActive)
            {
                automationObject.CreateMemento();
                ObjectReference.Set(automationObject, ref objRef, newAutomationValue);
                automationObject.OnPropertyChanged(propertyName);
            }
            else
            {
                SetSupplierCommand command = new SetSupplierCommand(automationObject.ObjectStore);
                command.Consumer = automationObject;
                command.PropertyName = propertyName;
                command.Supplier = newAutomationValue;
                command.Execute();
            }
        }

        /// <summary>
        /// Finds the object that refers to this one through the association declared on
        /// propertyName. For each AssociationAttribute with a Name, it scans the consumers of type
        /// T and reads the property of that name on each consumer's interface type. It returns the
        /// first consumer whose value is this object, or is a list containing it. For example, an
        /// attribute Name of "Items" matches a consumer whose Items list contains this object. It
        /// returns null if nothing matches. The hard cast throws if domainObj is not an
        /// AutomationObject.
        /// </summary>
        internal static T GetConsumer<T>(IDomainObject domainObj, string propertyName) where T : class, IDomainObject
        {
            if (domainObj == null)
            {
                throw new ArgumentNullException("domainObj");
            }

            AutomationObject automationObject = (AutomationObject)domainObj;

            PropertyInfo property = DomainObjectsHelper.GetProperty(automationObject.InterfaceType, propertyName);

            AssociationAttribute[] associations = property.GetCustomAttributes(
                typeof(AssociationAttribute), false) as AssociationAttribute[];
            if (associations != null)
            {
                foreach (AssociationAttribute association in associations)
                {
                    if (association.Name != null)
                    {
                        foreach (T consumer in automationObject.GetConsumers<T>())
                        {
                            PropertyInfo consumerProperty = DomainObjectsHelper.GetProperty(consumer.InterfaceType, association.Name);
                            if (consumerProperty != null)
                            {
                                object value = consumerProperty.GetValue(consumer, null);
                                if (value is IDomainObject)
                                {
                                    if (value == domainObj)
                                    {
                                        return consumer;
                                    }
                                }
                                else
                                {
                                    IList items = value as IList;
                                    if (items != null && items.Contains(domainObj))
                                    {
                                        return consumer;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Wraps the object's references and the property name in an AssociationList.
        /// </summary>
        internal static AssociationList<T> GetConsumers<T>(IDomainObject domainObj,
            string propertyName) where T : class, IDomainObject
        {
            if (domainObj == null)
            {
                throw new ArgumentNullException("domainObj");
            }
            AutomationObject automationObject = domainObj as AutomationObject;

            if (!(domainObj is AutomationObject))
            {
                throw new ArgumentException("Invalid implementation class.", "domainObj");
            }

            return new AssociationList<T>(
                automationObject.GetObjectReferences(), propertyName);
        }

        /// <summary>
        /// Does nothing when lowerMultiplicity is zero or negative. For a domain object type, it
        /// creates exactly one child, named exactly after the property, whatever the count. Any
        /// other type is treated as a generic collection, and its last generic argument is the item
        /// type; lowerMultiplicity items are created.
        /// </summary>
        internal static void InitializeComposition(AutomationComposite obj, 
            string name, Type type, int lowerMultiplicity)
        {
            if (lowerMultiplicity > 0)
            {
                ObjectManager objectManager = obj.ObjectStore.ObjectManager;                
                if (DomainObjectsHelper.IsDomainObjectType(type))
                {
                    AutomationObject singleChild = objectManager.CreateObject(type, obj.Root, name);
                    obj.Add(singleChild);
                }
                else
                {
                    Type[] types = type.GetGenericArguments();
                    Type itemType = type.GetGenericArguments()[types.Length - 1];
                    for (int index = 0; index < lowerMultiplicity; index++)
                    {
                        AutomationObject child = objectManager.CreateObject(itemType, obj.Root);
                        // Each item is named property#TypeNameInstanceId, with the id formatted in
                        // invariant culture. For example, "Items" with two Valve children whose
                        // ids are 7 and 8 gives "Items#Valve7" and "Items#Valve8".
                        // RemoveDomainObject splits on the '#' to recover "Items".
                        child.Name = name + "#" + 
                            child.GetType().Name + child.InstanceId.ToString(CultureInfo.InvariantCulture);
                        obj.Add(child);
                    }
                }
            }
        }

        /// <summary>
        /// Evaluates the navigation expression starting at obj. For a domain object T it returns
        /// the matched node itself; otherwise it returns the node's value. It returns default(T)
        /// when nothing matches, and the casts throw if the result is not a T.
        /// </summary>
        internal static T SelectSingleObject<T>(AutomationObject obj, string expression)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            Navigator nav = new Navigator(obj);
            Navigator target = nav.SelectSingleNode(expression);
            if (target != null)
            {
                if (DomainObjectsHelper.IsDomainObjectType(typeof(T)))
                {
                    return (T)target.Current;
                }
                else
                {
                    return (T)target.CurrentValue;
                }
            }

            return default(T);
        }

        /// <summary>
        /// Compares a value with a string form of it. The first test is reference equality, so it
        /// is true only when both are null or both are the same instance. If exactly one is null,
        /// the result is false. An IConvertible left value gets the string converted to its type
        /// with invariant culture: 3 and "3" are equal, while "abc" against an int makes ChangeType
        /// throw FormatException. A Type is compared by FullName, so typeof(string) equals
        /// "System.String". Anything else is unequal.
        /// </summary>
        public static bool EqualValues(object left, string right)
        {
            if (left == right)
            {
                return true;
            }
            if (left == null || right == null)
            {
                return false;
            }

            // Note: Attempt to convert and compare if left value is a convertible type.
            IConvertible convertible = left as IConvertible;
            if (convertible != null)
            {
                return convertible.Equals(
                    Convert.ChangeType(right, left.GetType(), CultureInfo.InvariantCulture));
            }

            Type type = left as Type;
            return (type != null && type.FullName == right);
        }

        /// <summary>
        /// Selects the property value of a domain object, found in the input context object.
        /// </summary>
        /// <typeparam name="T">Type of the property.</typeparam>
        /// <param name="context">The input context object can be one of following: <see cref="IDomainObject"/>,
        /// <see cref="IDomainModule"/>,<see cref="IDomainObjectList"/>.
        /// <para>Note: For the <paramref name="context"/> object either a single object is target
        /// or all objects in the list should be instances of the same domain object type.</para></param>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>The property value of a single domain object, in case of a list, value of 
        /// first domain object</returns>
        public static T SelectPropertyValue<T>(object context, string propertyName)
        {
            // Takes the first element of a list, and gives default(T) for an empty list or a
            // context that is not a domain object. The property is found by reflection on the
            // concrete runtime type, so it must be a public property of that class.
            IDomainObject domainObject;
            IDomainObjectList list = context as IDomainObjectList;
            if (list != null)
            {
                if (list.Count > 0)
                {
                    domainObject = list[0] as IDomainObject;
                }
                else
                {
                    domainObject = null;
                }
            }
            else
            {
                domainObject = context as IDomainObject;
            }
            if (domainObject != null)
            {
                return (T)domainObject.GetType().GetProperty(propertyName).GetValue(domainObject, null);
            }
            return default(T);
        }
        #endregion // Internal Static Methods
      
        #region Overrides of AutomationObject

        public override string ToString()
        {
			return this.DefaultName();
        }

        #endregion // Overrides of AutomationObject

        #region Internal Static Methods

        /// <summary>
        /// Wraps obj and the expression in a SelectionList.
        /// </summary>
        internal static SelectionList<T> Select<T>(AutomationObject obj, string expression) where T : class, IDomainObject
        {
            return new SelectionList<T>(obj, expression);
        }

        /// <summary>
        /// Under a root or catalog folder, the object is removed directly. Under any other parent,
        /// the part of Name before the first '#' names a property of the parent's interface type.
        /// For example, "Items#Valve7" gives "Items", and a single child's name already is the
        /// property name. If that property is a list, the object is removed from it. If the
        /// property holds the object itself, the property is set to null through its setter. In all
        /// other cases, including no parent, nothing happens.
        /// </summary>
        internal static void RemoveDomainObject(AutomationObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

			AutomationComposite parent = obj.Parent;
			if (parent is AutomationRoot || parent is CatalogFolder)
			{
                parent.Remove(obj);
                return;
            }
            else if (parent != null)
			{
				string[] propertyNames = obj.Name.Split('#');

                PropertyInfo propInfo = DomainObjectsHelper.GetProperty(
                    parent.InterfaceType, propertyNames[0]);

				if (propInfo != null)
				{
					object value = propInfo.GetValue(parent, null);
                    IDomainObjectList list = value as IDomainObjectList;
					if (list != null)
					{
                        list.Remove(obj);
                        return;
					}
					else if (value == obj)
					{
						propInfo.SetValue(parent, null, null);
                        return;
					}
				}
			}
        }

        /// <summary>
        /// The same reference, or both null, gives true. Different runtime array types or lengths
        /// give false, so int[]{1,2} and long[]{1,2} differ. Elements are then compared with
        /// Comparer.DefaultInvariant, which throws ArgumentException for elements that are unequal
        /// and not IComparable.
        /// </summary>
        public static bool EqualsArray(Array left, Array right)
        {
            if (left == right)
            {
                return true;
            }
            if (left == null || right == null)
            {
                return false;
            }
            if (left.GetType() != right.GetType())
            {
                return false;
            }
            if (left.Length != right.Length)
            {
                return false;
            }
            Comparer comparer = Comparer.DefaultInvariant;
            for (int index = 0; index < left.Length; index++)
            {
                if (comparer.Compare(left.GetValue(index), right.GetValue(index)) != 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Null gives null. A value-type element type gets a shallow Array.Clone, which copies the
        /// values. If the element type implements ICloneable, each non-null element is cloned and
        /// nulls stay null. Otherwise each element is cloned only if its runtime type is
        /// ICloneable, and its reference is copied if not. Strings count as ICloneable, but
        /// string.Clone returns the same instance.
        /// </summary>
        public static T[] CloneArray<T>(T[] array)
        {
            if (array == null)
            {
                return null;
            }
            else if (typeof(T).IsValueType)
            {
                return (T[])array.Clone();
            }
            else if (typeof(T).GetInterface(typeof(ICloneable).Name) != null)
            {
                T[] newArray = new T[array.Length];
                for (int index = 0; index < array.Length; index++)
                {
                    ICloneable cloneable = array[index] as ICloneable;
                    if (cloneable != null)
                    {
                        newArray[index] = (T)cloneable.Clone();
                    }
                }
                return newArray;
            }
            else
            {
                T[] newArray = new T[array.Length];
                for (int index = 0; index < array.Length; index++)
                {
                    T item = array[index];
                    ICloneable cloneable = item as ICloneable;
                    if (cloneable != null)
                    {
                        newArray[index] = (T)cloneable.Clone();
                    }
                    else
                    {
                        newArray[index] = item;
                    }
                }

                return newArray;
            }
        }

        /// <summary>
        /// Returns true when PropertyConstraintHelper reports no violations. SetField passes true
        /// for throwException.
        /// </summary>
        public static bool Validate(AutomationObject obj, string propertyName, object value, bool throwException)
        {
            return PropertyConstraintHelper.Validate(obj, propertyName, value, throwException).Length == 0;
        }

        #endregion // Internal Static Methods

        #region Private Static Methods

        /// <summary>
        /// Follows the same cases as the generic CloneArray. In the last branch, however, each
        /// element goes through CloneValue, so context-cloneable elements receive the context and
        /// nested arrays are cloned recursively.
        /// </summary>
        private static object CloneArray(AutomationObject context, Array array)
        {
            if (array == null)
            {
                return null;
            }
            Type type = array.GetType().GetElementType();
            if (type.IsValueType)
            {
                return array.Clone() as Array;
            }
            else if (type.GetInterface(typeof(ICloneable).Name) != null)
            {
                Array clonedArray = Array.CreateInstance(type, array.Length);
                for (int index = 0; index < array.Length; index++)
                {
                    ICloneable cloneable = array.GetValue(index) as ICloneable;
                    if (cloneable != null)
                    {
                        clonedArray.SetValue(cloneable.Clone(), index);
                    }
                }

                return clonedArray;
            }
            else
            {
                Array clonedArray = Array.CreateInstance(type, array.Length);
                for (int index = 0; index < array.Length; index++)
                {
                    clonedArray.SetValue(CloneValue(context, array.GetValue(index)), index);
                }

                return clonedArray;
            }
        }

        /// <summary>
        /// Null and boxed value types are returned as they are, so a struct that holds references
        /// is not deep-copied. IContextCloneable takes precedence and receives the owning object.
        /// Arrays are checked before ICloneable, because arrays are ICloneable and Array.Clone
        /// would only copy element references. Any other value that is not cloneable is returned as
        /// the same reference.
        /// </summary>
        private static T CloneValue<T>(AutomationObject context, T value)
        {
            if (value == null || value is ValueType)
            {
                return value;
            }

            IContextCloneable contextCloneable = value as IContextCloneable;
            if (contextCloneable != null)
            {
                return (T)contextCloneable.Clone(context);
            }
            else
            {
                Array array = value as Array;
                if (array != null)
                {
                    return (T)CloneArray(context, array);
                }
                else
                {
                    return (value is ICloneable) ? (T)((ICloneable)value).Clone() : value;
                }
            }
        }

        /// <summary>
        /// Non-generic twin of CloneValue, used for array elements whose static type is object.
        /// </summary>
        private static object CloneValue(AutomationObject context, object value)
        {
            if (value == null || value is ValueType)
            {
                return value;
            }

            IContextCloneable contextCloneable = value as IContextCloneable;
            if (contextCloneable != null)
            {
                return contextCloneable.Clone(context);
            }
            else
            {
                Array array = value as Array;
                if (array != null)
                {
                    return CloneArray(context, array);
                }
                else
                {
                    return (value is ICloneable) ? ((ICloneable)value).Clone() : value;
                }
            }
        }

        #endregion // Private Static Methods
        #region IDomainObjectExtra
        IDomainRoot IDomainObjectExtra.Root
        {
            get { return Root; }
        }
        IEnumerable<IDomainObject> IDomainObjectExtra.Children
        {
            // Exposes only those children that implement IDomainObject.
            get { return this.GetChildren<IDomainObject>(); }
        }
        #endregion
    }
}
