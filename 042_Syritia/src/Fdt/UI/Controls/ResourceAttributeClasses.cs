/*
 * Declares attributes that link properties and classes to resource lookups. The property attribute
 * holds a resource key name plus an optional description and table, and the class attribute names
 * a table. The category attribute translates its own category name by building a ResourceManager
 * on TableName in the executing assembly. Only the category attribute does a lookup; the other two
 * only hold strings.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Reflection;

namespace Syritia.Fdt.UI.Controls
{
	/// <summary>
    /// Attribute holding the resource name, description and table of a globalized property.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple=false, Inherited=true)]
	public class GlobalizedPropertyAttribute : System.Attribute
	{
		private string resourceName="";
		private string resourceDescription="";
		private string resourceTable="";
	
		public GlobalizedPropertyAttribute (string name) {
			resourceName = name;
		}

		public string Name {
			get { return resourceName;}
			set { resourceName = value;}
		}
		public string Description {
			get { return resourceDescription;}
			set { resourceDescription = value;}
		}
		public string Table {
			get { return resourceTable;}
			set { resourceTable = value;}
		}

		
	}

	/// <summary>
	/// Globalized Object attribute. 
	/// Defines the resource table.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple=false, Inherited=true)]
	public class GlobalizedObjectAttribute : System.Attribute
	{
		private string resourceTable="";
	
		public GlobalizedObjectAttribute (string name) {
			resourceTable = name;
		}

		public string Table {
			get { return resourceTable;}
		}

	}

	/// <summary>
	/// Category attribute whose name is looked up in a resource table.
	/// </summary>

	[AttributeUsage(AttributeTargets.Property, AllowMultiple=false, Inherited=true)]
	internal class GlobalizedCategoryAttribute : System.ComponentModel.CategoryAttribute
	{
		
		private string table="";

		public GlobalizedCategoryAttribute () : base() {
		}

		public GlobalizedCategoryAttribute (string name) : base(name) {
		}

		public string TableName {
			get { return table;}
			set { table = value;}
		}

		/// <summary>
		/// CategoryAttribute calls this when its Category is first read, passing the category name,
		/// which is used here as the key into the table named by TableName.
		/// </summary>
		protected override string GetLocalizedString(string value) 
		{
			base.GetLocalizedString(value);
			ResourceManager manager = new ResourceManager(table, Assembly.GetExecutingAssembly());

			try
			{
				return manager.GetString(value);
			}
			catch(Exception)
			{
				// Any failure during the lookup, such as no resources for the table, shows the
				// untranslated category name instead.
				return value;
			}
		}
	}
}
