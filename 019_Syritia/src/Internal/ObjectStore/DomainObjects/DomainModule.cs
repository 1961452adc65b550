/*
 * Represents a module in the automation object store as a domain object. It derives from
 * AutomationModule rather than DomainObject, so each protected accessor forwards to DomainObject's
 * static helpers and passes itself as the context. Property, supplier and composition changes
 * therefore follow the same command and transaction handling as any DomainObject. The constructors
 * cover direct construction, initialization from InitializeArgs, copying with or without
 * CopyArguments, and deserialization. The three Create overrides build a new DomainModule through
 * the matching constructor.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;
using System.Security.Principal;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

namespace Syritia.Internal.ObjectStore.DomainObjects
{
	/// <summary>
	/// Together with the protected (SerializationInfo, StreamingContext) constructor, this
	/// attribute lets runtime serialization rebuild instances.
	/// </summary>
	[Serializable()]
    public class DomainModule : AutomationModule, IDomainModule
    {
        #region Public Methods

		public DomainModule()
        {
        }

        public DomainModule(AutomationRoot root, AutomationComposite container,
            int instanceId, string name, int index, short switches,
            AutomationComposite parent)
            : base(root, container, instanceId, name, index, switches, parent)
        {
        }

        public DomainModule(AutomationRoot root,
            string name,
            InitializeArgs args)
            : base(root, name, args)
        {
        }

        public DomainModule(DomainModule original,
            AutomationComposite parent,
            CopyArguments args) :
            base(original, parent, args)
        {
        }

        public DomainModule(DomainModule original)
            : base(original)
        {
        }

        #endregion // Public Methods

		#region Protected Constructor

		protected DomainModule(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		#endregion // Protected Constructor

        #region Protected and Internal Methods

        /// <summary>
        /// Uses the single-argument copy constructor, so no parent or CopyArguments are involved. A
        /// subclass that does not override this method gets a plain DomainModule back.
        /// </summary>
        public override AutomationObject Clone()
        {
            return new DomainModule(this);
        }

        /// <summary>
        /// Detaching goes through the shared helper. It removes the object directly from a root or
        /// catalog folder; under any other parent it clears the parent property named by the part
        /// of Name before any '#'.
        /// </summary>
        public override void Remove()
        {
            DomainObject.RemoveDomainObject(this);
        }

        public static bool EqualsArray(Array left, Array right)
        {
            return DomainObject.EqualsArray(left, right);
        }

        public static T[] CloneArray<T>(T[] array)
        {
            return DomainObject.CloneArray<T>(array);
        }

        #endregion // Protected and Internal Methods

        #region Overrides of AutomationObject

        public override string ToString()
        {
			return this.DefaultName();
        }

        #endregion // Overrides of AutomationObject

        #region Protected Methods

        protected void SetComposition<T>(string propertyName, T value) where T : class, IDomainObject
        {
            DomainObject.SetComposition<T>(this, propertyName, value);
        }

        /// <summary>
        /// Reads the child through the composite indexer. A missing child gives null, but the cast
        /// through object throws InvalidCastException if the stored child is not a T.
        /// </summary>
        protected T GetComposition<T>(string propertyName) where T : class, IDomainObject
        {
            return (T)(object)this[propertyName];
        }

        protected T GetConsumer<T>(string propertyName) where T : class, IDomainObject
        {
            return DomainObject.GetConsumer<T>(this, propertyName);
        }

        protected AssociationList<T> GetConsumers<T>(string propertyName) where T : class, IDomainObject
        {
            return DomainObject.GetConsumers<T>(this, propertyName);
        }

        /// <summary>
        /// The caller owns the reference field, so no property name is needed to resolve it.
        /// </summary>
        protected T GetSupplier<T>(ObjectReference objRef) where T : class, IDomainObject
        {
            return (T)(object)ObjectReference.Get(objRef);
        }

        /// <summary>
        /// objRef is passed by ref so the helper can update the caller's backing field in place
        /// when a transaction is already active.
        /// </summary>
        protected void SetSupplier<T>(string propertyName, ref ObjectReference objRef, T newValue) where T : class, IDomainObject
        {
            DomainObject.SetSupplier<T>(this, propertyName, ref objRef, newValue);
        }

        protected void SetField<T>(string name, ref T field, T value)
        {
            DomainObject.SetField<T>(this, name, ref field, value);
        }

        protected T GetField<T>(T value)
        {
            return DomainObject.GetField<T>(this, value);
        }

        protected T CloneField<T>(T value)
        {
            return DomainObject.CloneField<T>(this, value);
        }

        protected T SelectSingleObject<T>(string expression)
        {
            return DomainObject.SelectSingleObject<T>(this, expression);
        }

        protected SelectionList<T> Select<T>(string expression) where T : class, IDomainObject
        {
            return DomainObject.Select<T>(this, expression);
        }

        protected void InitializeComposition(string name, Type type, int lowerMultiplicity)
        {
            DomainObject.InitializeComposition(this, name, type, lowerMultiplicity);
        }

        /// <summary>
        /// Returns the typed default unchanged. The overload below parses a default from its string
        /// form.
        /// </summary>
        protected T SetDefaultValue<T>(T value)
        {
            return value;
        }

        /// <summary>
        /// Tries three conversions in order. First, the type's TypeDescriptor converter with
        /// invariant culture, passing this object as the converter context; for example, type int
        /// with "42" gives 42. If that throws, it tries a constructor of type that takes the
        /// string. If that also throws, it returns default(T).
        /// </summary>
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
                    return (T)System.Activator.CreateInstance(type, new object[] { value });
                }
                catch
                {
                    return default(T);
                }
            }
        }
        #endregion // Protected Methods

        #region Overriden Methods of AutomationComposite

        public override AutomationObject Create(AutomationRoot root,
            AutomationComposite container, int instanceId, string name,
            int index, short switches, AutomationComposite parent)
        {
            return new DomainModule(root, container, instanceId, name, index, switches, parent);
        }


        /// <summary>
        /// original must be a DomainModule; any other type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public override AutomationObject Create(AutomationObject original,
            AutomationComposite parent, CopyArguments args)
        {
            return new DomainModule((DomainModule)original, parent, args);
        }

        public override AutomationObject Create(AutomationRoot root,
            string name, InitializeArgs args)
        {
            return new DomainModule(root, name, args);
        }

        #endregion // Overriden Methods of AutomationComposite

		#region IDomainModule

		/// <summary>
		/// Yields null when the parent does not implement IDomainObject.
		/// </summary>
		IDomainObject Syritia.ObjectStore.DomainObjects.IDomainObject.Parent
		{
			get { return Parent as IDomainObject; }
		}

		[Category("Module")]
		IDomainModuleType Syritia.ObjectStore.DomainObjects.IDomainModule.ModuleType
		{
			get { return ModuleType; }
		}
		/// <summary>
		/// Property names for compositions, suppliers and associations are looked up on this
		/// interface type by DomainObjectsHelper.GetProperty. Those properties must therefore be
		/// declared on IDomainModule.
		/// </summary>
		public override Type InterfaceType
		{
			get { return typeof(IDomainModule); }
		}
		#endregion
	}
}
