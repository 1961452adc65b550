/*
 * An abstract catalog object that links to a ModuleType and keeps two system switches, module head
 * and exemplar head, consistent as the object is copied, added, moved, removed, validated and
 * repaired. ModuleType is resolved through the module head, and ExemplarType through the exemplar
 * head. The Image getter tries the module type's member image first, then a per-object virtual
 * image, then the default image for InterfaceType. OnAdded and OnMove create or remove the module
 * type when the object starts or stops being the root of a module. OnValidate reports the
 * conditions that RepairModuleStatus and RepairExemplarStatus fix, and runs those repairs only
 * when the report asks for them.
 */
namespace Syritia.Internal.ObjectStore.Model {
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Globalization;
	using System.Runtime.Serialization;
	using System.Security.Permissions;
	using Syritia.Internal.ObjectStore.Data;
	using Syritia.Internal.ObjectStore.Model.Design;
	using Syritia.ObjectStore;
	using Syritia.ObjectStore.DomainObjects;
	using Syritia.ObjectStore.Model;

	/// <summary>
	/// has an associated ModuleType like a Entity or Folder.
	/// </summary>
	[Serializable]
	public abstract class AutomationModule: AutomationComposite, IModule {
		#region Fields
		/// <summary>
		/// This reference is read as the module type only while the object is a module head, and as
		/// the exemplar type only while it is an exemplar head; any other object resolves either
		/// type through its head.
		/// </summary>
		[Persistent]
		private ObjectReference moduleType;

		#endregion Fields


		#region Properties

		/// <summary>
		/// Obtains the AutomationModule instance that represents the module this object belongs to. 
		/// </summary>
		[Browsable(false)]
		[Bindable(false)]
		public override AutomationModule ModuleHead {
			get {
				// A module head is its own head; any other object takes the head found by the base
				// composite chain.
				if (!IsModuleHead)
					return base.ModuleHead;
                else
				    return this;
			}
		}

		/// <summary>
		/// Obtains the ModuleType instance that represents this module.
		/// </summary>
		public ModuleType ModuleType {
			get {
				// A head reads its own reference. Any other object asks its module head, so the
				// result is null when no head exists.
				if (IsModuleHead)
                    return (moduleType != null) ? (ModuleType)moduleType.Object : null;

                if (ModuleHead == null)
                    return null;

                return ModuleHead.ModuleType;
			}
		}

        /// <summary>
        /// The interface exposes the same value, typed as IModuleType.
        /// </summary>
        IModuleType IModule.ModuleType {
            get { return ModuleType;  }
        }

		/// <summary>
		/// Obtains the AutomationModule instance that the module this object exemplifies. 
		/// </summary>
		[Browsable(false)]
		[Bindable(false)]
		public AutomationModule Subject {
			get {
				// This is null when the base subject is not an AutomationModule.
				return base.Subject as AutomationModule;
			}
		}

		IModule IModule.Subject { 
			get { return Subject; }
		}

