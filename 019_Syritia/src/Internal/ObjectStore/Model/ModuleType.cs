using System;
using System.Globalization;
using System.Collections.Generic;
using System.ComponentModel;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.Model.Design;

namespace Syritia.Internal.ObjectStore.Model
{
    /// <summary>
    /// Class representing ModuleType.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ModuleTypeConverter))]
    [Editor(typeof(ModuleTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public sealed class ModuleType
        : AutomationComposite
        , IModuleType
        , IDomainModuleType
        , IDomainObject
    {
        [Persistent]
        private ObjectReference baseType;    // Reference to base automation module type.
        [Persistent]
        private ObjectReference member;    // Reference to the corresponding member.
        [Persistent]
        private GlobalImage memberImage;    // Image to display by filter's member.
        [Persistent]
        private Version version;    // Version of the automation module type.
        [Persistent]
        private DateTime creationTime;    // Instance creation time
        [Persistent]
        private DateTime lastModifyTime;    // Time of last modifying.

        private bool suppressVersioning;    // After ModuleType is loaded from catalog the version field seems to be changed.
                                            // We do need to suppress versioning then.

        private const int IS_ABSTRACT = 0;  // Abstract flag.

        #region Properties

        /// <summary>
        /// Gets or sets the name of this module type. Name must be unique.
        /// </summary>
        /// <exception cref="ArgumentNullException">Cannot set null reference.</exception>
        public override string Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                if (ObjectStore.IsTransactionActive)
                {
                    string simpleName;
                    string catalogName;

                    SplitName(out simpleName, out catalogName);

                    if (catalogName == null)
                        catalogName = Root.Name;

                    Version newVersion;
                    string newCatalogName;

                    ModuleType.SplitName(value, out simpleName, out newVersion, out newCatalogName);
                    if (newVersion != null)
                        this.version = newVersion;

                    if (!string.IsNullOrEmpty(newCatalogName))
                        catalogName = newCatalogName;

                    base.Name = CreateUniqueName(simpleName, catalogName);
                    if (Member != null)
                    {
                        Member.Name = simpleName;
                    }
                }
                else
                {
                    // create command and execute it.
                    SetPropertyValueCommand command = new SetPropertyValueCommand(ObjectStore, this, "Name", value);
                    command.Execute();
                }
            }
        }

        /// <summary>
        /// Gets or sets a localized name associated with this type (used for visual presenting of objects).
        /// </summary>
        [Category("ModuleType"), Localizable(true)]
        public string DisplayName
        {
            get
            {
                string displayName = GlobalString.GetVirtual(this, "DisplayName");
                if (string.IsNullOrEmpty(displayName))
                    displayName = Name;

                return displayName;
            }
            #if !COMPACT_FRAMEWORK
            set
            {
                GlobalString.SetVirtual(this, "DisplayName", value);
            }
            #endif
        }

        /// <summary>
        /// Gets or sets a localized description of this module type.
        /// </summary>
        [Category("ModuleType"), Localizable(true)]
        public string Description
        {
            get
            {
                return GlobalString.GetVirtual(this, "Description");
            }
            #if !COMPACT_FRAMEWORK
            set
            {
                GlobalString.SetVirtual(this, "Description", value);
            }
            #endif
        }

        /// <summary>
        /// Gets the simple name of this module type. Simple name does not contain version number and catalog name.
        /// </summary>
        public string SimpleName
        {
            get
            {
                string simpleName;
                string catalogName;

                SplitName(out simpleName, out catalogName);
                return (simpleName != null) ? simpleName : Name;
            }
            set
            {
                Name = value;
            }
        }

        /// <summary>
        /// Gets or sets the version of this automation module type.
        /// </summary>
        [TypeConverter(typeof(VersionConverter))]
        public Version Version
        {
            get
            {
                return this.version;
            }
            set
            {
                if (ObjectStore.IsTransactionActive)
                {
                    if (value == null)
                        throw new ArgumentNullException("value");

                    if (version != null && value < version)
                        throw new ArgumentException("New version must be higher then current version.");

                    if (version == null || value > version)
                    {
                        string simpleName;
                        string catalogName;
                        this.SplitName(out simpleName, out catalogName);
                        this.version = value;
                        OnPropertyChanged("Version");
                        if (catalogName == null)
                            catalogName = Root.Name;

                        base.Name = CreateUniqueName(simpleName, catalogName);
                        OnPropertyChanged("Version");
                    }
                }
                else
                {
                    // create command and execute it.
                    SetPropertyValueCommand command = new SetPropertyValueCommand(ObjectStore, this, "Version", value);
                    command.Execute();
                }
            }
        }

        /// <summary>
        /// Gets or sets the value whether this module type is abstract.
        /// </summary>
        [Category("ModuleType")]
        public bool IsAbstract
        {
            get
            {
                return this.GetSwitch(IS_ABSTRACT);
            }
            set
            {
                if (ObjectStore.IsTransactionActive)
                {
                    SetSwitch(IS_ABSTRACT, value);
                    OnPropertyChanged("IsAbstract");
                }
                else
                {
                    // create command and execute it.
                    SetPropertyValueCommand command = new SetPropertyValueCommand(ObjectStore, this, "IsAbstract", value);
                    command.Execute();
                }
            }
        }

        /// <summary>
        /// Gets or sets the base type of this automation module type.
        /// </summary>
        [Category("ModuleType")]
        [TypeConverter(typeof(BaseTypeConverter))]
        public ModuleType BaseType
        {
            get
            {
                return (baseType == null) ? null : baseType.Object as ModuleType;
            }
            set
            {
                CreateMemento();
                if (value == null)
                    baseType = null;
                else
                    baseType = new ObjectReference(this, value);
            }
        }

        /// <summary>
        /// Base type may not be accessed by an interface. So we need this.
        /// </summary>
        IModuleType IModuleType.BaseType
        {
            get
            {
                return this.BaseType;
            }
        }

        /// <summary>
        /// Gets the runtime class of corresponding AutomationModule.
        /// </summary>
        [Category("ModuleType")]
        public Type BaseClass
        {
            get
            {
                return (member != null && member.Object != null) ? member.Object.GetType() : null;
            }
        }

        /// <summary>
        /// Gets the name of source catalog (can be used for recognizing whether module type is originated in application catalog).
        /// </summary>
        public string SourceCatalogName
        {
            get
            {
                string simpleName;
                string catalogName;

                SplitName(out simpleName, out catalogName);
                return catalogName;
            }
        }

        /// <summary>
        /// Gets or sets readonly creation time of this type.
        /// </summary>
        public DateTime CreationTime
        {
            get
            {
                return creationTime;
            }
            set
            {
                CreateMemento();
                creationTime = value;
            }
        }

        /// <summary>
        /// Gets or sets time of last modifying of this type.
        /// </summary>
        public DateTime LastModifyTime
        {
            get
            {
                return lastModifyTime;
            }
            set
            {
                CreateMemento();
                lastModifyTime = value;
            }
        }

        /// <summary>
        /// Gets the CatalogAssembly root that contains this instance.
        /// </summary>
        public CatalogAssembly CatalogAssembly
        {
            get
            {
                return Parent as CatalogAssembly;
            }
        }

        /// <summary>
        /// Gets the interface type to create exemplar pimitives of.
        /// </summary>
        /// <value>The type of this object interface.</value>
        [Browsable(false), Bindable(false)]
        public override Type InterfaceType
        {
            get
            {
                return typeof(IModuleType);
            }
        }

        /// <summary>
        /// Gets or sets the image of this module type.
        /// </summary>
        public ImageItem MemberImage
        {
            get
            {
                return GlobalImage.Get(memberImage);
            }
            set
            {
                GlobalImage.Set(this, ref memberImage, "MemberImage", value);
            }
        }

        /// <summary>
        /// Gets the defining member of this module type.
        /// </summary>
        [TypeConverter(typeof(ObjectReferenceConverter))]
        public AutomationModule Member
        {
            get
            {
                return (member == null) ? null : member.Object as AutomationModule;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of this class.
        /// This constructor is reserved for internal purposes.
        /// </summary>
        /// <exception cref="ArgumentNullException">Cannot set a null reference.</exception>
        public ModuleType()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// This constructor is reserved for internal purposes.
        /// </summary>
        /// <param name="root">Owner object store.</param>
        /// <param name="container">Container (parent collection).</param>
        /// <param name="instanceId">Unique automation object ID.</param>
        /// <param name="name">Name of automation object.</param>
        /// <param name="index">Index of automation object within parent collection.</param>
        /// <param name="switches">Object switches.</param>
        /// <param name="parent">Parent object.</param>
        public ModuleType(AutomationRoot root, AutomationComposite container, int instanceId, string name, int index, short switches, AutomationComposite parent)
            : base(root, container, instanceId, name, index, switches, parent)
        {
        }

        /// <summary>
        /// Initializes new instance of this class.
        /// </summary>
        /// <param name="root">Root to insert the object into.</param>
        /// <param name="name">Name of the new object.</param>
        /// <param name="args">Initialize arguments if needed.</param>
        /// <exception cref="ArgumentNullException">Cannot set null reference.</exception>
        public ModuleType(AutomationRoot root, string name, InitializeArgs args)
            : base(root, name, args)
        {
            ModuleTypeArgs moduleTypeArgs = args as ModuleTypeArgs;
            if (moduleTypeArgs != null)
            {
                if (moduleTypeArgs.BaseType != null)
                    baseType = new ObjectReference(this, moduleTypeArgs.BaseType);

                if (moduleTypeArgs.Member != null)
                    member = new ObjectReference(this, moduleTypeArgs.Member);

                version = moduleTypeArgs.Version;
            }
            else
            {
                string simpleName;
                string catalogName;
                ModuleType.SplitName(name, out simpleName, out version, out catalogName);
                if (version == null)
                    version = new Version();

                base.Name = CreateUniqueName(simpleName, catalogName);
            }

            creationTime = DateTime.Now;
            lastModifyTime = creationTime;
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// Do not use this constructor, user Copy method instead.
        /// </summary>
        /// <param name="original">Original object to make copy of (mustn't be null).</param>
        /// <param name="parent">Parent object.</param>
        /// <param name="args">Copying arguments.</param>
        public ModuleType(ModuleType original, AutomationComposite parent, CopyArguments args)
            : base(original, parent, args)
        {
            if (original == null)
                throw new ArgumentNullException("original");

            if (args == null)
                throw new ArgumentNullException("args");

            if (args.Mode == CopyMode.CopyModule)
            {
                if (original.BaseType != null)
                {
                    Catalog applicationCatalog = Root as Catalog;
                    CatalogAssembly catAssembly = applicationCatalog.CatalogAssembly;
                    ModuleType moduleType = catAssembly.GetModuleType(original.BaseType.Name);
                    baseType = new ObjectReference(this, moduleType);
                }

                suppressVersioning = true; //Copied module must not versioning 'cause the version isn't changed.
            }
            else
            {
                baseType = ObjectReference.Clone(original.baseType, this);
                member = ObjectReference.Clone(original.member, this);
            }

            memberImage = GlobalImage.Clone(original.memberImage, this);
            creationTime = original.creationTime;
            lastModifyTime = original.lastModifyTime;

            if (original.version != null)
                version = original.version.Clone() as Version;
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// Do not use this constructor, user copy method instead.
        /// </summary>
        /// <param name="original">Original object to make copy of (mustn't be null).</param>
        public ModuleType(ModuleType original)
            : base(original)
        {
            if (original == null)
                throw new ArgumentNullException("original");

            baseType = ObjectReference.Clone(original.baseType, this);
            member = ObjectReference.Clone(original.member, this);
            creationTime = original.creationTime;
            lastModifyTime = original.lastModifyTime;

            if (original.version != null)
                version = original.version.Clone() as Version;

            suppressVersioning = original.suppressVersioning;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Initializes a new instance of this class from data in the given SerializationInfo object.
        /// </summary>
        /// <param name="info">That holds the serialized object data.</param>
        /// <param name="context">The context for the deserialization.</param>
        /// <exception cref="ArgumentNullException">Cannot set a null reference.</exception>
        private ModuleType(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            if (info == null)
                throw new ArgumentNullException(("info"));

            member = info.GetValue("member", typeof(ObjectReference)) as ObjectReference;
            baseType = info.GetValue("baseType", typeof(ObjectReference)) as ObjectReference;
            memberImage = GlobalImage.SetObjectData(info, context, this, "memberImage");
            version = (Version)info.GetValue("version", typeof(Version));
            creationTime = info.GetDateTime("creationTime");
            lastModifyTime = info.GetDateTime("lastModifyTime");
            suppressVersioning = true; //Restored class mustn't be versioning 'cause the version info was already changed.
        }

        /// <summary>
        /// Populates a SerializationInfo object with the data needed 
        /// to serialize this instance.
        /// </summary>
        /// <param name="info">Holds the serialized object data.</param>
        /// <param name="context">The context for the serialization.</param>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, SerializationFormatter = true)]
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            base.GetObjectData(info, context);

            info.AddValue("member", member);
            info.AddValue("baseType", baseType);
            info.AddValue("memberImage", memberImage);
            info.AddValue("version", version);
            info.AddValue("creationTime", creationTime);
            info.AddValue("lastModifyTime", lastModifyTime);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Tests whether argument is an exemplar created by this automation module type.
        /// </summary>
        /// <param name="obj">Object to test.</param>
        /// <returns>Argument obj is an exemplar created by this automation module type or not.</returns>
        public bool IsExemplarOfModuleType(AutomationObject obj)
        {
            if (obj == null || obj == this.Member)
                return false;

            AutomationModule module = obj.ModuleHead;
            if (module == null)
                return false;

            ModuleType moduleType = module.ModuleType;
            while (moduleType != null)
            {
                if (moduleType == this)
                    return true;

                moduleType = moduleType.BaseType;
            }

            return false;
        }

        /// <summary>
        /// Member may not be accessed by an interface. So we need this.
        /// </summary>
        IModule IModuleType.Member
        {
            get 
            {
                return this.Member;
            }
        }

        /// <summary>
        /// Creates a clone of this module type.
        /// </summary>
        /// <returns>Returns the copy of this module type.</returns>
        public override AutomationObject Clone()
        {
            return new ModuleType(this);
        }

        /// <summary>
        /// Sets the last modified time of this module type to the current time.
        /// </summary>
        public void SetLastModifyTime()
        {
            if (suppressVersioning)
            {
                CreateMemento();
                suppressVersioning = false;
            }
            else
            {
                CreateMemento();
                lastModifyTime = DateTime.Now;
                version = new Version(version.Major, version.Minor, Math.Max(version.Build, 0), version.Revision + 1);
                OnPropertyChanged("Version");

                string simpleName;
                string catalogName;
                this.SplitName(out simpleName, out catalogName);
                if (catalogName == null) 
                    catalogName = Root.Name;

                base.Name = CreateUniqueName(simpleName, catalogName);
            }
        }

        /// <summary>
        /// Sets the base automation module type of this automation module type (used for initializing of relationships).
        /// </summary>
        /// <param name="mt">New base automation module type.</param>
        public void SetBaseModuleType(ModuleType mt)
        {
            if (this.BaseType != mt)
            {
                CreateMemento();
                baseType = (mt != null) ? new ObjectReference(this, mt) : null;
            }
        }

        /// <summary>
        /// Tests whether the specified object is an exemplar of this module type.
        /// </summary>
        /// <param name="obj">Object to be tested.</param>
        /// <returns>Returns whether the specified object is an exemplar.</returns>
        public bool IsExemplarOfType(AutomationObject obj)
        {
            AutomationModule module = obj as AutomationModule;
            if (module == null || obj == this.Member)
                return false;

            ModuleType moduleType = module.ModuleType;
            while (moduleType != null)
            {
                if (moduleType == this) 
                    return true;
                
                moduleType = moduleType.BaseType;
            }

            return false;
        }

        /// <summary>
        /// IsExemplarOfType is required to implement by IModuleType.
        /// </summary>
        /// <param name="obj">Object to test.</param>
        /// <returns>Argument obj is an exemplar of this type or not .</returns>
        bool IModuleType.IsExemplarOfType(IModule obj)
        {
            return IsExemplarOfType(obj as AutomationObject);
        }

        /// <summary>
        /// Gets automation module type by name.
        /// </summary>
        /// <param name="objectStore">ObjectStore owning type.</param>
        /// <param name="name">Simple name of automation module type (without version and catalog name).</param>
        /// <returns>Returns ModuleType if found otherwise returns null.</returns>
        /// <exception cref="ArgumentNullException">objectStore is null or name is null.</exception>
        public static ModuleType GetModuleType(ObjectStore objectStore, string name)
        {
            if (objectStore == null)
                throw new ArgumentNullException("objectStore");

            if (name == null)
                throw new ArgumentNullException("name");

            foreach (Catalog catalog in objectStore.Solution.Catalogs)
            {
                CatalogAssembly ca = catalog.CatalogAssembly;
                if (ca != null)
                {
                    ModuleType mt = ca.GetModuleType(name);
                    if (mt != null)
                        return mt;
                }
            }

            return null;
        }

        /// <summary>
        /// Determines whether current ModuleType is subtype of the specified one.
        /// </summary>
        /// <param name="type">ModuleType to test.</param>
        /// <returns>Current ModuleType is subtype of the specified or not.</returns>
        public bool IsSubtypeOf(ModuleType type)
        {
            if (type == null || type == this)
                return false;

            ModuleType baseType = this.BaseType;
            while (baseType != null)
            {
                if (baseType == type)
                    return true;

                baseType = baseType.BaseType;
            }

            return false;
        }

        /// <summary>
        /// IsSubtypeOf is required to implement by IModuleType.
        /// </summary>
        /// <param name="type">Automation module type to test.</param>
        /// <returns>Current ModuleType is subtype of the specified or not.</returns>
        bool IModuleType.IsSubtypeOf(IModuleType type)
        {
            return IsSubtypeOf((ModuleType)type);
        }

        /// <summary>
        /// IsSubtypeOf is required to implement by IDomainModuleType.
        /// </summary>
        /// <param name="type">Domain module type to test.</param>
        /// <returns>Current ModuleType is subtype of the specified or not.</returns>
        public bool IsSubtypeOf(IDomainModuleType type)
        {
            return IsSubtypeOf((ModuleType)type);
        }

        /// <summary>
        /// Returns an automation object by its hierarchical name.
        /// </summary>
        /// <param name="name">Hierarchical name of the member within this type.</param>
        /// <returns>Returns automation object or null if not found.</returns>
        public AutomationObject GetMember(string name)
        {
            for (ModuleType type = this; type != null; type = type.BaseType)
            {
                AutomationObject member = type[name];
                if (member != null)
                    return member;
            }

            return null;
        }

        /// <summary>
        /// Returns an automation object by the specified path.
        /// </summary>
        /// <param name="path">An array of simple names defining a path to automation object.</param>
        /// <returns>Returns automation object or null if not found.</returns>
        public AutomationObject GetMember(string[] path)
        {
            for (ModuleType type = this; type != null; type = type.BaseType)
            {
                AutomationObject member = type.Select(path);
                if (member != null)
                    return member;
            }

            return null;
        }

        /// <summary>
        /// Returns a collection of child module types.
        /// </summary>
        /// <param name="directly">If true only direct children of this type are returned otherwise all children from other types are included.</param>
        /// <returns>Returns a collection of child module types.</returns>
        public IList<ModuleType> GetDerivedTypes(bool directly)
        {
            List<ModuleType> result = new List<ModuleType>();
            if (directly)
            {
                // build a list of direct children module types.
                foreach (Catalog catalog in this.ObjectStore.Solution.Catalogs)
                {
                    CatalogAssembly ca = catalog.CatalogAssembly;
                    if (ca != null)
                    {
                        foreach (AutomationObject obj in ca.GetChildren())
                        {
                            ModuleType type = obj as ModuleType;
                            if (type != null && type.BaseType == this)
                                result.Add(type);
                        }
                    }
                }
            }
            else
            {
                // build a list of all children module types.
                foreach (Catalog catalog in this.ObjectStore.Solution.Catalogs)
                {
                    CatalogAssembly ca = catalog.CatalogAssembly;
                    if (ca != null)
                    {
                        foreach (AutomationObject obj in ca.GetChildren())
                        {
                            ModuleType type = obj as ModuleType;
                            if (type != null && type.IsSubtypeOf(this))
                                result.Add(type);
                        }
                    }
                }
            }

            return result.AsReadOnly();
        }

        /// <summary>
        /// Creates an exemplar for this automation module type.
        /// </summary>
        /// <param name="root">Root to insert exemplar into.</param>
        /// <returns>Create exemplar.</returns>
        public AutomationObject CreateExemplar(AutomationRoot root)
        {
            if (root == null)
                throw new ArgumentNullException("root");
            AutomationObject member = this.Member;
            if (member == null)
                throw new System.InvalidOperationException("Invalid member.");
            return member.Copy(root);
        }

        IModule IModuleType.CreateExemplar(IRoot root)
        {
            return this.CreateExemplar((AutomationRoot)root) as IModule;
        }

        /// <summary>
        /// Sets a new localized 'DisplayName' property for this module.
        /// </summary>
        /// <param name="culture">CultureInfo that determines language.</param>
        /// <param name="value">DisplayName of module localized based on the assigned language.</param>
        public void SetDisplayName(CultureInfo culture, string value)
        {
            GlobalString.SetVirtual(this, "DisplayName", culture, value);
        }

        /// <summary>
        /// Gets the localized 'DisplayName' of the current module.
        /// </summary>
        /// <param name="culture">CultureInfo that determines language.</param>
        /// <returns>String that represents the localized 'Displayname' of this module.</returns>
        public string GetDisplayName(CultureInfo culture)
        {
            return GlobalString.GetVirtual(this, "DisplayName", culture);
        }

        /// <summary>
        /// Sets a new localized Description for this module.
        /// </summary>
        /// <param name="culture">CultureInfo that determines language.</param>
        /// <param name="value">Description of module localized based on the assigned language.</param>
        public void SetDescription(CultureInfo culture, string value)
        {
            GlobalString.SetVirtual(this, "Description", culture, value);
        }

        /// <summary>
        /// Gets the localized Description of the current module.
        /// </summary>
        /// <param name="culture">CultureInfo that deternines language.</param>
        /// <returns>String that represents the localized Description of this module.</returns>
        public string GetDescription(CultureInfo culture)
        {
            return GlobalString.GetVirtual(this, "Description", culture);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Returns the user-defined display name associated with this object.
        /// </summary>
        /// <returns>The localized display name.</returns>
        public override string ToString()
        {
            return this.DisplayName;
        }

        /// <summary>
        /// Returns the user-defined display name associated with this object and based on specified culture.
        /// </summary>
        /// <returns>The localized display name.</returns>
        public override string ToString(CultureInfo culture)
        {
            return this.GetDisplayName(culture);
        }

        #endregion

        #region Protected Methods

        // Persistent object implementation.

        /// <summary>
        /// Occurs while reading object fields.
        /// </summary>
        /// <param name="reader">Data reader.</param>
        /// <exception cref="ArgumentNullException">Cannot set a null reference.</exception>
        protected override void OnReading(IFieldReader reader)
        {
            if (reader == null)
                throw new ArgumentNullException("reader");

            base.OnReading(reader);
            member = ObjectReference.Read(this, reader, "member");
            baseType = ObjectReference.Read(this, reader, "baseType");
            memberImage = GlobalImage.Read(reader, this, "memberImage");
            version = reader.ReadValue<Version>("version");
            creationTime = reader.ReadValue<DateTime>("creationTime");
            lastModifyTime = reader.ReadValue<DateTime>("lastModifyTime");
        }

        /// <summary>
        /// Occurs while writing object fields.
        /// </summary>
        /// <param name="writer">Data writer.</param>
        /// <exception cref="ArgumentNullException">Cannot set a null reference.</exception>
        protected override void OnWriting(IFieldWriter writer)
        {
            if (writer == null)
                throw new ArgumentNullException("writer");

            base.OnWriting(writer);

            ObjectReference.Write(writer, "member", member);
            ObjectReference.Write(writer, "baseType", baseType);
            GlobalImage.Write(writer, "memberImage", memberImage);
            writer.Write("version", version);
            writer.Write("creationTime", creationTime);
            writer.Write("lastModifyTime", lastModifyTime);
        }

        #endregion

        #region Memento Implementation

        /// <summary>
        /// Occurs while restoring object state from memento.
        /// </summary>
        /// <param name="memento">Memento with state information to restore from.</param>
        /// <exception cref="ArgumentNullException">Cannot set a null reference.</exception>
        protected override void SetState(AutomationObject memento)
        {
            base.SetState(memento);
            SetState((ModuleType)memento);
        }

        #endregion

        #region Validation Implementation

        /// <summary>
        /// Occurs while validating object. Override this method to implement custom validation code for this object.
        /// </summary>
        /// <param name="report">Validation log to store error or warning messages in.</param>
        /// <exception cref="ArgumentNullException">Cannot set a null reference.</exception>
        protected override void OnValidate(ValidationReport report)
        {
            if (report == null)
                throw new ArgumentNullException("report");

            base.OnValidate(report);

            if (Member == null)
            {
                report.ReportError(this, "Not assigned to a member.");
            }
            else
            {
                if ( Member.ModuleType != this )
                {
                    report.ReportError(this, "Module {0} not assigned to this ModuleType.", Member.Name);
                    if (report.Repair)
                    {
                        if ( Member.ModuleType != null )
                        {
                            member = null;
                            Remove();
                            return;
                        }
                        else
                        {
                            Member.SetModuleType(this);
                        }
                    }
                }
            }

            if (this.BaseType != null && this.IsAbstract && !this.BaseType.IsAbstract)
                report.ReportError(this, "Is abstract but base module {0} is not abstract.", this.BaseType);

            if (Member == null)
                report.ReportWarning(this, "Not assigned to a member.");

            if (version == null)
                report.ReportError(this, "Invalid version (null reference).");

            if (creationTime > lastModifyTime)
                report.ReportWarning(this, "Time of creation {0} is older then time of last modification {1}.", creationTime, lastModifyTime);
        }

        #endregion

        #region Internal Methods and Class

        /// <summary>
        /// Is invoked when parent Region had been renamed.
        /// </summary>
        /// <param name="oldName">Old name.</param>
        /// <param name="newName">New name.</param>
        internal void OnCatalogRenamed(string oldName, string newName)
        {
            string simpleName;
            Version version;
            string catalogName;

            this.SplitName(out simpleName, out version, out catalogName);
            if ( catalogName == oldName )
            {
                // we must change fully qualified name
                base.Name = string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", simpleName, this.version, newName);
            }
        }

        /// <summary>
        /// Sets the corresponding AutomationModule object (where type of this module type is applied to).
        /// </summary>
        /// <param name="value">AutomationModule object that has this instance of automation module type.</param>
        internal void SetMember(AutomationModule value)
        {
            if (this.Member != value)
            {
                CreateMemento();
                member = (value != null) ? new ObjectReference(this, value) : null;
            }
        }

        /// <summary>
        /// Sets properties from the original module type to this.
        /// </summary>
        /// <param name="original">Original module type we get the properties from.</param>
        private void SetState(ModuleType original)
        {
            baseType = ObjectReference.Clone(original.baseType, this);
            member = ObjectReference.Clone(original.member, this);

            if (creationTime != original.creationTime)
            {
                creationTime = original.creationTime;
                OnPropertyChanged("CreationTime");
            }

            if (lastModifyTime != original.lastModifyTime)
            {
                lastModifyTime = original.lastModifyTime;
                OnPropertyChanged("LastModifyTime");
            }

            if (version != original.version)
            {
                if (original.version != null)
                    version = original.version.Clone() as Version;
                else
                    version = null;

                OnPropertyChanged("Version");
            }

            suppressVersioning = original.suppressVersioning;
        }
        /// <summary>
        /// Splits a fully qualified name to parts and returns the simple name and the catalog name.
        /// </summary>
        /// <param name="simpleName">The type name without catalog name and version.</param>
        /// <param name="catalogName">The name of registration catalog.</param>
        private void SplitName(out string simpleName, out string catalogName)
        {
            simpleName = null;
            catalogName = null;
            if (Name != null)
            {
                string[] parts = Name.Split(new char[]{','});
                simpleName = parts[0].Trim();
                if (parts.Length == 3)
                {
                    catalogName = parts[2].Trim();
                }
            }
        }

        /// <summary>
        /// Splits a fully qualified name to parts and returns the simple name and the catalog name.
        /// </summary>
        /// <param name="simpleName">The type name without catalog name and version.</param>
        /// <param name="version">The version of this module type.</param>
        /// <param name="catalogName">The name of registration catalog.</param>
        private void SplitName(out string simpleName, out Version version, out string catalogName)
        {
            simpleName = null;
            catalogName = null;
            version = null;
            if (Name != null)
            {
                string[] parts = Name.Split(new char[]{','});
                simpleName = parts[0].Trim();
                if (parts.Length == 3)
                {
                    version = new Version(parts[1].Trim());
                    catalogName = parts[2].Trim();
                }
            }
        }

        /// <summary>
        /// Splits fully qualified name to parts and returns the simple name and catalog name.
        /// </summary>
        /// <param name="name">Fully qualified automation module type name.</param>
        /// <param name="simpleName">The type name without catalog name and version.</param>
        /// <param name="catalogName">The name of registration catalog.</param>
        private static void SplitName(string name, out string simpleName, out Version version, out string catalogName)
        {
            simpleName = null;
            catalogName = null;
            version = null;
            if (name != null)
            {
                string[] parts = name.Split(new char[]{','});
                simpleName = parts[0].Trim();
                if (parts.Length == 3)
                {
                    version = new Version(parts[1].Trim());
                    catalogName = parts[2].Trim();
                }
            }
        }

        /// <summary>
        /// Generates unique name for this module type.
        /// </summary>
        /// <param name="simpleName">Simple name.</param>
        /// <param name="catalogName">Name of the catalog.</param>
        /// <returns>Unique full name.</returns>
        private string CreateUniqueName(string simpleName, string catalogName)
        {
            string newName = string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", simpleName, this.version, catalogName);
            if (Parent != null && Parent.Contains(newName))
            {
                for (int i = 0; i < int.MaxValue; i++)
                {
                    newName = string.Format(CultureInfo.InvariantCulture, "{0}{1},{2},{3}", simpleName, i, this.version, catalogName);
                    if (!Parent.Contains(newName))
                        break;
                }
            }

            return newName;
        }

        // Domain layer implementation.

        IDomainModule IDomainModuleType.Member
        {
            get 
            {
                return this.Member as IDomainModule;
            }
        }

        bool IDomainModuleType.IsExemplarOfType(IDomainModule obj)
        {
            return this.IsExemplarOfType(obj as AutomationObject);
        }

        IDomainModuleType IDomainModuleType.BaseType
        {
            get 
            {
                return this.BaseType;
            }
        }

        IDomainObject IDomainObject.Parent
        {
            get 
            {
                return this.Parent as IDomainObject;
            }
        }

        #endregion

        #region Automation Object Overrides
        /// <summary>
        /// Creates a new automation object.
        /// </summary>
        /// <param name="root">The root to put this object into.</param>
        /// <param name="container">The container of this object.</param>
        /// <param name="instanceId">The unique ID of this object.</param>
        /// <param name="name">The name of this object.</param>
        /// <param name="index">The index of this object in container.</param>
        /// <param name="switches">Local switches of this object.</param>
        /// <param name="parent">The parent of this object.</param>
        /// <returns>A new automation object.</returns>
        public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int instanceId, string name,
            int index, short switches, AutomationComposite parent)
        {
            return new ModuleType(root, container, instanceId, name, index, switches, parent);
        }
        /// <summary>
        /// Creates a copy of automation object.
        /// </summary>
        /// <param name="original">The original automation object to make copy of.</param>
        /// <param name="parent">The parent to put a copy of this object into.</param>
        /// <param name="args">The arguments that provide additional information for copying.</param>
        /// <returns>A copy of this object.</returns>
        public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
        {
            return new ModuleType((ModuleType)original, parent, args);
        }
        /// <summary>
        /// Creates a new automation object.
        /// </summary>
        /// <param name="root">The root to put this object into.</param>
        /// <param name="name">The name to give this object.</param>
        /// <param name="args">Initialization arguments.</param>
        /// <returns>A new automation object.</returns>
        public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
        {
            return new ModuleType(root, name, args);
        }
        #endregion
    }

}
