/*
 * Declares the clipboard operations for two object models, IObject and IDomainObject: copy, cut
 * and paste, a Can check for paste and cut, and conversion between objects and ObjectDescriptor
 * values. Drag and drop goes through the Windows Forms IDataObject.
 */
using System.Windows.Forms;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;

namespace Syritia.ObjectStore
{
	/// <summary>
	/// Copies, cuts and pastes objects through the clipboard.
	/// </summary>
	public interface IClipboardManager
	{
		/// <summary>
		/// Takes an untyped object, so any data can be tested before an overload is chosen.
		/// </summary>
		bool IsSupported(object data);

		void Copy(IObject obj);

		void Copy(IObject[] objects);

		void Copy(IDomainObject obj);

		void Copy(IDomainObject[] objects);

		void Cut(IObject obj);

		void Cut(IObject[] objects);

		void Cut(IDomainObject obj);

		void Cut(IDomainObject[] objects);

		void Paste(IComposite target);

		void Paste(IDomainObjectList list);

		void Paste(string propertyName, IDomainObject target);

		bool CanPaste(IObject target);

		bool CanPaste(IDomainObject target);

		bool CanCut(IObject obj);

		bool CanCut(IObject[] objects);

		bool CanCut(IDomainObject obj);

		bool CanCut(IDomainObject[] objects);

		/// <summary>
		/// The overloads with a root take the root that the object is resolved against.
		/// </summary>
		object GetObject(ObjectDescriptor descriptor);

		object GetObject(ObjectDescriptor descriptor, IRoot targetRoot);

		object GetObject(ObjectDescriptor descriptor, IDomainRoot targetRoot);

		ObjectDescriptor GetDescriptor(object obj);

		/// <summary>
		/// GetDragData wraps one object or an array; GetDropData returns descriptors, which
		/// GetObject turns back into objects.
		/// </summary>
		IDataObject GetDragData(object obj);

		IDataObject GetDragData(object[] collection);

		ObjectDescriptor[] GetDropData(IDataObject dataObject);

		void ClearClipboard();
	}
}
