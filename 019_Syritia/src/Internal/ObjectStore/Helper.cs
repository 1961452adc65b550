namespace Syritia.Internal.ObjectStore
{
	using System;
	using System.ComponentModel;
	using System.Reflection;

	/// <summary>
	/// Small reflection and event helpers of the object store.
	/// </summary>
	internal static class Helper
	{
		/// <summary>Raises an event if it has handlers.</summary>
		public static void RaiseEvent<T>(EventHandler<T> handler, object sender, T e) where T : EventArgs
		{
			if (handler != null)
				handler(sender, e);
		}

		public static void RaiseEvent(EventHandler handler, object sender, EventArgs e)
		{
			if (handler != null)
				handler(sender, e);
		}

		public static void RaiseEvent(ListChangedEventHandler handler, object sender, ListChangedEventArgs e)
		{
			if (handler != null)
				handler(sender, e);
		}

		public static void RaiseEvent(PropertyChangedEventHandler handler, object sender, PropertyChangedEventArgs e)
		{
			if (handler != null)
				handler(sender, e);
		}

		/// <summary>True when the interface derives from the base interface.</summary>
		public static bool IsSubinterfaceOf(Type type, Type baseType)
		{
			return Array.IndexOf(type.GetInterfaces(), baseType) >= 0;
		}

		/// <summary>True when a value of the type can be held as the base type.</summary>
		public static bool IsAssignableFrom(Type baseType, Type type)
		{
			return baseType == type || baseType.IsAssignableFrom(type);
		}

		/// <summary>The first attribute of that type on the member, or null.</summary>
		public static T GetAttribute<T>(MemberInfo member) where T : Attribute
		{
			object[] attributes = member.GetCustomAttributes(typeof(T), true);
			return attributes.Length > 0 ? (T)attributes[0] : null;
		}

		/// <summary>True unless the property is marked [Bindable(false)].</summary>
		public static bool IsBindableProperty(PropertyDescriptor pd)
		{
			BindableAttribute attribute = pd.Attributes[typeof(BindableAttribute)] as BindableAttribute;
			return attribute == null || attribute.Bindable;
		}
	}
}
