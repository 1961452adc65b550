using System;
using System.Reflection;

namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>
	/// Decides for a list which edits a user may make; registered per list by name.
	/// </summary>
	public interface IListAssistant
	{
		bool AllowEdit { get; }

		bool AllowNew { get; }

		bool CanAdd(Type type, int index);

		bool CanAdd(IDomainObject obj, int index, bool throwException);

		bool CanRemove(IDomainObject obj);

		bool CanMove(IDomainObject obj, IDomainObjectList targetList, int index);

		bool CanMove(IDomainObject obj, IDomainObject target, PropertyInfo property);

		bool CanReplace(IDomainObject obj, IDomainObject newObj);
	}
}