		[DefaultImage]
		[Editor(typeof(ImageIconEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public virtual object Image { 
			get {
                // The member image of the module type wins. Only after that come the per-object
                // virtual image and the default for InterfaceType.
                ModuleType moduleType = ModuleType;

                if (moduleType != null) {
                    ImageItem image = moduleType.MemberImage;

                    if (image != null) {
                        return image;
                    }
                }

                ImageItem virtualImage = GlobalImage.GetVirtual(this, "Image");

                if (virtualImage != null) {
                    return virtualImage;
                }

                return DefaultImageAttribute.GetValue(InterfaceType);                
            }
			set { 
                // The file name comes from Name and the runtime type, so a Bitmap on an object
                // named "Pump" gets "Pump.bmp". Strings and ImageItems get no name, and any other
                // type throws before anything is stored.
                string name = null;

                if (value is Icon)
                    name = Name + ".ico";

                else if (value is  Bitmap)
                    name = Name + ".bmp";

                else if (value is Metafile)
                    name = Name + ".emf";

                else if (value != null && !(value is ImageItem) && !(value is string))
                    throw new ArgumentException("Invalid image type.", "value");

                ModuleType moduleType = ModuleType;

                // Only the object registered as the type's member writes the shared member image.
                // Exemplars and other objects store a virtual image on themselves instead.
                if (moduleType != null && moduleType.Member == this) {
                    string imageName;
                    if (value == null) {
                        moduleType.MemberImage = null;
                    } else if (value is ImageItem) {
                        moduleType.MemberImage = (ImageItem)value;
                    } else if ((imageName = value as string) != null) {
                        // This temporary ImageItem is disposed when the using block ends, right
                        // after it is assigned.
                        using (ImageItem image = new ImageItem(imageName)) {
                            moduleType.MemberImage = image;
                        }
                    } else {
                        using (ImageItem image = new ImageItem(value, name,  CultureInfo.CurrentUICulture)) {
                            moduleType.MemberImage = image;
                        }
                    }

                    // The change notification is raised on the member-image path only; the
                    // virtual-image path raises none here.
                    OnPropertyChanged("Image");

                } else {
                    string imageName;

                    if (value == null) {
                        GlobalImage.SetVirtual(this, "Image", null);
                    } else if (value is ImageItem) {
                        GlobalImage.SetVirtual(this, "Image", (ImageItem)value);
                    } else if ((imageName = value as string) != null) {
                        GlobalImage.SetVirtual(this, "Image", new ImageItem(imageName));
                    } else {
                        GlobalImage.SetVirtual(this, "Image", new ImageItem(value, name, CultureInfo.CurrentUICulture));
                    }
                }
            }
		}

		[Browsable(false)]
		[Bindable(false)]
		public override Type InterfaceType {
			// The Image getter uses this type to look up the default image attribute.
			get { return typeof(IModule); }
		}

		[Browsable(false)]
		[Bindable(false)]
		public sealed override bool IsModuleHead {
			// The flag lives in a system switch and is sealed, so subclasses can't redefine what
			// counts as a module head.
			get { return GetSystemSwitch((int)SystemSwitch.IsModuleHead); }
		}

		[Browsable(false)]
		[Bindable(false)]
		public sealed override bool IsExemplarHead {
			get { return GetSystemSwitch((int)SystemSwitch.IsExemplarHead); }
		}

		internal bool IsExemplar { 
			// This is true only when the object has a subject and also heads either an exemplar or
			// a module.
			get {
				return Subject != null && 
					(IsExemplarHead || IsModuleHead);
			}
		}

		public ModuleType ExemplarType {
			// This mirrors ModuleType but follows the exemplar head rather than the module head.
			get {
				if (IsExemplarHead)
					return (moduleType != null) ? (ModuleType)moduleType.Object : null;

				AutomationModule exemplarHead = ExemplarHead;
				return (exemplarHead != null) ? exemplarHead.ExemplarType : null;
			}
		}
		#endregion Properties


		#region Constructors

		protected AutomationModule() {}

		protected AutomationModule(AutomationRoot root, AutomationComposite container, 
			int instanceId, string name, int index,	short switches, AutomationComposite parent)
				: base(root, container, instanceId, name, index, switches, parent) {}

		protected AutomationModule(AutomationRoot root, string name, InitializeArgs args) : base(root, name, args) {}

		/// <summary>
		/// The copy rules depend on args.Mode, and every other mode leaves moduleType unset.
		/// </summary>
		protected AutomationModule(AutomationModule original, AutomationComposite parent, CopyArguments args) 
			: base(original, parent, args) {

			if (original == null)
				throw new ArgumentNullException("original");
			if (parent == null)
				throw new ArgumentNullException("parent");
			if (args == null)
				throw new ArgumentNullException("args");

			// A transient original is replaced by its subject, repeatedly, until a non-transient
			// object is reached. The mode handling below therefore works on stored objects.
			while (original.IsTransient)
				original = original.Subject;

            if (args.Mode == CopyMode.CreateTransient) {
				if (original.moduleType != null) {

					this.moduleType = new ObjectReference(original.moduleType, this);
				}

            } else if (args.Mode == CopyMode.CreateExemplar) {

				// An exemplar copied from a non-template original becomes a module head only when
				// the copy has no Parent.
				if (!original.TemplateObject && Parent == null)
                    InitIsModuleRoot(true);
					
				if (original.moduleType != null) {
					this.moduleType = new ObjectReference(original.moduleType, this);
				}

            } else if (args.Mode == CopyMode.Clone) {

                // A clone takes its type from the original's subject, not from the original.
                AutomationModule subject = original.Subject;

                if (subject != null && subject.moduleType != null) {
					this.moduleType = new ObjectReference(subject.moduleType, this);
				}

            } else if (args.Mode == CopyMode.CopyModule) {

                // CopyModule looks up a type with the same name in the target catalog's assembly.
                // This object is then registered as that type's member.
                ModuleType t = original.ModuleType;
                CatalogAssembly assembly = ((Catalog)parent.Root).CatalogAssembly;

                ModuleType mtc = assembly.GetModuleType(t.Name);

                // This form (owner, target) matches SetModuleType. The other branches build the
                // reference from an existing one plus this owner.
                moduleType = new ObjectReference(this, mtc);

                mtc.SetMember(this);

			} else if (args.Mode == CopyMode.CopyTemplate) {
				
				// A copied template starts as neither a module head nor an exemplar head.
				InitIsExemplarRoot(false);
				InitIsModuleRoot(false);
			}
		}

		protected AutomationModule(AutomationModule original) : base(original) {
			if (original == null)
				throw new ArgumentNullException("original");

			if (original.moduleType != null)
				this.moduleType = new ObjectReference(original.moduleType, this);
		}

		/// <summary>
		/// A stored null yields a null field, because the cast uses as.
		/// </summary>
		protected AutomationModule(SerializationInfo info, StreamingContext context) : base(info, context) {
			if (info == null)
				throw new ArgumentNullException("info");

			moduleType = info.GetValue("moduleType", typeof(ObjectReference)) as ObjectReference;
		}

		#endregion Constructors


		#region Methods

		/// <summary>
		/// Populates a SerializationInfo with the data needed to serialize the target object.
		/// </summary>
		/// <param name="info">The SerializationInfo to populate with data. </param>
		/// <param name="context">The destination (see StreamingContext) for this serialization.</param>
		[SecurityPermission(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.SerializationFormatter)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
			if (info == null)
				throw new ArgumentNullException("info");

			base.GetObjectData(info, context);

			// context.Context must hold a SerializationContext. The reference is written only in
			// Copy mode; every other mode writes null, so deserializing restores no module type.
			SerializationContext serializationContext = (SerializationContext)context.Context;

			info.AddValue("moduleType", serializationContext.Mode == SerializationMode.Copy ? moduleType : null);
		}

		protected override void OnReading(IFieldReader reader) {

			base.OnReading(reader);

			// The reference is read and written under the same "moduleType" key, after the base
			// fields.
			moduleType = ObjectReference.Read(this, reader, "moduleType");
		}

		protected override void OnWriting(IFieldWriter writer) {

			base.OnWriting(writer);

			ObjectReference.Write(writer, "moduleType", moduleType);
		}

		public new AutomationModule Copy(AutomationRoot dataDomain) {
			// This hides the base Copy only to narrow the return type.
			return base.Copy (dataDomain) as AutomationModule;
		}

		protected override void SetState(AutomationObject memento) {
			base.SetState(memento);
			AutomationModule state = memento as AutomationModule;

			// The restored reference is a new one owned by this object and built from the
			// memento's reference.
			moduleType = state.moduleType != null ? new ObjectReference(state.moduleType, this) : null;
		}

		protected override void OnUpdate(AutomationObject subject) {
			// When the subject has been removed, the object's exemplar and module links are
			// cleared before the base update runs.
			if (Subject != null && Subject.IsRemoved) {
				ClearObservee();
			}

			base.OnUpdate (subject);
		}

		protected override void OnValidate(ValidationReport report) {
			if (report == null)
				throw new ArgumentNullException("report");

			base.OnValidate(report);

			// A subject must live in a catalog. Otherwise only an error is recorded, with no
			// repair flag.
			if (Subject != null && !Subject.IsCatalogObject) {
				report.ReportError(this, "Subject {0} is not an element of a catalog; assigned to {1}!",
					Subject.ToString(true), Subject.Root);
			}

			bool repairModuleStatus = false;

			// A catalog object must be a module head exactly when it is a module root, and its
			// type must name it as member. Outside a catalog, the module status must match the
			// subject's.
			if (IsCatalogObject) {
				if (IsModuleHead) {
					if (!IsRootOfModule()) {

						report.ReportError(this, "Can't be the root of a module.");
						repairModuleStatus = true;

					} else if (ModuleType == null) {

						report.ReportError(this, "Has no ModuleType.");
						repairModuleStatus = true;

					} else if (ModuleType.Member != this) {

						report.ReportError(this, "Invalid relation to ModuleType {0}.", ModuleType.DisplayName);
						repairModuleStatus = true;
					}
				} else if (!IsModuleHead) {
					if (IsRootOfModule()) {
						report.ReportError(this, "Must be the root of a module.");
						repairModuleStatus = true;
					}
				}
			} else {

				if (IsModuleHead && Subject == null) {
					report.ReportError(this, "Invalid module status; no base object.");
					repairModuleStatus = true;

				} else if (Subject != null && IsModuleHead != Subject.IsModuleHead) {
					report.ReportError(this, "Different module status to its base object {0}.", Subject.ToString(true));
					repairModuleStatus = true;
				}
			}

			bool repairExemplarStatus = false;

			// An exemplar head needs a subject, and inside a catalog a module head can't also be
			// an exemplar head.
			if (IsExemplarHead && Subject == null) {

				report.ReportError(this, "Can't be an exemplar.");
				repairExemplarStatus = true;

			} else if (IsCatalogObject) {

				if (IsModuleHead && IsExemplarHead) {
					report.ReportError(this, "A module can't be both module and exemplar.");
					repairExemplarStatus = true;
				}

			} else if (IsModuleHead && !IsExemplarHead) {
				report.ReportError(this, "");
				repairExemplarStatus = true;
			}

			// The loop walks the subject chain to its last link and checks only that one. For this
			// → A → B, where B has no subject, the checks compare against B.
			for (AutomationModule exemplar = Subject; exemplar != null; exemplar = exemplar.Subject) {

				if (exemplar.Subject == null) {

					if (IsExemplarHead && !exemplar.IsModuleHead) {
						report.ReportError(this, "Is not an exemplar of module {0}.", exemplar.ToString(true));
						repairExemplarStatus = true;

					} else if (!IsExemplarHead && !IsRootOfModule() && exemplar.IsModuleHead) {
						report.ReportError(this, "Must be an exemplar of the module {0}.", exemplar.ToString(true));
						repairExemplarStatus = true;
					}

					break;
				}
			}

			// A module head's type must derive from its subject's module type.
			if (IsModuleHead && !IsExemplarHead) {
				ModuleType moduleType = ModuleType;

				if (moduleType != null && Subject != null 
					&& moduleType.BaseType != Subject.ModuleType) {

					report.ReportError(this, "Subject ModuleType {0} is differs from BaseType {1}!", 
						Subject.ExemplarType, moduleType.BaseType);
				}
			}

			// Module status is repaired first, because the exemplar repair reads IsModuleHead.
			if (report.Repair) {

				if (repairModuleStatus) {
					RepairModuleStatus();
					report.ReportInformation(this, "Module status repaired.");
				}
				if (repairExemplarStatus) {
					RepairExemplarStatus();
					report.ReportInformation(this, "Exemplar status repaired.");
				}
			}
		}

		protected override void OnAdded(AutomationComposite position) {
			base.OnAdded (position);

			// A fresh module root gets a type and becomes a module head, not an exemplar head.
			if (IsRootOfModule()) {

				CreateModuleType();
				InitIsModuleRoot(true);
				InitIsExemplarRoot(false);

			} else if (IsModuleHead) {
                // A module head that is not a root becomes an exemplar head if it has a subject,
                // and stays a module head only outside a catalog.
                if (Subject != null) {
                    if (IsCatalogObject) {
                        InitIsModuleRoot(false);
                    }
                    InitIsExemplarRoot(true);

                } else {
                    InitIsModuleRoot(false);
                    InitIsExemplarRoot(false);
                }
			}
		}

		protected override void OnMove(AutomationComposite oldPosition, AutomationComposite newPosition) {
			
			// A head that has moved out of a root position loses its type. It then keeps exemplar
			// status only if it still has a subject.
			if (IsModuleHead && !IsRootOfModule()) {

				RemoveModuleType();

				if (Subject != null) {
					InitIsExemplarRoot(true);
                    if (IsCatalogObject) {
                        InitIsModuleRoot(false);
                    }
				} else {
					InitIsExemplarRoot(false);
					InitIsModuleRoot(false);
				}

			} else if (!IsModuleHead && IsRootOfModule()) {

				// Moving into a root position creates the type. CreateModuleType also sets the
				// module-head switch.
				CreateModuleType();
				InitIsExemplarRoot(false);
			}
		}

		protected override void OnRemoved(AutomationComposite removeRoot) {
			base.OnRemoved (removeRoot);

			// The type is removed only if this object is its member.
			RemoveModuleType();
		}

		protected override void OnUpdateBaseObject() {
			// Transient objects skip the cleanup when their subject is removed.
			if (!IsTransient && Subject != null && Subject.IsRemoved) {

				ClearObservee();
			}
		}

		private void ClearObservee() {
			if (Subject != null) {
				// A memento is recorded before any switch or type changes.
				CreateMemento();

				if (IsExemplarHead) {
					InitIsExemplarRoot(false);
				}
				// A module root keeps its head status, but its type loses the base type. Any other
				// object drops module-head status.
				if (IsRootOfModule()) {
					ModuleType t = ModuleType;
					if (t != null) {
						t.SetBaseModuleType(null);
					}
				} else  {
					InitIsModuleRoot(false);
				}
			}
		}

		internal void SetModuleType(ModuleType value) {
			// A memento is recorded before the reference is replaced; a null value clears it.
			CreateMemento();
			this.moduleType = (value != null) ? new ObjectReference(this, value) : null;
		}

		internal void CreateModuleRoot() {
			// This does nothing unless the object is a module root.
			if (IsRootOfModule()) {
				SetSystemSwitch((int)SystemSwitch.IsModuleHead, true);
				SetSystemSwitch((int)SystemSwitch.IsExemplarHead, false);
				CreateModuleType();
			}
		}

		internal ModuleType OriginalModuleType {
			get {
				// The walk starts at the exemplar head and goes down the subjects to the first
				// module head. For example, exemplar head E with subject M returns M's ModuleType.
				// When nothing matches, the object's own type is used.
				AutomationModule exemplarHead = ExemplarHead;
				if (exemplarHead != null) {
                    for (AutomationObject exemplar = exemplarHead; exemplar != null; exemplar = exemplar.Subject) {
						AutomationModule exemplarModule = exemplar as AutomationModule;
						if (exemplarModule != null && exemplarModule.IsModuleHead) {
							return exemplarModule.ModuleType;
						}
					}
				}

				return ModuleType;
			}
		}

		/// <summary>
		/// Test if the AutomationModule instance is the first instance of a class. 
		/// </summary>
		/// <returns>True, when the object is a class</returns>
		private bool IsRootOfModule() {
			// A module root is a catalog object whose direct parent is a Catalog or CatalogFolder.
			return (Parent is Catalog || Parent is CatalogFolder) && IsCatalogObject;
		}

		private void CreateModuleType() {
			// A new type is created when none exists. A new type deriving from the current one is
			// created when that type belongs to another member. A type whose member is this
			// object, or null, is left as it is.
			ModuleType t = ModuleType;
			if (t == null) {
				ModuleType baseType = null;
				if (Subject != null) {
					baseType = Subject.ModuleType;
				}

				t = (Root as Catalog).GetCatalogAssembly().CreateModuleType(this, baseType);
				SetModuleType(t);
				InitIsModuleRoot(true);
			} else if (t.Member != null && t.Member != this) {

				// Copy of an existing type
				ModuleType baseType = t;

				t = (Root as Catalog).GetCatalogAssembly().CreateModuleType(this, baseType);
				SetModuleType(t);
				InitIsModuleRoot(true);
			}
		}

		private void RemoveModuleType() {
			// A reference to something other than a ModuleType is dropped. A real type is detached
			// and removed only when this object is its member, and the reference itself is kept.
			if (moduleType != null && moduleType.Object != null) {
				ModuleType t = moduleType.Object as ModuleType;

				if (t == null) {
					moduleType = null;
					return;
				}

				if (t.Member == this) {
					t.SetMember(null);
					t.Remove();
				}
			}
		}

		private void InitIsModuleRoot(bool value) {
			InitSwitch((int)SystemSwitch.IsModuleHead, value);
		}

		private void InitIsExemplarRoot(bool value) {
			InitSwitch((int)SystemSwitch.IsExemplarHead, value);
		}

		/// <summary>
		/// This follows the same branches as the module checks in OnValidate. When the type's
		/// member is another object, nothing here changes it.
		/// </summary>
		private void RepairModuleStatus() {
			if (IsCatalogObject) {
				if (IsModuleHead) {
					if (!IsRootOfModule()) {

						SetSystemSwitch((int)SystemSwitch.IsModuleHead, false);

					} else if (ModuleType == null) {

						CreateModuleType();

					} else if (ModuleType.Member == null) {

						ModuleType.SetMember(this);
					}
				} else if (!IsModuleHead) {
					if (IsRootOfModule()) {

						CreateModuleRoot();
					}
				}

			} else {

				if (IsModuleHead && Subject == null) {

					SetSystemSwitch((int)SystemSwitch.IsModuleHead, false);
					
				} else if (Subject != null && IsModuleHead != Subject.IsModuleHead) {

					SetSystemSwitch((int)SystemSwitch.IsModuleHead, Subject.IsModuleHead);
				}
			}
		}

		private void RepairExemplarStatus() {
			// This follows the exemplar checks in OnValidate and sets the switch directly, rather
			// than through InitSwitch.
			if (IsExemplarHead && Subject == null) {

				SetSystemSwitch((int)SystemSwitch.IsExemplarHead, false);

			} else if (IsCatalogObject) {

				if (IsModuleHead && IsExemplarHead) {

					SetSystemSwitch((int)SystemSwitch.IsExemplarHead, false);
				}

			} else if (IsModuleHead && !IsExemplarHead) {
				SetSystemSwitch((int)SystemSwitch.IsExemplarHead, true);
			}

			// As in validation, only the last subject in the chain decides whether this object is
			// forced to be an exemplar head or stop being one.
			for (AutomationModule exemplar = Subject; exemplar != null; exemplar = exemplar.Subject) {

				if (exemplar.Subject == null) {

					if (IsExemplarHead && !exemplar.IsModuleHead) {

						SetSystemSwitch((int)SystemSwitch.IsExemplarHead, false);

					} else if (!IsExemplarHead && !IsRootOfModule() && exemplar.IsModuleHead) {

						SetSystemSwitch((int)SystemSwitch.IsExemplarHead, true);
					}

					break;
				}
			}
		}

		#endregion Methods
	}
}
