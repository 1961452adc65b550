/*
 * Exposes one property of an AutomationObject through the IProperty interface, and reads and
 * writes its value by reflection. The display name, description and unit are resolved once per
 * PropertyInfo by the private constructor and cached in a static prototype table that later
 * instances copy from. Most IProperty setters, and the culture-specific name and description
 * methods, throw NotSupportedException.
 */
using System.Collections.Generic;
using System;
using System.ComponentModel;
using System.Reflection;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;
using Syritia.Components;
using System.Globalization;
using Syritia.Internal.ObjectStore.Common;

namespace Syritia.Internal.ObjectStore.Model
{
	public class PropertyProxy : IProperty
	{
		private readonly PropertyInfo pi;
		private readonly AutomationObject obj;
		private readonly string displayName;
		private readonly string description;
		private readonly string unit;
		private readonly static object image = ModelResources.Property;
		/// <summary>
		/// Shared by all instances and keyed by PropertyInfo, so resource lookups run once per
		/// property rather than once per object.
		/// </summary>
		private readonly static Dictionary<PropertyInfo, PropertyProxy> prototypes = new Dictionary<PropertyInfo, PropertyProxy>();

		public PropertyProxy(AutomationObject obj, PropertyInfo pi) 
		{
			if (pi == null) { throw new ArgumentNullException("pi"); }

			PropertyProxy prototype;
			// The first request for a PropertyInfo builds and stores a prototype; later requests
			// only copy its three resolved strings.
			if (!prototypes.TryGetValue(pi, out prototype))
			{
				prototype = new PropertyProxy(pi);
				prototypes.Add(pi, prototype);
			}

			this.obj = obj;
			this.pi = pi;
			this.displayName = prototype.displayName;
			this.description = prototype.description;
			this.unit = prototype.unit;
		}

		private PropertyProxy(PropertyInfo pi)
		{
			this.pi = pi;

			Type aoInterfaceType = pi.DeclaringType;

			DisplayNameAttribute dna = Helper.GetAttribute<DisplayNameAttribute>(pi);
			if (dna != null)
			{
				try
				{
					if (dna.DisplayName != null)
					{
						// Treats the attribute text as a resource key on the declaring interface;
						// a null result or any exception falls back to the literal attribute text.
						this.displayName = DomainObjectsHelper.GetResourceString(aoInterfaceType, dna.DisplayName);
						if (this.displayName == null)
						{
							this.displayName = dna.DisplayName;
						}
					}
				}
				catch
				{
					this.displayName = dna.DisplayName;
				}
			}
			// Without a DisplayNameAttribute, or with a null name in it, the display name becomes
			// the property's code name, so DisplayName is never null.
			if (this.displayName == null)
			{
				this.displayName = pi.Name;
			}

			// Unlike the display name, the description and unit stay null when their attribute is
			// missing.
			DescriptionAttribute da = Helper.GetAttribute<DescriptionAttribute>(pi);
			if (da != null)
			{
				try
				{
					if (da.Description != null)
					{
						this.description = DomainObjectsHelper.GetResourceString(aoInterfaceType, da.Description);
						if (this.description == null)
						{
							this.description = da.Description;
						}
					}
				}
				catch
				{
					this.description = da.Description;
				}
			}

			UnitAttribute ua = Helper.GetAttribute<UnitAttribute>(pi);
			if (ua != null)
			{
				try
				{
					if (ua.Unit != null)
					{
						this.unit = DomainObjectsHelper.GetResourceString(aoInterfaceType, ua.Unit);
						if (this.unit == null)
						{
							this.unit = ua.Unit;
						}
					}
				}
				catch
				{
					this.unit = ua.Unit;
				}
			}
		}

		public static object Image
		{
			get { return image; }
		}


		#region IProperty Members

		public string DisplayName
		{
			get { return displayName; }
			set { throw new NotSupportedException("The property setter is not supported."); }
		}

		public string Description
		{
			get { return description; }
			set { throw new NotSupportedException("The property setter is not supported."); }
		}

		public bool Constant
		{
			// GetSetMethod() returns only a public setter, so a property with a private setter or
			// no setter counts as constant.
			get { return pi.GetSetMethod() == null; }
			set { throw new NotSupportedException("The property setter is not supported."); }
		}

		public object Value
		{
			// Reads and writes the live value on the wrapped object on every access; unlike the
			// texts, nothing is cached.
			get { return pi.GetValue(obj, null); }
			set { pi.SetValue(obj, value, null); }
		}

		public string Name
		{
			get { return pi.Name; }
		}

		public Type ValueType
		{
			get { return pi.PropertyType; }
			set { throw new NotSupportedException("Property setter not supported."); }
		}

		public IObject Object
		{
			get { return obj; }
		}

		public IPropertyOption Option
		{
			get { return null; }
			set { throw new NotSupportedException("Property setter not supported."); }
		}

		public string Unit
		{
			get { return unit; }
			set { throw new NotSupportedException("Property setter not supported."); }
		}

		public void SetValue(System.Globalization.CultureInfo culture, object value, params object[] args)
		{
		}

		public object GetValue(System.Globalization.CultureInfo culture, params object[] args)
		{
			return null;
		}

		public void SetDisplayName(CultureInfo culture, string value)
		{
			throw new NotSupportedException("The method is not supported.");
		}

		public string GetDisplayName(CultureInfo culture)
		{
			throw new NotSupportedException("The method is not supported.");
		}

		public void SetDescription(CultureInfo culture, string value)
		{
			throw new NotSupportedException("The method is not supported.");
		}

		public string GetDescription(CultureInfo culture)
		{
			throw new NotSupportedException("The method is not supported.");
		}
		#endregion
	}
}
