/*
 * Base class for references that an automation object holds to other automation objects. Each
 * reference keeps its owning parent, and reaches the root and object store through that parent.
 * The helpers turn stored ids into objects through the store's ObjectManager. Numeric ids fall
 * back to OnMissingObject when the lookup fails, and OnUnresolved hands the reference back to the
 * ObjectManager. GetEquivalent maps a target across a copied subtree. Validate and
 * UpdateCatalogRegistration apply the rules for referencing objects that live in another root.
 */
using System;
using System.Runtime.Serialization;
using Syritia.Internal.ObjectStore.Common;
using Syritia.ObjectStore.Model;

namespace Syritia.Internal.ObjectStore.Model
{
	public abstract class ObjRefBase
	{
		/// <summary>
		/// Set only by the constructors, and the only state this class serializes, under the key
		/// "parent".
		/// </summary>
		private AutomationObject parent;

		public AutomationObject Parent
		{
			get { return parent; }
		}

		public AutomationRoot Root
		{
			get { return parent.Root; }
		}

		public ObjectStore ObjectStore
		{
			get { return parent.ObjectStore; }
		}

		public abstract bool DoResolve();

		protected ObjRefBase(AutomationObject parent)
		{
			if (parent == null)
				throw new ArgumentNullException("parent");

			this.parent = parent;
		}

		/// <summary>
		/// The copy points at the same parent instance as the original, not at a copy of it.
		/// </summary>
		protected ObjRefBase(ObjRefBase original)
		{
			if (original == null)
				throw new ArgumentNullException("original");

			this.parent = original.parent;
		}

		protected ObjRefBase(SerializationInfo info)
		{
			if (info == null)
				throw new ArgumentNullException("info");

			// The `as` cast gives null when the stored value is not an AutomationObject.
			this.parent = info.GetValue("parent", typeof(AutomationObject)) as AutomationObject;
		}
		
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
				throw new ArgumentNullException("info");

			info.AddValue("parent", parent);
		}

		/// <summary>
		/// Tries the cases in order and returns the first match. For example, a target at relative
		/// path [a, b] under originalRoot maps to copyRoot.Select([a, b]).
		/// </summary>
		public static AutomationObject GetEquivalent(AutomationObject originalRoot, AutomationObject originalObj, AutomationObject copyRoot)
		{
			if (originalRoot == null)
				throw new ArgumentNullException("originalRoot");

			if (copyRoot == null)
				throw new ArgumentNullException("copyRoot");

			if (originalObj == null)
				return null;

			if (originalRoot.IsDescendant(originalObj))
				return copyRoot.Select(originalRoot.GetRelativePath(originalObj));

			// A target outside the copied subtree that shares the copy's root stays pointed at the
			// original object.
			if (copyRoot.Root == originalObj.Root)
				return originalObj;

			Catalog cat = copyRoot.Root as Catalog;

			// Only when copying into the project catalog: a module that is the Member of its own
			// ModuleType is swapped for the catalog's local module.
			if (cat != null && cat == cat.CatalogManager.ProjectCatalog)
			{
				AutomationModule am = originalObj as AutomationModule;

				if (am != null && am.ModuleType != null && am.ModuleType.Member == am)
					return cat.ObjectManager.GetLocalModule(am);
			}

			// Null means no equivalent was found.
			return null;
		}

		protected void OnUnresolved()
		{
			parent.ObjectStore.ObjectManager.RegisterUnresolvedObjRef(this);
		}

		/// <summary>
		/// A StringId resolves as a path, and an Int32Id resolves by root name, module path and
		/// numeric id. Any other IId, including null, yields null.
		/// </summary>
		protected AutomationObject ResolveReference(IId id)
		{
			StringId sid = id as StringId;

			if (sid != null)
				return ResolveReference(sid.Id);

			if (id is Int32Id)
			{
				Int32Id iid = (Int32Id)id;
				return ResolveReference(iid.Root, iid.ModulePath, iid.Id);
			}

			return null;
		}

		protected AutomationObject ResolveReference(string rootName, int[] containerPath, int id)
		{
			AutomationRoot apiRoot;
			ObjectManager om = parent.ObjectStore.ObjectManager;

			// A null rootName means the parent's own root.
			if (rootName != null)
				apiRoot = parent.ObjectStore.GetRoot(rootName);
			else
				apiRoot = parent.Root;

			AutomationObject value = om.GetObject(apiRoot, id);

			// The container path is used only on this fallback, when the lookup by id finds
			// nothing.
			if (value == null)
				value = om.OnMissingObject(apiRoot, containerPath, id);

			return value;
		}

		protected AutomationObject ResolveReference(string path)
		{
			return parent.ObjectStore.ObjectManager.GetObject(ObjectPath.ToPath(path));
		}

		/// <summary>
		/// Same lookup as ResolveReference, but without the OnMissingObject fallback.
		/// </summary>
		protected AutomationObject GetObject(string rootName, int id)
		{
			ObjectManager om = parent.ObjectStore.ObjectManager;
			AutomationRoot apiRoot;

			if (rootName != null)
				apiRoot = parent.ObjectStore.GetRoot(rootName);
			else
				apiRoot = parent.Root;

			return om.GetObject(apiRoot, id);
		}

		protected AutomationObject GetObject(string path)
		{
			return parent.ObjectStore.ObjectManager.GetObject(ObjectPath.ToPath(path));
		}

		protected void UpdateCatalogRegistration(AutomationObject obj)
		{
			// Only catalog objects from another root trigger registration. The IsCatalogRegistered
			// check keeps repeated calls from registering the same catalog twice.
			if (obj != null && obj.Root != Parent.Root && obj.IsCatalogObject)
			{
				Catalog cat = obj.Root as Catalog;

				if (!Parent.Root.IsCatalogRegistered(cat))
					Parent.Root.RegisterCatalog(cat);
			}
		}

		/// <summary>
		/// Objects in the parent's root always pass. Objects from another root pass only when that
		/// root is a Catalog in Append mode; otherwise an ArgumentException is thrown.
		/// </summary>
		protected void Validate(AutomationObject obj)
		{
			if (obj == null)
				throw new ArgumentNullException("obj");

			if (obj.Root != Parent.Root)
			{
				Catalog cat = obj.Root as Catalog;

				if (cat == null || cat.Mode != CatalogMode.Append)
					throw new ArgumentException("Object cannot be referenced.", "obj");
			}
		}
	}
}
