using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Diagnostics.CodeAnalysis;

using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore;
using Syritia.Internal.ObjectStore.Model;
using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.DomainObjects;

namespace Syritia.Internal.ObjectStore.Model
{
	/// <summary> Defines a catalog folder for automation technology model structures. Is the <em>Catalog</em>
	/// of automation software projects.
	/// </summary>
	/// <remarks>This class is a composite which is implemented using the composite pattern. If you remove
	/// a composite and afterwards undo the remove, then the new created composite will have the same instance
	/// id as the old one to avoid new instance ids and problems with references.</remarks>
	/// <elementType>ModelObject</elementType>
	/// <elementType>CatalogFolderAlias</elementType>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "We assume a level 4 domain objects in automation software technology and context.")]
	[Serializable]
	public class CatalogFolder: AutomationComposite, ICatalogFolder, IDomainCatalogFolder
	{
		private ObjectReferenceList assignedContents;

		public CatalogFolder()
		{
		}
			
		public CatalogFolder(AutomationRoot root, AutomationComposite container, int instanceId, string name, int index, short switches, AutomationComposite parent)
		: base(root, container, instanceId, name, index, switches, parent)
		{
		}

		public CatalogFolder(AutomationRoot root, string name, InitializeArgs args)
		: base(root, name, args)
		{
			// Switch 0 is set only for newly initialized folders; copies and restored instances
			// keep the switches they were given.
			this.InitSwitch(0, true);
		}
		
		
		public CatalogFolder(CatalogFolder original, AutomationComposite parent, CopyArguments args)
		: base(original, parent, args)
		{
		}
		
		
		public CatalogFolder(CatalogFolder original)
		: base(original)
		{
			// Copies the assigned references from the original, because the base copy constructor
			// handles only base state.
			this.SetState(original);
		}

		protected CatalogFolder(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			if (info is null) throw new ArgumentNullException("info");

			// The serialized value may be null; the AssignedContents getter creates the list on
			// demand.
			this.assignedContents = info.GetValue("assignedContents", typeof(ObjectReferenceList)) as ObjectReferenceList;
		}

		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info is null) throw new ArgumentNullException("info");

