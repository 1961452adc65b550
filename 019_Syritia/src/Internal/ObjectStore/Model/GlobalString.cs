/*
 * Wraps an integer code that points into a string pool reached through the parent's root object
 * store, so one string with per-culture translations is stored once and referenced by code.
 * Constructors take a code as is, copy one, or register text with the pool and keep the code it
 * returns. Reads and translations go back through the pool each time. Static Get/Set helpers keep
 * such a value in a plain field, a virtual property or a static property, and replace it only when
 * the pool hands back a different code. Equality, hashing and serialization work from the code and
 * the pool's culture entries.
 */
using Syritia.Internal.ObjectStore.Common;
using Syritia.Internal.ObjectStore.Data;
using Syritia.ObjectStore.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Syritia.Internal.ObjectStore.Model
{
	[Serializable]
	[TypeConverter(typeof(GlobalStringConverter))]
	public sealed class GlobalString : ICultureString, ITypeCodeValue, IContextCloneable, ISerializable
	{
		/// <summary>
		/// Every pool access goes through this object's Root, so members that touch the pool need a
		/// non-null parent.
		/// </summary>
		private AutomationObject parent;
		/// <summary>
		/// Pool key; 0 means no entry has been registered yet, which SetTranslation treats as
		/// create instead of update.
		/// </summary>
		private int code;

		public AutomationObject Parent
		{
			get { return parent; }
		}
		internal int Code
		{
			get { return code; }
		}

		private GlobalStringPool GlobalStringPool
		{
			get { return parent.Root.ObjectStore.ObjectManager.GlobalStringPool; }
		}

		/// <summary>
		/// Leaves code at 0, so the first SetTranslation call registers the text as a new entry.
		/// </summary>
		public GlobalString(AutomationObject parent)
		{
			this.parent = parent;
		}

		public GlobalString(AutomationObject parent, int code)
		{
			this.parent = parent;
			this.code = code;
		}

		public GlobalString(AutomationObject parent, string value)
		{
			this.parent = parent;
			this.code = GlobalStringPool.SetString(CultureInfo.CurrentUICulture, value);
		}

		public GlobalString(AutomationObject parent, CultureInfo culture, string value)
		{
			this.parent = parent;
			this.code = GlobalStringPool.SetString(culture, value);
		}

		/// <summary>
		/// The existing code is passed to the pool, which decides the resulting code; the setters
		/// compare it with the code they passed to tell whether anything changed.
		/// </summary>
		public GlobalString(AutomationObject parent, int code, CultureInfo culture, string value)
		{
			this.parent = parent;
			this.code = GlobalStringPool.SetString(culture, code, value);
		}

		/// <summary>
		/// Copies only the code, so both instances refer to the same pool entry, possibly under
		/// different parents.
		/// </summary>
		public GlobalString(GlobalString original, AutomationObject parent)
		{
			if (original == null)
				throw new ArgumentNullException("original");

			this.parent = parent;
			this.code = original.code;
		}

		internal GlobalString(AutomationObject parent, CultureString value)
		{
			if (parent == null)
				throw new ArgumentNullException("parent");

			this.parent = parent;

			// A null value leaves code at 0; a positive Id is a persistent id, so the existing
			// entry is looked up in the root instead of the strings being registered again.
			if (value != null)
			{
				if (value.Id > 0)
					this.code = GlobalStringPool.GetCode(parent.Root, value.Id);
				else
					this.code = GlobalStringPool.SetString(value);
			}
		}

		public GlobalString(GlobalString gs, CultureInfo language, string value)
		{
			if (gs == null)
				throw new ArgumentNullException("gs");

			this.parent = gs.parent;

			// The pool is reached through gs's parent, which was copied on the line above, so this
			// must stay after that assignment.
			this.code = GlobalStringPool.SetString(language, gs.Code, value);
		}

		private GlobalString(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
				throw new ArgumentNullException("info");

			// The root must arrive as the streaming context because the restored strings are
			// registered again in that root's pool, and code becomes whatever that pool returns
			// now.
			AutomationRoot root = context.Context as AutomationRoot;
			if (root == null)
				throw new SerializationException("Invalid context.");

			this.parent = info.GetValue("parent", typeof(AutomationObject)) as AutomationObject;
			int n = info.GetInt32("count");

			CultureString cs = new CultureString();
			// Entries are read back by index in the key pattern GetObjectData writes, e.g. count 2
			// reads 0_LCID, 0_Value, 1_LCID, 1_Value.
			for (int i = 0; i < n; ++i)
			{
				int lcid = info.GetInt32(i.ToString() + "_LCID");
				string value = info.GetString(i.ToString() + "_Value");
				cs.Add(lcid, value);
			}

			this.code = root.ObjectManager.GlobalStringPool.SetString(cs);
		}
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
				throw new ArgumentNullException("info");

			info.AddValue("parent", parent);

			// The code itself is not written; only the parent and each culture entry are stored,
			// so the reader can rebuild the entry in its own pool.
			IList<CultureStringEntry> strings = this.CultureStrings;
			info.AddValue("count", strings.Count);
			int i = 0;
			foreach (CultureStringEntry entry in strings)
			{
				info.AddValue(i.ToString() + "_LCID", entry.LCID);
				info.AddValue(i.ToString() + "_Value", entry.Value);
				++i;
			}
		}

		public override string ToString()
		{
			return GlobalStringPool.GetString(code);
		}

		public string ToString(CultureInfo language)
		{
			// The third argument tells the pool whether the requested language is the current UI
			// culture.
			return GlobalStringPool.GetString(language, code, CultureInfo.CurrentUICulture.Equals(language));
		}

		public static GlobalString Clone(GlobalString original, AutomationObject parent)
		{
			if (original == null)
				return null;

			return new GlobalString(original, parent);
		}

		/// <summary>
		/// Hash and equality use only the code, so two instances with different parents but the
		/// same pool entry compare equal.
		/// </summary>
		public override int GetHashCode()
		{
			return this.code;
		}

		public override bool Equals(Object obj)
		{
			GlobalString equalTo = obj as GlobalString;
			return (equalTo != null && equalTo.code == this.code);
		}

		/// <summary>
		/// With a code, this culture's text is set in the existing entry; with code 0, a new entry
		/// is created and its code kept.
		/// </summary>
		public void SetTranslation(CultureInfo culture, string value)
		{
			if (code != 0)
				GlobalStringPool.SetTranslation(culture, code, value);
			else
				code = GlobalStringPool.SetString(culture, value);
		}

		public static GlobalString Read(AutomationObject context, IFieldReader reader, string name)
		{
			if (reader == null)
				throw new ArgumentNullException("reader");
			return reader.ReadValue<GlobalString>(name);
		}

		/// <summary>
		/// A null value writes nothing under name.
		/// </summary>
		public static void Write(IFieldWriter writer, string name, GlobalString value)
		{
			if (writer == null)
				throw new ArgumentNullException("writer");
			if (value != null)
				writer.Write(name, value);
		}

		public static string GetField(CultureInfo language, GlobalString value)
		{
			if (value == null)
				return null;
			return value.ToString(language);
		}

		public static string GetField(GlobalString value)
		{
			if (value == null)
				return null;
			return value.ToString();
		}

		/// <summary>
		/// Inside an active transaction the field is changed directly; otherwise the change runs as
		/// a SetPropertyValueCommand on the object store with the property name and raw text, and
		/// field is not assigned here.
		/// </summary>
		public static void SetField(AutomationObject context, string propertyName, ref GlobalString field, string value)
		{
			if (context == null)
				throw new ArgumentNullException("context");
			if (context.ObjectStore.IsTransactionActive)
				SetField(context, propertyName, ref field, CultureInfo.CurrentUICulture, value);
			else
				new SetPropertyValueCommand(context.ObjectStore, context, propertyName, value).Execute();
		}

		public static void SetField(AutomationObject context, string propertyName, ref GlobalString field, CultureInfo culture, string value)
		{
			if (context == null)
				throw new ArgumentNullException("context");
			// Null or empty text clears the field instead of storing an empty string; clearing an
			// already null field does nothing.
			if (!String.IsNullOrEmpty(value))
			{
				if (culture == null)
					culture = System.Globalization.CultureInfo.CurrentUICulture;
				// Example: field with code 5; if the pool returns 5 nothing else happens, if it
				// returns 9 a memento is created, the field is replaced and the property change is
				// raised.
				int code = field != null ? field.code : 0;
				GlobalString newValue = new GlobalString(context, code, culture, value);
				if (newValue.code != code)
				{
					// Called before the assignment, so it runs while the field still holds the old
					// value.
					context.CreateMemento();
					field = newValue;
					context.OnPropertyChanged(propertyName);
				}
			}
			else if (field != null)
			{
				context.CreateMemento();
				field = null;
				context.OnPropertyChanged(propertyName);
			}
		}

		public static string GetVirtual(AutomationObject context, string propertyName)
		{
			GlobalString gs = AutomationObject.GetVirtualProperty<GlobalString>(context, propertyName);
			if (gs == null)
				return null;
			return gs.ToString();
		}

		public static string GetVirtual(AutomationObject context, string propertyName, CultureInfo culture)
		{
			GlobalString gs = AutomationObject.GetVirtualProperty<GlobalString>(context, propertyName);
			if (gs == null)
				return null;
			return gs.ToString(culture);
		}

		public static void SetVirtual(AutomationObject context, string propertyName, string value)
		{
			if (context == null)
				throw new ArgumentNullException("context");
			if ((context.ObjectStore).IsTransactionActive)
				SetVirtual(context, propertyName, CultureInfo.CurrentUICulture, value);
			else
				new SetPropertyValueCommand(context.ObjectStore, context, propertyName, value).Execute();
		}

		/// <summary>
		/// Same flow as the field setter, but the value lives in the object's virtual property
		/// store and no memento or change notification is raised here.
		/// </summary>
		public static void SetVirtual(AutomationObject context, string propertyName, CultureInfo culture, string value)
		{
			if (!String.IsNullOrEmpty(value))
			{
				if (culture == null)
					culture = System.Globalization.CultureInfo.CurrentUICulture;
				GlobalString gs = AutomationObject.GetVirtualProperty<GlobalString>(context, propertyName);
				int currentCode = gs != null ? gs.code : 0;
				if ((gs = new GlobalString(context, currentCode, culture, value)).code != currentCode)
				{
					AutomationObject.SetVirtualProperty<GlobalString>(context, propertyName, gs);
				}
			}
			else
			{
				if (AutomationObject.GetVirtualProperty<GlobalString>(context, propertyName) != null)
					AutomationObject.SetVirtualProperty<GlobalString>(context, propertyName, null);
			}
		}

		public static string GetStatic(AutomationObject context, string propertyName)
		{
			GlobalString gs = AutomationObject.GetStaticProperty<GlobalString>(context, propertyName);
			if (gs == null)
				return null;
			return gs.ToString();
		}

		public static string GetStatic(AutomationObject context, string propertyName, CultureInfo culture)
		{
			GlobalString gs = AutomationObject.GetStaticProperty<GlobalString>(context, propertyName);
			if (gs == null)
				return null;
			return gs.ToString(culture);
		}

		public static void SetStatic(AutomationObject context, string propertyName, string value)
		{
			if (context == null)
				throw new ArgumentNullException("context");
			if ((context.ObjectStore).IsTransactionActive)
				SetStatic(context, propertyName, CultureInfo.CurrentUICulture, value);
			else
				new SetPropertyValueCommand(context.ObjectStore, context, propertyName, value).Execute();
		}

		/// <summary>
		/// Mirrors the virtual overload for static properties, with null checks on context and
		/// propertyName first.
		/// </summary>
		public static void SetStatic(AutomationObject context, string propertyName, CultureInfo culture, string value)
		{
			if (context == null)
				throw new ArgumentNullException("context");
			if (propertyName == null)
				throw new ArgumentNullException("propertyName");
			if (!String.IsNullOrEmpty(value))
			{
				if (culture == null)
					culture = System.Globalization.CultureInfo.CurrentUICulture;
				GlobalString gs = AutomationObject.GetStaticProperty<GlobalString>(context, propertyName);
				int currentCode = gs != null ? gs.code : 0;
				if ((gs = new GlobalString(context, currentCode, culture, value)).code != currentCode)
				{
					AutomationObject.SetStaticProperty<GlobalString>(context, propertyName, gs);
				}
			}
			else
			{
				if (AutomationObject.GetStaticProperty<GlobalString>(context, propertyName) != null)
					AutomationObject.SetStaticProperty<GlobalString>(context, propertyName, null);
			}
		}

		/// <summary>
		/// Two nulls are equal through the reference check, one null is unequal, otherwise codes
		/// are compared, matching Equals.
		/// </summary>
		public static bool operator ==(GlobalString left, GlobalString right)
		{
			if (Object.ReferenceEquals(left, right))
				return true;

			if (Object.ReferenceEquals(left, null) || Object.ReferenceEquals(right, null))
				return false;

			return left.Code == right.Code;
		}

		public static bool operator !=(GlobalString left, GlobalString right)
		{
			return !(left == right);
		}

		internal int GetPersistentId(AutomationRoot root)
		{
			return GlobalStringPool.GetPersistentId(root, code);
		}

		internal IList<CultureStringEntry> GetStrings()
		{
			return GlobalStringPool.GetStrings(code);
		}

		#region ICultureString Members

		/// <summary>
		/// Looked up by the pool for this code within the parent's root; the (parent,
		/// CultureString) constructor maps a positive Id back to a code.
		/// </summary>
		public int Id
		{
			get { return GlobalStringPool.GetPersistentId(parent.Root, code); }
		}

		public IList<CultureStringEntry> CultureStrings
		{
			get { return GlobalStringPool.GetStrings(code); }
		}

		public void OnIdCreated(int id)
		{
			GlobalStringPool.OnIdCreated(this, id);
		}

		#endregion ICultureString Members

		#region ITypeCodeValue Members

		public short TypeCode
		{
			get { return 18; }
		}

		#endregion ITypeCodeValue Members

		#region IContextCloneable Members

		/// <summary>
		/// Same as the copy constructor: the code is shared under the new parent.
		/// </summary>
		public GlobalString Clone(AutomationObject context)
		{
			return new GlobalString(this, context);
		}

		/// <summary>
		/// A context that is not an AutomationObject becomes a null parent.
		/// </summary>
		object IContextCloneable.Clone(object context)
		{
			return new GlobalString(this, context as AutomationObject);
		}

		#endregion IContextCloneable Members
	}
}
