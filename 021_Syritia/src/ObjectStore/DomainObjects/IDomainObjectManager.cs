/*
 * Declares the central entry point to a solution's domain objects. Lookups by type can search
 * everything or be scoped to one catalog folder or root, and each has a single-result form and an
 * array form. Lookups by path pair with GetPath, optionally relative to a reference object. The
 * remaining members create, copy and move objects, classify them as catalog or project objects,
 * walk the tree, and validate property values against PropertyConstraintAttribute rules.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>
	/// Creates, finds, moves and copies the domain objects of a solution.
	/// </summary>
	public interface IDomainObjectManager
	{
		IDomainProject WorkingProject { get; }

		IDomainCatalog WorkingCatalog { get; }

		IDomainCatalog[] Catalogs { get; }

		IEnumerable<IDomainModuleType> DomainModuleTypes { get; }

		/// <summary>
		/// The constraint limits T to reference types that are domain objects.
		/// </summary>
		T GetDomainObject<T>() where T : class, IDomainObject;

		T GetDomainObject<T>(IDomainCatalogFolder folder) where T : class, IDomainObject;

		T GetDomainObject<T>(IDomainRoot root) where T : class, IDomainObject;

		T[] GetDomainObjects<T>() where T : class, IDomainObject;

		T[] GetDomainObjects<T>(IDomainCatalogFolder folder) where T : class, IDomainObject;

		T[] GetDomainObjects<T>(IDomainRoot root) where T : class, IDomainObject;

		IDomainObject GetDomainObject(string path);

		/// <summary>
		/// The path is read relative to the reference object; GetPath with a reference builds such
		/// a relative path.
		/// </summary>
		IDomainObject GetDomainObject(IDomainObject reference, string path);

		string GetPath(IDomainObject obj);

		string GetPath(IDomainObject reference, IDomainObject obj);

		IDomainModuleType GetModuleType(string name);

		IDomainModule GetModuleHead(IDomainObject obj);

		IDomainObject GetSubject(IDomainObject observer);

		/// <summary>
		/// The overloads add an optional target root and an optional name to the interface type of
		/// the new object.
		/// </summary>
		IDomainObject CreateDomainObject(Type type);

		IDomainObject CreateDomainObject(Type type, string name);

		IDomainObject CreateDomainObject(Type type, IDomainRoot root);

		IDomainObject CreateDomainObject(Type type, IDomainRoot root, string name);

		IDomainObject AddNew(Type type, string name);

		IDomainObject Copy(IDomainObject obj);

		IDomainObject Copy(IDomainObject obj, IDomainRoot root);

		bool IsCatalogObject(IDomainObject obj);

		bool IsProjectObject(IDomainObject obj);

		bool IsDescendant(IDomainObject ancestor, IDomainObject obj);

		bool IsOverridden(IDomainObject obj);

		bool IsValidObject(IDomainObject obj);

		/// <summary>
		/// These overloads give the new place either as a parent and its composition property,
		/// optionally with an index, or as a destination list and an index.
		/// </summary>
		void Move(IDomainObject obj, IDomainObject newCompositionParent, PropertyInfo newCompositionProperty);

		void Move(IDomainObject obj, IDomainObject newCompositionParent, PropertyInfo newCompositionProperty, int index);

		void Move(IDomainObject obj, IDomainObjectList destinationList, int index);

		IEnumerable<IDomainObject> SelectChildren(IDomainObject context);

		/// <summary>
		/// With matchSelf, the context object itself can be part of the result.
		/// </summary>
		IEnumerable<IDomainObject> SelectDescendants(IDomainObject context, bool matchSelf);

		/// <summary>
		/// The result has the same type as PropertyConstraintException.FailedConstraints, so it can
		/// be handed straight to that exception.
		/// </summary>
		PropertyConstraintAttribute[] Validate(IDomainObject obj, string propertyName, object value);
	}
}
