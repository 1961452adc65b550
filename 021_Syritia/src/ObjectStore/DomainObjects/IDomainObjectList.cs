/*
 * Declares the lists through which domain objects hold other objects. The untyped list extends
 * IBindingList, so it can be bound to list controls and can report changes. It adds Can* checks
 * that pair with Move and Rename, so a caller can ask before acting. The generic list layers name
 * lookup and typed checks over ICollection<T>.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Reflection;

namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>
	/// A composition or association list of a domain object.
	/// </summary>
	public interface IDomainObjectList : IBindingList
	{
		string Name { get; }

		Type InterfaceType { get; }

		/// <summary>
		/// The domain object that owns this list.
		/// </summary>
		IDomainObject Context { get; }

		RelationTypes Relation { get; }

		bool Contains(string name);

		/// <summary>
		/// The two overloads check either an existing object or a type, both against a target
		/// index.
		/// </summary>
		bool CanAdd(IDomainObject obj, int index);

		bool CanAdd(Type type, int index);

		bool CanRemove(IDomainObject obj);

		bool CanMove(IDomainObject obj, IDomainObjectList targetList, int index);

		/// <summary>
		/// This overload targets another object's property given by reflection, instead of a list
		/// and an index.
		/// </summary>
		bool CanMove(IDomainObject obj, IDomainObject target, PropertyInfo property);

		bool CanReplace(IDomainObject obj, IDomainObject newObj);

		void Move(IDomainObject obj, IDomainObjectList targetList, int index);

		void Move(IDomainObject obj, IDomainObject target, PropertyInfo property);

		void Rename(IDomainObject obj, string value);
	}

	/// <summary>
	/// A typed composition or association list of a domain object.
	/// </summary>
	public interface IDomainObjectList<T> : ICollection<T> where T : class, IDomainObject
	{
		T this[string name] { get; }

		/// <summary>
		/// Redeclared with new so that it returns the added object; ICollection&lt;T&gt;.Add
		/// returns void.
		/// </summary>
		new T Add(T obj);

		new T Insert(int index, T obj);

		bool CanAdd(T obj, int index);

		bool CanRemove(T obj);

		bool CanReplace(T obj, T newObj);

		T AddNew();

		void Rename(T obj, string value);
	}
}