			base.GetObjectData(info, context);
			info.AddValue("assignedContents", this.assignedContents, typeof(ObjectReferenceList));
		}

		protected override void OnReading(IFieldReader reader)
		{
			base.OnReading(reader);			
			// Must stay after the base read and use the same field name that OnWriting writes, or
			// stored folders lose their assignments.
			this.assignedContents = ObjectReferenceList.Read(this, reader, "assignedContents");
		}

		protected override void OnWriting(IFieldWriter writer)
		{
			base.OnWriting(writer);			
			ObjectReferenceList.Write(writer, "assignedContents", this.assignedContents);
		}
		
		
		public override AutomationObject Clone()
		{
			return new CatalogFolder(this);
		}
		
		public CatalogFolder AddFolder()
		{
			var result = this.AddNew<CatalogFolder>(typeof(CatalogFolder).Name);
			// The internal name is the type name, while users see the localized default folder
			// name.
			result.DisplayName = ModelResources.DefaultCatalogFolderName;
			return result;
		}

		ICatalogFolder ICatalogFolder.AddFolder()
		{
			return AddFolder();
		}

		IFolder IFolder.AddFolder()
		{
			return AddFolder();
		}

		public CatalogFolder AddFolder(string name)
		{
			return this.AddNew<CatalogFolder>(name);
		}

		ICatalogFolder ICatalogFolder.AddFolder(string name)
		{
			return AddFolder(name);
		}

		IFolder IFolder.AddFolder(string name)
		{
			return AddFolder(name);
		}

		public IDomainObject Add(IDomainObject obj)
		{
			// A non-AutomationObject argument becomes null before it is passed to the base Add.
			return base.Add(obj as AutomationObject) as IDomainObject;
		}
		
		public IDomainObject Insert(int index, IDomainObject obj)
		{
			return base.Insert(index, obj as AutomationObject) as IDomainObject;
		}
		
		public override bool AllowAdd(AutomationComposite parent, CanResult result)
		{
			if (this.CanAdd(parent, result))
			{
				// A catalog folder may only be placed directly under a catalog or another catalog
				// folder; every other parent is rejected with a reason.
				if ((parent is Catalog) || (parent is CatalogFolder))	return true;
				CanResult.SetReason(result, ModelResources.AddingCatalogFolderFailed);
			}
			return false;
		}

		public void SetDisplayName(System.Globalization.CultureInfo culture, string value)
		{
			GlobalString.SetVirtual(this, "DisplayName", culture, value);
		}

		public string GetDisplayName(System.Globalization.CultureInfo culture)
		{
			return GlobalString.GetVirtual(this, "DisplayName", culture);
		}

		public void SetDescription(System.Globalization.CultureInfo culture, string value)
		{
			GlobalString.SetVirtual(this, "Description", culture, value);
		}

		public string GetDescription(System.Globalization.CultureInfo culture)
		{
			return GlobalString.GetVirtual(this, "Description", culture);
		}
		
		public override string ToString()
		{
			return this.DisplayName;
		}
		
		public override string ToString(System.Globalization.CultureInfo culture)
		{
			return this.GetDisplayName(culture);
		}
		
		protected override void SetState(AutomationObject memento)
		{
			base.SetState(memento);
			// Applies the folder-specific state after the base state; when the memento is not a
			// CatalogFolder the cast yields null, so the private overload must not be reached with
			// a non-folder memento.
			this.SetState(memento as CatalogFolder);
		}
		
		protected override void OnRemoved(AutomationComposite removeRoot)
		{
			// Assigned references are released before the base removal runs, while the folder is
			// still attached to the tree being removed.
			ObjectReferenceList.OnSourceRemoved(this.assignedContents, removeRoot);
			base.OnRemoved(removeRoot);
		}
		
		protected override void OnSupplierRemoved(AutomationObject supplier)
		{
			base.OnSupplierRemoved(supplier);
			if ((this.assignedContents != null) && this.assignedContents.Contains(supplier))
			{
				// The memento is taken before the removal so that undo can restore the reference
				// to the removed supplier.
				this.CreateMemento();
				this.assignedContents.Remove(supplier);
			}
		}
		
		protected override void OnResolveReferences(AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject original)
		{
			base.OnResolveReferences(copyRoot, originalRoot, original);
			// Rebuilds the assigned references against the copy, so links that point inside the
			// copied tree follow the copy rather than the original.
			this.assignedContents = ObjectReferenceList.OnResolveReference(copyRoot, this, originalRoot, (original as CatalogFolder).assignedContents);
		}
		
		protected override void OnValidate(ValidationReport report)
		{
			if (report is null) throw new ArgumentNullException("report");
			
			base.OnValidate(report);
			
			// Mirrors the rule in AllowAdd so that folders loaded or moved outside that check are
			// still reported.
			if (this.Parent is null) report.ReportError(this, "CatalogFolder needs always a parent!");
			else if (!((this.Parent is Catalog) || (this.Parent is CatalogFolder))) report.ReportError(this, "CatalogFolder parent '{0}' is an invalid type!", this.Parent);
		}

		private void SetState(CatalogFolder original)
		{
			// Cloning and the change notification happen only when the list instance differs;
			// restoring the same list raises no AssignedContents event.
			if (this.assignedContents != original.assignedContents)
			{
				this.assignedContents = ObjectReferenceList.Clone(original.assignedContents, this, this.assignedContents);
				this.OnPropertyChanged("AssignedContents");
			}
		}

		/// <summary>Creates a new catalog folder for a specific instance id.</summary>
		/// <param name="root">Root of the new catalog folder.</param>
		/// <param name="container">Outer container of the new catalog folder.</param>
		/// <param name="instanceId">Instance id of the new catalog folder that must be unique in the automation root.</param>
		/// <param name="name">Name of the new catalog folder.</param>
		/// <param name="index">Index of the new catalog folder in the composition list of the parent.</param>
		/// <param name="switches">Switches of the new catalog folder.</param>
		/// <param name="parent">Parent of the new catalog folder.</param>
		/// <returns>The new catalog folder.</returns>
		public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int instanceId, string name, int index, short switches, AutomationComposite parent)
		{
			return new CatalogFolder(root, container, instanceId, name, index, switches, parent);
		}

		/// <summary>Creates a new catalog folder copied for a original catalog folder model element.</summary>
		/// <param name="original">Original catalog folder of the copy opeation.</param>
		/// <param name="parent">Parent of the new catalog folder.</param>
		/// <param name="args">Arguments of the copy operation that include all informations about the new catalog folder.</param>
		/// <returns>The new catalog folder.</returns>
		public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
		{
			return new CatalogFolder((CatalogFolder)original, parent, args);
		}
		
		/// <summary>Creates a new catalog folder new initialized.</summary>
		/// <param name="root">Root of the new catalog folder.</param>
		/// <param name="name">Name of the new catalog folder.</param>
		/// <param name="args">Arguments of the initialize operation that include all informations about the new catalog folder.</param>
		/// <returns>The new catalog folder.</returns>
		public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
		{
			return new CatalogFolder(root, name, args);
		}
		
		public int IndexOf(IDomainObject obj)
		{
			return base.IndexOf(obj as AutomationObject);
		}

		IDomainObject IDomainObject.Parent
		{
			get { return this.Parent as IDomainObject; }
		}
								
		[Localizable(true)]
		[DefaultName]
		public string DisplayName
		{
			get
			{
				var result = GlobalString.GetVirtual(this, "DisplayName");
				// Falls back to the internal Name when no display name is stored or it is empty,
				// so ToString never returns an empty string for a named folder.
				return  string.IsNullOrEmpty(result) ? this.Name : result;
			}
			set
			{
				GlobalString.SetVirtual(this, "DisplayName", value);
			}
		}

		[Localizable(true)]
		public virtual string Description
		{
			get
			{
				return GlobalString.GetVirtual(this, "Description");
			}
			set
			{
				GlobalString.SetVirtual(this, "Description", value);
			}
		}

		[Browsable(false)]
		[Bindable(false)]
		public override Type InterfaceType
		{
			get { return typeof(IDomainCatalogFolder); }
		}

		[Browsable(false)]
		[Bindable(false)]
		public System.Collections.Generic.IList<IDomainObject> Contents
		{
			// Returns a filtered live view of this folder's compositions, not a snapshot;
			// SubFolders works the same way.
			get { return new CompositionList<IDomainObject>(this, "Contents", new ContentsFilter(),	new SimpleNaming()); }
		}

		[Browsable(false)]
		[Bindable(false)]
		public System.Collections.Generic.IList<IDomainObject> AssignedContents
		{
			get
			{
				// The reference list is created lazily on first access, so a folder that was read
				// or deserialized without assigned contents gets an empty list here instead of
				// null.
				if (this.assignedContents == null) this.assignedContents = new ObjectReferenceList(this);
				// Each call returns a new wrapper over the same reference list; changes made
				// through any wrapper go to this folder's list.
				return new AssociationList<IDomainObject>(this.assignedContents, "AssignedContents");
			}
		}

		[Browsable(false)]
		[Bindable(false)]
		public System.Collections.Generic.IList<IDomainCatalogFolder> SubFolders
		{
			get { return new CompositionList<IDomainCatalogFolder>(this, "SubFolders", new SubFolderFilter(), new SimpleNaming()); }
		}

		[Localizable(true)]
		[Virtual]
		public virtual ImageItem Picture
		{
			get
			{
				return GlobalImage.GetVirtual(this, "Picture");
			}
			set
			{
				GlobalImage.SetVirtual(this, "Picture", value);
			}
		}

		public ImageItem GetPicture(System.Globalization.CultureInfo culture, bool thumb)
		{
			// Reads the picture stored for one specific culture, whereas the Picture property
			// resolves the virtual, culture-dependent value.
			return GlobalImage.GetStatic(this, "Picture", culture, thumb);
		}
	
		public void SetPicture(System.Globalization.CultureInfo culture, ImageItem value)
		{
			GlobalImage.SetStatic(this, "Picture", culture, value);
		}
	}
}
